/*
 * Drives the program through its TCP command interface. Each test takes the reply buffer's Mark,
 * sends a $Start or $Stop command, and then waits for the expected text or for enough sweep data
 * to arrive after that mark. The fixture is shared with the window tests, so each test begins by
 * making sure the program is stopped.
 */
using System;
using System.Net.Sockets;
using System.Threading;
using System.Windows.Forms;
using Xunit;
using ZhengJuyin.UI;

namespace UsbApp.Tests
{
    [Collection("Analyzer")]
    public class RemoteTests
    {
        private readonly AnalyzerFixture f;

        public RemoteTests(AnalyzerFixture fixture)
        {
            f = fixture;
            // The shared program may still be sweeping from the previous test.
            f.Stop();
        }

        private bool Answered(int mark, string text)
        {
            // Waits up to 10 s for the text among the replies received after mark, and returns
            // false instead of throwing if it never comes.
            return AnalyzerFixture.Wait(() => f.Since(mark).Contains(text), 10);
        }

        [Fact]
        public void Start_streams_sweeps_until_stop_and_repeats_are_answered()
        {
            const string started = "Already started.Please stop running first.", stopped = "Already stopped.Ready for start.";
            Environment.SetEnvironmentVariable("ANALYZER_SIGNALS", "2440:-40");
            int thread = 0;
            // Records which thread changes the button text; the assertion below requires the
            // program's own thread, not the one reading the socket.
            EventHandler changed = delegate { thread = Thread.CurrentThread.ManagedThreadId; };
            f.Ui(() => f.Get<Button>("stop_button").TextChanged += changed);
            int mark = f.Mark;
            f.Send("$Start||2440,1,0,6,0");
            // Three 501-value sweeps give 1500 commas and so 1501 pieces, so more than 1500 pieces
            // means at least three sweeps have arrived.
            Assert.True(AnalyzerFixture.Wait(() => f.Since(mark).Split(',').Length > 1500, 15));
            f.Ui(() => f.Get<Button>("stop_button").TextChanged -= changed);
            Assert.Equal(f.Thread.ManagedThreadId, thread);
            // A second Start while running must get the already-started reply.
            f.Send("$Start||2440,1,0,6,0");
            Assert.True(Answered(mark, started));
            f.Send("$Stop||");
            // The stop is confirmed by the button text going back to Start.
            Assert.True(f.Until(() => f.Get<Button>("stop_button").Text == "Start"));
            f.Send("$Stop||");
            Assert.True(Answered(mark, stopped));
            // Both replies are removed so that CountSweeps sees only sweep values.
            Assert.True(AnalyzerFixture.CountSweeps(f.Since(mark).Replace(started, "").Replace(stopped, "")) >= 3);
        }

        [Fact]
        public void Only_this_machine_is_listened_to_and_a_client_that_leaves_is_let_go()
        {
            new ProgramRun(ProgramRun.MakeFolder(AnalyzerFixture.Serial));
            Assert.Throws<SocketException>(() => new TcpClient("127.0.0.2", Globle.Lis_Port));
            TcpClient client = new TcpClient("127.0.0.1", Globle.Lis_Port);
            // Shutting down the send side shows the program that the client has left; reading 0
            // bytes within 5 s shows the program closed its side too, while a timeout throws
            // instead.
            client.Client.Shutdown(SocketShutdown.Send);
            client.ReceiveTimeout = 5000;
            Assert.Equal(0, client.GetStream().Read(new byte[16], 0, 16));
            client.Close();
        }

        [Fact]
        public void Settings_out_of_range_are_refused_and_start_nothing()
        {
            int mark = f.Mark;
            // Center 1 with the other fields unchanged must be refused.
            f.Send("$Start||1,1,0,6,0");
            Assert.True(Answered(mark, "Sorry but your settings are not acceptable. Refill please!! "));
            // A refusal leaves the button at Start, so no sweep began.
            Assert.Equal("Start", f.Ui(() => f.Get<Button>("stop_button").Text));
            mark = f.Mark;
            // Center 850 with 6 in the second field must get the span frequency-range refusal.
            f.Send("$Start||850,6,0,6,0");
            Assert.True(Answered(mark, "For Span 500MHz and 1000MHz, Start-Stop Frequency Range must be within 0-850MHz or 850MHz-5350MHz. Refill please!! "));
            Assert.Equal("Start", f.Ui(() => f.Get<Button>("stop_button").Text));
        }

        [Fact]
        public void External_attenuator_warns_keeps_the_reference_asked_for_and_reads_30_dB_higher()
        {
            f.Ui(() => f.Get<CheckBox>("Ext_ATT").Checked = false);
            Environment.SetEnvironmentVariable("ANALYZER_SIGNALS", "2440:-40");
            int mark = f.Mark;
            // A 1 in the third field turns on the external attenuator, which brings the warning
            // before sweeping starts.
            f.Send("$Start||2440,1,1,6,0");
            Assert.True(Answered(mark, "Warning: Please make sure you connect the 30dB external attenuator with device before starting."));
            Assert.True(f.Until(() => f.Get<Button>("stop_button").Text == "Stop"));
            Assert.True(f.Sweeps(2));
            Assert.Equal("30", f.Ui(() => f.Get<ComboBox>("ref_lvl").Text));
            Assert.Equal(30f, f.Ui(() => f.Get<ZGraph>("zGraph").m_fYEndSYS));
            // The -40 tone is expected to read near -10, that is 30 dB higher, while the reference
            // stays at 30.
            float[] peak = f.Peak(f.Form.cur_x, f.Form.cur_y);
            Assert.InRange(peak[0], 2439.97f, 2440.03f);
            Assert.InRange(peak[1], -11f, -9f);
        }

        [Fact]
        public void A_tone_20_dB_over_the_reference_is_warned_of_once_a_start()
        {
            const string warning = "Warning: Real signal amplitude is 20dB bigger than reference level.Device may be damaged.";
            // Two tones at -20 with 0 in the fourth field; the warning must appear exactly once,
            // even after several sweeps.
            Environment.SetEnvironmentVariable("ANALYZER_SIGNALS", "2440:-20;2442.45:-20");
            int mark = f.Mark;
            f.Send("$Start||2440,1,0,0,0");
            Assert.True(Answered(mark, warning));
            Assert.True(AnalyzerFixture.Wait(() => f.Since(mark).Split(',').Length > 1500, 15));
            // Splitting on the warning gives two pieces only when it occurs exactly once.
            Assert.Equal(2, f.Since(mark).Split(new[] { warning }, StringSplitOptions.None).Length);
        }
    }
}
