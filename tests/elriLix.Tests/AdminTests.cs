using System;
using System.Diagnostics;
using System.Linq;
using System.Windows.Forms;
using Xunit;
using R = elriLix.Properties.Resources;

namespace elriLix.Tests
{
    /// <summary>The admin window, behind the admin token, and the download-mode buttons.</summary>
    public class AdminTests
    {
        /// <summary>
        /// Focuses the window titled RenteRo Utility (--sync waits until it has focus) and presses
        /// or releases ctrl+shift; WaitForExit makes the key state hold before the caller's next
        /// click.
        /// </summary>
        static void Keys(string action)
        {
            Process.Start(new ProcessStartInfo("xdotool", "search --name \"RenteRo Utility\" windowfocus --sync " + action + " ctrl+shift") { UseShellExecute = false }).WaitForExit();
        }

        [Fact]
        public void AdminWindowOpensOnlyWithTheTokenAndReachesTheBrain()
        {
            Harness.Reset();
            Harness.Brain(Harness.V2Brain);
            using (MainWindow w = new MainWindow())
            {
                Keys("keydown");
                w.Click("pbBrainIcon_Click");
                // Gives the click a second to open any form before the open forms are listed;
                // without the pause the check could pass only because the form had not appeared
                // yet.
                System.Threading.Thread.Sleep(1000);
                Assert.DoesNotContain(w.OnUI(() => Application.OpenForms.Cast<Form>().Select(f => f.GetType().Name).ToList()), n => n == "frmAdmin");
                Keys("keyup");
                w.Click("button1_Click");
                w.Click("button2_Click");
                w.WaitFor(() => w.Log().Contains("SetDownloadMode 1") && w.Log().Contains("SetDownloadMode 0"), "download mode on and off");
            }
            using (MainWindow w = new MainWindow(token: true))
            {
                w.Click("pbBrainIcon_Click");
                System.Threading.Thread.Sleep(1000);
                Assert.DoesNotContain(w.OnUI(() => Application.OpenForms.Cast<Form>().Select(f => f.GetType().Name).ToList()), n => n == "frmAdmin");
                // With the token but no keys held, the first click opened nothing; only this
                // click, with ctrl+shift down, is expected to yield frmAdmin.
                Keys("keydown");
                w.Click("pbBrainIcon_Click");
                Form admin = w.Dialog("frmAdmin");
                Keys("keyup");
                foreach (string button in new[] { "Up", "Check", "Set QR Code", "Set Idle Shutdown (minutes)" })
                {
                    w.Answer(admin, button);
                }
                // Waits for the entry of the last button answered, then reads the log once to
                // check the rest.
                w.WaitFor(() => w.Log().Contains("SetShutdownTimeout 10"), "idle timeout");
                string log = w.Log();
                Assert.Contains("SendButtonPress 3", log);
                Assert.Contains("SendButtonPress 2", log);
                Assert.Contains("SetQRCode", log);
                Assert.Equal("Set Idle Shutdown (minutes): OK", w.OnUI(() => MainWindow.Controls(admin).OfType<Label>().Single().Text));
            }
        }
    }
}
