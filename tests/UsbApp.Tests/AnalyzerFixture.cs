using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace UsbApp.Tests
{
    // Program.Main run on a thread of its own, in a folder that holds licence files, with its own
    // listener port. A timer on that thread closes and counts each message box the program shows.
    public class ProgramRun
    {
        public readonly Thread Thread;
        public Sniffer Form;
        public readonly string Folder;
        public int Boxes;

        public ProgramRun(string folder)
        {
            string previous = Environment.CurrentDirectory;
            Folder = folder;
            Environment.CurrentDirectory = folder;
            TcpListener free = new TcpListener(IPAddress.Loopback, 0);
            free.Start();
            Globle.Lis_Port = ((IPEndPoint)free.LocalEndpoint).Port;
            free.Stop();
            List<Sniffer> before = Snapshot<Sniffer>(f => true);
            // Mono's message box disables the open forms of every thread.
            Control.CheckForIllegalCrossThreadCalls = false;
            Thread = new Thread(delegate()
            {
                System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();
                timer.Interval = 300;
                timer.Tick += delegate
                {
                    foreach (Form box in Snapshot<Form>(f => f.Modal && !f.InvokeRequired && !(f is Sniffer)))
                    {
                        box.Close();
                        Interlocked.Increment(ref Boxes);
                    }
                };
                timer.Start();
                Program.Main();
            });
            Thread.SetApartmentState(ApartmentState.STA);
            Thread.IsBackground = true;
            Thread.Start();
            // The constructor has read the files once its form is shown or the program has ended.
            Wait(() => !Thread.IsAlive || (Form = Snapshot<Sniffer>(f => !before.Contains(f) && f.Visible).FirstOrDefault()) != null, 20);
            Environment.CurrentDirectory = previous;
        }

        private static List<T> Snapshot<T>(Func<T, bool> which) where T : Form
        {
            while (true)
            {
                try
                {
                    return Application.OpenForms.OfType<T>().Where(which).ToList();
                }
                catch (InvalidOperationException)
                {
                }
            }
        }

        public bool Until(Func<bool> condition, int seconds = 15)
        {
            return Wait(() => Ui(condition), seconds);
        }

        public static bool Wait(Func<bool> condition, int seconds)
        {
            DateTime end = DateTime.Now.AddSeconds(seconds);
            while (!condition())
            {
                if (DateTime.Now > end)
                {
                    return false;
                }
                Thread.Sleep(50);
            }
            return true;
        }

        public T Ui<T>(Func<T> f)
        {
            return (T)Form.Invoke(f);
        }

        public void Ui(MethodInvoker action)
        {
            Form.Invoke(action);
        }

        public T Get<T>(string name)
        {
            return (T)typeof(Sniffer).GetField(name, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Form);
        }

        // A WM_DEVICECHANGE message with this wParam reaching the form's WndProc.
        public void DeviceChange(int wParam)
        {
            Ui(delegate
            {
                object[] args = { Message.Create(Form.Handle, 0x0219, (IntPtr)wParam, IntPtr.Zero) };
                typeof(Sniffer).GetMethod("WndProc", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(Form, args);
            });
        }

        public void Click(string button)
        {
            Ui(delegate { Get<Button>(button).PerformClick(); });
        }

        // A folder with lic.dat for the given device serial (zero calibration) and freq_ofst.dat.
        public static string MakeFolder(string serial)
        {
            string folder = Path.Combine(Path.GetTempPath(), "usbapp-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            if (serial != null)
            {
                string id = serial.Substring(0, 2) + new string(serial.Substring(2).Select(c => (char)(c ^ 0x48)).ToArray());
                List<string> lines = new List<string> { id };
                lines.AddRange(Enumerable.Repeat(string.Join(",", Enumerable.Repeat("0", 68)), 7));
                lines.Add(string.Join(",", Enumerable.Repeat("0", 40)));
                File.WriteAllLines(Path.Combine(folder, "lic.dat"), lines);
                File.WriteAllText(Path.Combine(folder, "freq_ofst.dat"), "0\n");
            }
            return folder;
        }
    }

    // The program with the stand-in device's licence and a remote client that collects all replies.
    public class AnalyzerFixture : ProgramRun, IDisposable
    {
        public const string Serial = "SA20261213";
        private readonly TcpClient client;
        private readonly StringBuilder received = new StringBuilder();

        public AnalyzerFixture() : base(MakeFolder(Serial))
        {
            // Stop writes buf.data in the working folder.
            Environment.CurrentDirectory = Folder;
            client = new TcpClient("127.0.0.1", Globle.Lis_Port);
            Thread reader = new Thread(delegate()
            {
                byte[] buffer = new byte[65536];
                int n;
                while ((n = client.GetStream().Read(buffer, 0, buffer.Length)) > 0)
                {
                    lock (received)
                    {
                        received.Append(Encoding.Default.GetString(buffer, 0, n));
                    }
                }
            });
            reader.IsBackground = true;
            reader.Start();
            Until(() => Get<Socket>("Lis_socket") != null, 10);
        }

        public int Mark
        {
            get { lock (received) return received.Length; }
        }

        public string Since(int mark)
        {
            lock (received) return received.ToString(mark, received.Length - mark);
        }

        public void Send(string command)
        {
            byte[] bytes = Encoding.Default.GetBytes(command);
            client.GetStream().Write(bytes, 0, bytes.Length);
        }

        public void Stop()
        {
            if (Ui(() => Get<Button>("stop_button").Text) == "Stop")
            {
                Click("stop_button");
            }
        }

        // Center and Span entered, reference 0 dBm without the external attenuator, Start pressed.
        public void StartFromWindow(string signals, string center, int span)
        {
            Stop();
            Environment.SetEnvironmentVariable("ANALYZER_SIGNALS", signals);
            Ui(delegate
            {
                Get<CheckBox>("Ext_ATT").Checked = false;
                Get<TextBox>("Center").Text = center;
                Get<ComboBox>("Span").SelectedIndex = span;
                Get<Button>("stop_button").PerformClick();
            });
        }

        // Waits for this many more sweeps to be drawn.
        public bool Sweeps(int count)
        {
            int first = Ui(() => Form.frame_cnt);
            return Until(() => Form.frame_cnt >= first + count);
        }

        // Frequency and level of the highest point of a trace.
        public float[] Peak(List<float> xs, List<float> ys)
        {
            return Ui(() =>
            {
                int top = ys.IndexOf(ys.Max());
                return new float[] { xs[top], ys[top] };
            });
        }

        // Sweeps sent back to the client, written one after another: 501 values joined by commas each.
        public static int CountSweeps(string text)
        {
            int commas = text.Count(c => c == ',');
            int values = Regex.Matches(text, @"-?\d+(\.\d+)?(E[-+]?\d+)?").Count;
            Assert.True(commas % 500 == 0 && values == commas / 500 * 501, "sweeps not of 501 values: " + text);
            return commas / 500;
        }

        public void Dispose()
        {
            Stop();
            Globle._IsResvice_Message = false;
            client.Close();
        }
    }

    [CollectionDefinition("Analyzer")]
    public class AnalyzerCollection : ICollectionFixture<AnalyzerFixture>
    {
    }
}
