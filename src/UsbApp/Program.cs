using System;
using System.Windows.Forms;

namespace UsbApp
{
    public static class Program
    {
        [STAThread]
        public static void Main()
        {
            Sniffer sniffer = new Sniffer();
            // Without its licence file Sniffer closes itself in its constructor.
            if (!sniffer.IsDisposed)
            {
                Application.Run(sniffer);
            }
        }
    }
}
