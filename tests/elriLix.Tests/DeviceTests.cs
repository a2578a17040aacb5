using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;
using R = elriLix.Properties.Resources;

namespace elriLix.Tests
{
    /// <summary>Device jobs on the brain's stand-in, with a package in the local release folder.</summary>
    public class DeviceTests
    {
        static MainWindow Connected(string brain, string extra = "")
        {
            Harness.Reset();
            Harness.Package(Harness.PublicFolder, "IQ_2_1_3_0");
            Harness.Brain(brain, extra);
            return new MainWindow().Offline();
        }

        [Fact]
        public void DetectionScreensFollowTheBrain()
        {
            using (MainWindow w = Connected("check=0\n"))
            {
                // The test expects check=0 to give the connect-via-USB screen; later lines map
                // check values 5, 4 and 6 to their screens the same way.
                w.WaitFor(() => w.State == "ConnectDevice" && w.Text("lblInfo1") == R.strConnectViaUSB, "connect via USB");
                // On a 144 dpi display the second line stays where it is and centred in its panel.
                w.SetField("scaleFactor", 1.5f);
                Label line2 = w.Control<Label>("lblInfo2");
                int top = w.OnUI(() => line2.Top);
                Harness.Brain("check=5\n");
                w.WaitState("ConnectErrorMultDevs");
                Assert.Equal(R.strErrMultConnect1, w.Text("lblInfo1"));
                Harness.Brain("check=4\n");
                // Waits for the replug state alone, since the right side of the || is always
                // false.
                w.WaitFor(() => w.State == "ConnectErrorReplug" || w.State == "ConnectDevice" && false, "replug");
                Assert.Equal(R.strErrCannotConnect1, w.Text("lblInfo1"));
                Harness.Brain("check=6\n");
                w.WaitFor(() => w.Text("lblInfo1") == R.strDetectCortex, "Cortex text");
                Assert.Equal(R.strVEXEDRUpdateWebsite, w.Text("llReleaseNotes"));
                Harness.Brain(Harness.V2Brain.Replace("flags=1", "flags=3"));
                // The test expects flags=3 to stop a V2 brain at the low-battery screen, unless
                // the battery check is off, as the next test shows.
                w.WaitState("V2BattTooLow");
                Assert.Equal(R.strBattTooLow1, w.Text("lblInfo1"));
                Harness.Brain(Harness.V2Brain.Replace("check=2", "check=1"));
                w.WaitState("V2NeedsUpdate");
                // The second line's Top must be the same as before the scale factor changed.
                Assert.Equal(top, w.OnUI(() => line2.Top));
                // Centred here means Left equals half the parent width minus half the label width,
                // with integer division: in a parent 400 wide, a label 101 wide gives 200 - 50 =
                // 150.
                Assert.Equal(w.OnUI(() => line2.Parent.Width / 2 - line2.Width / 2), w.OnUI(() => line2.Left));
            }
        }

        [Fact]
        public void BatteryFaultIsIgnoredWithBatteryCheckOff()
        {
            Harness.Reset();
            // Set after Reset and saved before the window is created, so the window starts with
            // the battery check off and flags=3 still reaches V2UpToDate.
            Properties.Settings.Default.DoBattCheck = false;
            Properties.Settings.Default.Save();
            Harness.Package(Harness.PublicFolder, "IQ_2_1_3_0");
            Harness.Brain(Harness.V2Brain.Replace("flags=1", "flags=3"));
            using (MainWindow w = new MainWindow().Offline())
            {
                w.WaitState("V2UpToDate");
            }
        }

