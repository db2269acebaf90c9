using System;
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
            f.Stop();
        }

        private bool Answered(int mark, string text)
        {
            return AnalyzerFixture.Wait(() => f.Since(mark).Contains(text), 10);
        }

        [Fact]
        public void External_attenuator_warns_keeps_the_reference_asked_for_and_reads_30_dB_higher()
        {
            f.Ui(() => f.Get<CheckBox>("Ext_ATT").Checked = false);
            Environment.SetEnvironmentVariable("ANALYZER_SIGNALS", "2440:-40");
            int mark = f.Mark;
            f.Send("$Start||2440,1,1,6,0");
            Assert.True(Answered(mark, "Warning: Please make sure you connect the 30dB external attenuator with device before starting."));
            Assert.True(f.Until(() => f.Get<Button>("stop_button").Text == "Stop"));
            Assert.True(f.Sweeps(2));
            Assert.Equal("30", f.Ui(() => f.Get<ComboBox>("ref_lvl").Text));
            Assert.Equal(30f, f.Ui(() => f.Get<ZGraph>("zGraph").m_fYEndSYS));
            float[] peak = f.Peak(f.Form.cur_x, f.Form.cur_y);
            Assert.InRange(peak[0], 2439.97f, 2440.03f);
            Assert.InRange(peak[1], -11f, -9f);
        }
    }
}
