// Stand-in for the analyzer hardware: the one simulated device attached to this machine, reached
// through the stand-ins for UsbLibrary (stubs/UsbLibrary.cs) and hid.dll (stubs/hid.c).
// Once started it sends a sweep of input reports every 100 ms or so until it is stopped or
// configured again. The input level at a sample's frequency is a noise floor near -110 dBm at the
// detector, plus the signals that ANALYZER_SIGNALS names ("MHz:dBm" pairs split by ';') when the
// device is started.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;

namespace UsbLibrary
{
    internal class SimulatedAnalyzer
    {
        public static readonly SimulatedAnalyzer Attached = new SimulatedAnalyzer();

        public readonly int VendorId = 5840;
        public readonly int ProductId = 1705;
        // Request numbers are those of stubs/hid.c; the serial is 10 characters then the firmware.
        private readonly string[] strings = { null, "ZenverixTech", "Mini-Spectrum", "SA20261213107" };

        private delegate int HidRequest(int request, IntPtr buffer, int length);
        private readonly HidRequest request;
        public readonly IntPtr Handle;

        public event Action<SimulatedAnalyzer, byte[], int> Report;

        private readonly object sync = new object();
        private readonly Random random = new Random();
        private int sweep = 0;
        private bool running = false;
        private double start_hz, step_hz, res_bw_hz;
        private int num_samples, att;
        private List<double[]> signals = new List<double[]>();

        private SimulatedAnalyzer()
        {
            request = Request;
            Handle = Marshal.AllocHGlobal(IntPtr.Size);
            Marshal.WriteIntPtr(Handle, Marshal.GetFunctionPointerForDelegate(request));
        }

        public bool IsRunning(int sweep)
        {
            lock (sync)
            {
                return running && this.sweep == sweep;
            }
        }

        private int Request(int request, IntPtr buffer, int length)
        {
            if (request != 0)
            {
                byte[] text = Encoding.Unicode.GetBytes(strings[request]);
                Marshal.Copy(text, 0, buffer, Math.Min(text.Length, length));
                return 1;
            }
            byte[] data = new byte[length];
            Marshal.Copy(buffer, data, 0, length);
            if (data[0] != 0x53)
            {
                return 0;
            }
            lock (sync)
            {
                sweep++;
                running = false;
                switch (data[1])
                {
                    case 0x10:
                        start_hz = BitConverter.ToUInt32(data, 3) * 1000.0;
                        step_hz = BitConverter.ToUInt32(data, 7);
                        res_bw_hz = BitConverter.ToUInt32(data, 11);
                        num_samples = BitConverter.ToUInt16(data, 15);
                        att = data[17] + data[18];
                        break;
                    case 0x89:
                        signals = ParseSignals(Environment.GetEnvironmentVariable("ANALYZER_SIGNALS"));
                        running = true;
                        int started = sweep;
                        Thread thread = new Thread(delegate() { Sweep(started); });
                        thread.IsBackground = true;
                        thread.Start();
                        break;
                }
            }
            return 1;
        }

        private static List<double[]> ParseSignals(string text)
        {
            List<double[]> list = new List<double[]>();
            foreach (string pair in (text ?? "").Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries))
            {
                string[] parts = pair.Split(':');
                list.Add(new double[] { double.Parse(parts[0], CultureInfo.InvariantCulture) * 1e6,
                                        double.Parse(parts[1], CultureInfo.InvariantCulture) });
            }
            return list;
        }

        // Input level in dBm at the detector for sample k.
        private double Level(int k)
        {
            double freq = start_hz + step_hz * k;
            double width = Math.Max(step_hz, res_bw_hz) / 2;
            double level = -110 + random.NextDouble() - 0.5;
            foreach (double[] signal in signals)
            {
                if (Math.Abs(freq - signal[0]) <= width)
                {
                    level = Math.Max(level, signal[1] - att);
                }
            }
            return level;
        }

        private void Sweep(int started)
        {
            while (IsRunning(started))
            {
                Thread.Sleep(100);
                List<byte[]> reports = new List<byte[]>();
                lock (sync)
                {
                    for (int first = 0; first < num_samples; first += 61)
                    {
                        byte[] report = new byte[64];
                        report[1] = (byte)(first & 0xff);
                        report[2] = (byte)(first >> 8);
                        for (int k = first; k < Math.Min(first + 61, num_samples); k++)
                        {
                            double b = 128 + 2 * (Level(k) + 83);
                            report[3 + k - first] = (byte)Math.Max(0, Math.Min(255, Math.Round(b)));
                        }
                        reports.Add(report);
                    }
                }
                foreach (byte[] report in reports)
                {
                    Action<SimulatedAnalyzer, byte[], int> handlers = Report;
                    if (handlers != null)
                    {
                        handlers(this, report, started);
                    }
                }
            }
        }
    }
}