        [Fact]
        public void ComparesBrainAndSensorsWithTheNewestPackage()
        {
            Harness.Package(Harness.PublicFolder, "IQ_2_0_9_0", "2_0_9");
            using (MainWindow w = Connected(Harness.V2Brain.Replace("version=2.1.3.0", "version=2.1.0.0")))
            {
                w.WaitState("V2NeedsUpdate");
                // The offered version is 2.1.3, the newest package present, written without its
                // last part.
                Assert.Equal(string.Format(R.strDeviceUpdateAvail1, "2.1.3"), w.Text("lblInfo1"));
                Assert.True(w.Visible("llReleaseNotes"));
                // With the brain's version matching, the test expects flags=5 to give the
                // up-to-date screen with the tether notice.
                Harness.Brain(Harness.V2Brain.Replace("flags=1", "flags=5"));
                w.WaitState("V2UpToDate");
                Assert.Equal("RenteRo Version 2.1.3", w.Text("lblScreen"));
                Assert.Equal(R.strUpToDate, w.Text("lblInfo1"));
                Assert.True(w.Visible("lblTetherRequired"));
                // An outdated motor alone brings the update screen back and hides the tether
                // notice.
                Harness.Brain(Harness.V2Brain.Replace("port1=2,1,6,0,0", "port1=2,1,5,0,0"));
                w.WaitState("V2NeedsUpdate");
                Assert.False(w.Visible("lblTetherRequired"));
            }
        }

        [Fact]
        public void UpdatesAV1BrainAtOnce()
        {
            using (MainWindow w = Connected(Harness.V1Brain.Replace("version=2.1.3.0", "version=2.1.0.0")))
            {
                w.WaitState("V1NeedsUpdate");
                // For a V1 brain the main button starts the update directly, with no interface
                // choice as in V2.
                w.Click("cmdMainButton_Click");
                w.WaitState("V1Updating");
                // The progress bar must move above 0 before the final state, showing progress is
                // reported during the update.
                w.WaitFor(() => (int)w.OnUI(() => ((ProgressBar)w.Form.Controls.Find("progBrainUpdate", true)[0]).Value) > 0, "progress");
                w.WaitState("V1UpToDate");
                Assert.Equal("2.1.3.0", Harness.BrainValue("version"));
            }
        }

        [Fact]
        public void V2UpdateAsksForTheInterfaceAndForceReachesTheBrain()
        {
            using (MainWindow w = Connected(Harness.V2Brain.Replace("version=2.1.3.0", "version=2.0.0.0")))
            {
                w.WaitState("V2NeedsUpdate");
                w.Click("cmdMainButton_Click");
                w.WaitState("V2SelectUI");
                Assert.True(w.Visible("cmdTextUI") && w.Visible("cmdGraphicalUI"));
                // Force install is ticked before the text interface is picked, so one install
                // checks both choices.
                w.OnUI(() => ((CheckBox)w.Form.Controls.Find("chkForceInstall", true)[0]).Checked = true);
                w.Click("cmdTextUI_Click");
                w.WaitState("V2UpToDate");
                Assert.Equal("2.1.3.0", Harness.BrainValue("version"));
                Assert.Equal("0", Harness.BrainValue("flags"));
                Assert.Contains("gui 0 force 1", w.Log());

                // The brain is up to date now, yet the main button still leads to the interface
                // choice.
                w.Click("cmdMainButton_Click");
                w.WaitState("V2SelectUI");
                w.Click("cmdGraphicalUI_Click");
                w.WaitFor(() => Harness.BrainValue("flags") == "1", "graphical UI on the brain");
            }
        }

