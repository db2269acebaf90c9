/*
 * Drives the analyzer's window the way a user would, through StartFromWindow, button clicks and
 * simulated device-change messages. It checks the traces, the marker state, the saved file and the
 * device labels. Each test reads the Sniffer's fields by reflection on the form thread. Meanwhile
 * the remote client keeps collecting the sweeps the program sends, and some tests use them as a
 * second count.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace UsbApp.Tests
{
    [Collection("Analyzer")]
    public class WindowTests
    {
        private readonly AnalyzerFixture f;

        public WindowTests(AnalyzerFixture fixture)
        {
            f = fixture;
        }

        [Fact]
        public void Start_traces_the_tone_in_front_of_the_analyzer()
        {
            int mark = f.Mark;
            // A Center that is not a number must be refused, and the settings message reaches the
            // remote client too.
            f.StartFromWindow("2440:-40", "2440abc", 1);
            Assert.True(AnalyzerFixture.Wait(() => f.Since(mark).Contains("Sorry but your settings are not acceptable. Refill please!! "), 5));
            f.StartFromWindow("2440:-40", "2440", 1);
            Assert.True(f.Sweeps(3));
            // Each trace holds 501 points.
            Assert.Equal(501, f.Ui(() => f.Form.cur_x.Count));
            Assert.Equal(501, f.Ui(() => f.Form.cur_y.Count));
            float[] peak = f.Peak(f.Form.cur_x, f.Form.cur_y);
            Assert.InRange(peak[0], 2439.97f, 2440.03f);
            // Without the attenuator, the tone reads at its own level to within 1 dB.
            Assert.InRange(peak[1], -41f, -39f);
        }

        [Fact]
        public void Average_max_hold_and_energy_density_follow_the_sweeps()
        {
            f.StartFromWindow("2440:-40", "2440", 1);
            Assert.True(f.Sweeps(6));
            Sniffer s = f.Form;
            float[][] traces = f.Ui(() => new[] { s.cur_y.ToArray(), s.avg_y.ToArray(), s.max_y.ToArray() });
            Assert.Equal(501, traces[1].Length);
            Assert.Equal(501, traces[2].Length);
            // The max-hold trace is never below the current trace at any point.
            Assert.All(Enumerable.Range(0, 501), i => Assert.True(traces[2][i] >= traces[0][i]));
            // Index 250 is the middle of the 501 points, where the centred tone sits; index 100
            // lies away from the tone and is expected to average near -50.
            Assert.InRange(traces[1][250], -41f, -39f);
            Assert.InRange(traces[1][100], -51.5f, -48.5f);
            // The energy-density lists x1..x16 and y1..y16 must hold the tone in at least one
            // pair, within 0.03 of 2440 and 2 of -40.
            bool tone = f.Ui(() => Enumerable.Range(1, 16).Any(n =>
            {
                var xs = f.Get<List<float>>("x" + n);
                var ys = f.Get<List<float>>("y" + n);
                return Enumerable.Range(0, xs.Count).Any(i => Math.Abs(xs[i] - 2440) < 0.03 && Math.Abs(ys[i] + 40) < 2);
            }));
            Assert.True(tone);
        }

        [Fact]
        public void Marker_on_the_max_trace_locks_the_trace_buttons_until_it_is_off()
        {
            f.StartFromWindow("2440:-40", "2440", 1);
            Assert.True(f.Sweeps(2));
            // Index 2 selects the max trace, as the expected checked states show with only Max_btn
            // checked.
            f.Ui(() => f.Get<ComboBox>("Curves").SelectedIndex = 2);
            f.Click("mesr_button");
            string[] buttons = { "Cur_btn", "Avg_btn", "Max_btn", "Den_btn" };
            Assert.Equal("Off", f.Ui(() => f.Get<Button>("mesr_button").Text));
            Assert.Equal(new[] { false, false, true, false }, f.Ui(() => buttons.Select(b => f.Get<CheckBox>(b).Checked).ToArray()));
            // While the marker is on, every trace checkbox and Curves are disabled; a second click
            // turns the marker off and enables them again.
            Assert.False(f.Ui(() => buttons.Any(b => f.Get<CheckBox>(b).Enabled) || f.Get<ComboBox>("Curves").Enabled));
            f.Click("mesr_button");
            Assert.Equal("On", f.Ui(() => f.Get<Button>("mesr_button").Text));
            Assert.True(f.Ui(() => buttons.All(b => f.Get<CheckBox>(b).Enabled) && f.Get<ComboBox>("Curves").Enabled));
        }

        [Fact]
        public void Stop_saves_each_recorded_sweep_and_frees_the_settings()
        {
            string file = Path.Combine(f.Folder, "buf.data");
            f.StartFromWindow("2440:-40", "2440", 1);
            // Deleted after Start, so the file read after Stop holds only what Stop wrote.
            File.Delete(file);
            int mark = f.Mark;
            Assert.True(f.Sweeps(3));
            f.Click("stop_button");
            string[] rows = File.ReadAllLines(file);
            // The file's rows must equal both the sweeps sent to the client since mark and the
            // frame counter, with 501 values in each row.
            Assert.Equal(AnalyzerFixture.CountSweeps(f.Since(mark)), rows.Length);
            Assert.Equal(rows.Length, f.Ui(() => f.Form.frame_cnt));
            Assert.All(rows, row => Assert.Equal(501, row.Split(',').Length));
            Assert.Equal("Start", f.Ui(() => f.Get<Button>("stop_button").Text));
            // Settings that were locked during the sweep must be enabled again.
            string[] settings = { "Ext_ATT", "Center", "Span", "ref_lvl", "oversmpl" };
            Assert.True(f.Ui(() => settings.All(c => f.Get<Control>(c).Enabled)));
        }

        [Fact]
        public void Device_check_shows_the_device_and_follows_its_removal_and_arrival()
        {
            f.Stop();
            Assert.Equal(new[] { "Zenverix Technologies Corp.", AnalyzerFixture.Serial, "1.07" },
                         f.Ui(() => new[] { "label14", "label15", "label19" }.Select(l => f.Get<Label>(l).Text).ToArray()));
            // 0x8004 is DBT_DEVICEREMOVECOMPLETE; the resulting message is expected at index 0 of
            // lb_message.
            f.DeviceChange(0x8004);
            Assert.Equal("Mini Spectrum Analyzer Disconnected", f.Ui(() => f.Get<ListBox>("lb_message").Items[0]));
            int mark = f.Mark;
            // With the device gone, Start is refused with a message to the client, and the button
            // stays at Start.
            f.Click("stop_button");
            Assert.True(AnalyzerFixture.Wait(() => f.Since(mark).Contains("Sorry but the valid device is not present. Plug it in!! "), 5));
            Assert.Equal("Start", f.Ui(() => f.Get<Button>("stop_button").Text));
            // 0x8000 is DBT_DEVICEARRIVAL; after it, dev_ready must be true again.
            f.DeviceChange(0x8000);
            Assert.Equal("Mini Spectrum Analyzer Connected", f.Ui(() => f.Get<ListBox>("lb_message").Items[0]));
            Assert.True(f.Ui(() => f.Form.dev_ready));
        }
    }
}
