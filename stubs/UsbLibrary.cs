// Stand-in for the UsbLibrary USB HID component, which no package registry serves: only the
// members that Sniffer uses. The device it finds is the simulated analyzer of
// stubs/SimulatedAnalyzer.cs.
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace UsbLibrary
{
    public class DataRecievedEventArgs : EventArgs
    {
        public byte[] data;

        public DataRecievedEventArgs(byte[] data)
        {
            this.data = data;
        }
    }

    public delegate void DataRecievedEventHandler(object sender, DataRecievedEventArgs args);

    public class HIDDevice
    {
        internal SimulatedAnalyzer device;

        // The handle that hid.dll's functions take.
        public IntPtr GetHandle()
        {
            return device.Handle;
        }
    }

    public class SpecifiedDevice : HIDDevice
    {
        internal SpecifiedDevice(SimulatedAnalyzer device)
        {
            this.device = device;
        }
    }

    public class UsbHidPort : Component
    {
        private const int WM_DEVICECHANGE = 0x0219;
        private const int DBT_DEVICEARRIVAL = 0x8000;
        private const int DBT_DEVICEREMOVECOMPLETE = 0x8004;

        private SpecifiedDevice specified_device;
        private Control window;

        public event EventHandler OnSpecifiedDeviceArrived;
        public event EventHandler OnSpecifiedDeviceRemoved;
        public event EventHandler OnDeviceArrived;
        public event EventHandler OnDeviceRemoved;
        public event DataRecievedEventHandler OnDataRecieved;
        // Raised for output reports, which Sniffer never writes (it sends feature reports).
        public event EventHandler OnDataSend;

        public UsbHidPort(IContainer container)
        {
            container.Add(this);
        }

        public int VendorId { get; set; }

        public int ProductId { get; set; }

        public SpecifiedDevice SpecifiedDevice
        {
            get { return specified_device; }
        }

        // Input reports are handed on on the thread of the window whose handle this is.
        public void RegisterHandle(IntPtr Handle)
        {
            window = Control.FromHandle(Handle);
            CheckDevicePresent();
        }

        public void ParseMessages(ref Message m)
        {
            if (m.Msg == WM_DEVICECHANGE)
            {
                switch (m.WParam.ToInt32())
                {
                    case DBT_DEVICEARRIVAL:
                        CheckDevicePresent();
                        break;
                    case DBT_DEVICEREMOVECOMPLETE:
                        Unplug();
                        break;
                }
            }
        }

        private void CheckDevicePresent()
        {
            SimulatedAnalyzer device = SimulatedAnalyzer.Attached;
            if (specified_device != null || device.VendorId != VendorId || device.ProductId != ProductId)
            {
                return;
            }
            specified_device = new SpecifiedDevice(device);
            device.Report += Deliver;
            if (OnDeviceArrived != null)
            {
                OnDeviceArrived(this, EventArgs.Empty);
            }
            if (OnSpecifiedDeviceArrived != null)
            {
                OnSpecifiedDeviceArrived(this, EventArgs.Empty);
            }
        }

        private void Unplug()
        {
            if (specified_device == null)
            {
                return;
            }
            specified_device.device.Report -= Deliver;
            specified_device = null;
            if (OnDeviceRemoved != null)
            {
                OnDeviceRemoved(this, EventArgs.Empty);
            }
            if (OnSpecifiedDeviceRemoved != null)
            {
                OnSpecifiedDeviceRemoved(this, EventArgs.Empty);
            }
        }

        // Runs on the device's thread. The report is handed on on the window's thread, and only
        // if its sweep is still the one running when it gets there.
        private void Deliver(SimulatedAnalyzer device, byte[] report, int sweep)
        {
            try
            {
                window.Invoke((MethodInvoker)delegate
                {
                    if (specified_device != null && device.IsRunning(sweep) && OnDataRecieved != null)
                    {
                        OnDataRecieved(this, new DataRecievedEventArgs(report));
                    }
                });
            }
            catch (Exception Exc)
            {
                Console.WriteLine(Exc.ToString());
            }
        }
    }
}