        [Fact]
        public void PowerLostDuringUpdateResumes()
        {
            using (MainWindow w = Connected(Harness.V1Brain.Replace("version=2.1.3.0", "version=2.1.0.0"), "losepower=40\n"))
            {
                w.WaitState("V1NeedsUpdate");
                w.Click("cmdMainButton_Click");
                w.WaitState("V1LostPower");
                // The lost-power screen tells the user to press the check button, shown as ✔.
                w.WaitFor(() => w.Text("lblInfo1") == string.Format(R.strPressCheck, "✔"), "press-check text");
                w.WaitState("V1UpToDate");
                Assert.Equal("2.1.3.0", Harness.BrainValue("version"));
                // The log must show the update starting again at 80.
                Assert.Contains("start 80", w.Log());

                // In advanced view on a 144 dpi display the screen keeps the scaled layout.
                w.SetField("scaleFactor", 1.5f);
                w.SwitchView();
                // Resets the brain to the old version with the same power loss, so the advanced
                // view goes through the same lost-power case.
                Harness.Brain(Harness.V1Brain.Replace("version=2.1.3.0", "version=2.1.0.0"), "losepower=40\n");
                w.WaitState("V1AdvNeedsUpdate");
                // The panel position is taken before the update so it can be compared while the
                // lost-power screen shows.
                System.Drawing.Point panel = w.OnUI(() => w.Control<Panel>("pnAdvanced").Location);
                w.Click("cmdAdvMainButton_Click");
                w.WaitState("V1AdvLostPower");
                Assert.Equal(panel, w.OnUI(() => w.Control<Panel>("pnAdvanced").Location));
                w.WaitState("V1AdvUpToDate");
            }
        }

        [Fact]
        public void FailedUpdateShowsTheErrorScreen()
        {
            using (MainWindow w = Connected(Harness.V1Brain.Replace("version=2.1.3.0", "version=2.1.0.0"), "fail=1\n"))
            {
                w.WaitState("V1NeedsUpdate");
                w.Click("cmdMainButton_Click");
                w.WaitState("DownloadError");
                Assert.Equal(R.strInstallFailed1, w.Text("lblInfo1"));
                Assert.Equal("2.1.0.0", Harness.BrainValue("version"));
                w.Click("cmdInfoButton_Click");
                // The info button on the error screen returns to detection; the wait has a timeout
                // of 10.
                w.WaitFor(() => w.State != "DownloadError", "leaving the error screen", 10);
                Assert.Equal("ConnectDevice", w.State);
            }
        }

        [Fact]
        public void ReleaseNotesShowTheChosenPackagesNotes()
        {
            using (MainWindow w = Connected(Harness.V2Brain.Replace("version=2.1.3.0", "version=2.1.0.0")))
            {
                w.WaitState("V2NeedsUpdate");
                // Calls the link handler directly with null event args; the notes shown must be
                // those of the chosen package.
                w.Call("llReleaseNotes_LinkClicked", w.Form, null);
                Assert.Equal("Notes of IQ_2_1_3_0", w.InfoText());
            }
        }

        [Fact]
        public void RobotNameIsWrittenAndRestored()
        {
            using (MainWindow w = Connected(Harness.V2Brain))
            {
                w.WaitState("V2UpToDate");
                Assert.Equal("Robot", w.Text("txtRobotname"));
                KeyPressEventArgs refused = new KeyPressEventArgs('$');
                // The KeyPress handler is non-public, so it is called through reflection on the UI
                // thread; the test expects '$' to be refused.
                w.OnUI<object>(() => { typeof(frmMiniMainForm).GetMethod("txtRobotname_KeyPress", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(w.Form, new object[] { w.Form, refused }); return null; });
                Assert.True(refused.Handled);
                w.OnUI(() => w.Form.Controls.Find("txtRobotname", true)[0].Text = "gadget j");
                w.Call("txtRobotname_KeyDown", w.Form, new KeyEventArgs(Keys.Enter));
                // The brain stores the name in a form that differs from the typed text, and the
                // window must read it back as typed.
                w.WaitFor(() => Harness.BrainValue("name") == "$ad$et '", "name on the brain");
                w.WaitFor(() => (string)w.Field("botName") == "gadget j", "name read back");
                w.OnUI(() => w.Form.Controls.Find("txtRobotname", true)[0].Text = "other");
                // After the box is edited, the name button puts back the name read from the brain.
                w.Click("pbBotName_Click");
                w.WaitFor(() => w.Text("txtRobotname") == "gadget j", "name restored");
            }
        }
    }
}
