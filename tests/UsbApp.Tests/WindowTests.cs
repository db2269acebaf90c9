using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;
using ZhengJuyin.UI;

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
            f.StartFromWindow("2440:-40", "2440", 1);
            Assert.True(f.Sweeps(3));
            Assert.Equal(501, f.Ui(() => f.Form.cur_x.Count));
            Assert.Equal(501, f.Ui(() => f.Form.cur_y.Count));
            float[] peak = f.Peak(f.Form.cur_x, f.Form.cur_y);
            Assert.InRange(peak[0], 2439.97f, 2440.03f);
            Assert.InRange(peak[1], -41f, -39f);
        }
    }
}
