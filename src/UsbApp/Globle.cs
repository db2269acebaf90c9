using System.Net;

namespace UsbApp
{
    // Settings of the remote-control listener that Sniffer starts.
    public class Globle
    {
        public static IPAddress Lis_Address = IPAddress.Loopback;
        public static int Lis_Port = 8888;
        public static bool _IsListen_Port = true;
        public static bool _IsResvice_Message = true;
    }
}
