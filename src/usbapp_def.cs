/// <summary>
/// Fixed field layouts for sweep configuration and command messages, with sys_cmd_type grouping a
/// stop command together with a configuration record.
/// </summary>
public struct sweep_cfg_type
{
    public byte ID;
    public byte CMD;
    public byte Length;
    public uint Start_freq;
    public uint Step_freq;
    public uint Res_BW;
    public ushort num_samples;
    public byte att1;
    public byte att2;
    public byte oversmplrate;
};

public struct sweep_cmd_type
{
    public byte ID;
    public byte CMD;
    public byte Length;
};

public struct sys_cmd_type
{
    public sweep_cmd_type stop_cmd;
    public sweep_cfg_type cfg_data;
};
