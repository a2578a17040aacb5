/*
 * Checks that a start with no update server to reach falls back to offline use. The window shows
 * it is checking, settles in NoWeb and offers to continue offline. After the click it shows the
 * version of the brain file that Harness wrote, keeps Token false and writes the start marker to
 * its log.
 */
using System;
using System.IO;
using System.Linq;
using Xunit;

namespace elriLix.Tests
{
    public class StartTests
    {
        [Fact]
        public void StartsOfflineAndFindsTheBrain()
        {
            Harness.Reset();
            Harness.Brain(Harness.V2Brain);
            using (MainWindow w = new MainWindow())
            {
                Assert.Equal(Properties.Resources.strCheckingForUpdates, w.Text("lblInfo1"));
                w.WaitState("NoWeb");
                Assert.Equal(Properties.Resources.strContinueOffline, w.Text("cmdMainButton"));
                w.Click("cmdMainButton_Click");
                w.WaitFor(() => w.Text("lblScreen") == "RenteRo Version 2.1.3", "brain version");
                Assert.False(w.Form.Token);
                string log = File.ReadAllText((string)w.Field("logFileName"));
                Assert.Contains(":::APP LOG::: RenteRo Util Start", log);
            }
        }
    }
}
