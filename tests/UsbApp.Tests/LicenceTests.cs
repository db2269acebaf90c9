using System.Windows.Forms;
using Xunit;

namespace UsbApp.Tests
{
    /// <summary>
    /// Kept in the Analyzer collection so it never runs beside tests that set the working folder
    /// and listener port.
    /// </summary>
    [Collection("Analyzer")]
    public class LicenceTests
    {
        [Fact]
        public void Without_lic_dat_the_program_says_so_and_ends()
        {
            ProgramRun run = new ProgramRun(ProgramRun.MakeFolder(null));
            Assert.True(run.Thread.Join(10000));
            Assert.Null(run.Form);
            Assert.Equal(1, run.Boxes);
        }

        [Fact]
        public void A_licence_for_another_device_refuses_it_and_its_start()
        {
            ProgramRun run = new ProgramRun(ProgramRun.MakeFolder("SA19990101"));
            Assert.NotNull(run.Form);
            Assert.True(ProgramRun.Wait(() => run.Boxes == 1, 5));
            Assert.False(run.Ui(() => run.Form.dev_ready));
            run.Ui(() => run.Get<TextBox>("Center").Text = "2440");
            run.Click("stop_button");
            // Pressing Start shows a second box, and nothing starts.
            Assert.Equal(2, run.Boxes);
            Assert.Equal("Start", run.Ui(() => run.Get<Button>("stop_button").Text));
        }
    }
}
