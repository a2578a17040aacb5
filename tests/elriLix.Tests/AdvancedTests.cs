using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;
using R = elriLix.Properties.Resources;
using Dev = elriLix.VEXIQCDCLibWrapper.DeviceObject;

namespace elriLix.Tests
{
    /// <summary>Advanced view jobs on the brain's stand-in.</summary>
    public class AdvancedTests
    {
        /// <summary>
        /// Tests derive their brains from this text with Replace or by appending port lines; a
        /// Replace whose target no longer matches a line here changes nothing, so edits here can
        /// quietly change what other tests check.
        /// </summary>
        const string Brain = "check=2\nproduct=1\nhardware=2\nversion=2.1.3.0\nflags=1\nname=Robot\nradio=8,3,0\nremoteradio=8,3,0\ncontroller=4,0\n" +
            "port1=2,1,6,0,0\nport2=7,1,4,0,0\n";

        /// <summary>
        /// The brain and packages are set before the window is created, so its first detection
        /// already sees them; the view is switched only after a V2 screen shows, then the test
        /// waits for a V2Adv state.
        /// </summary>
        static MainWindow Advanced(string brain = Brain, bool withBeta = false)
        {
            Harness.Reset();
            Harness.Package(Harness.PublicFolder, "IQ_2_1_3_0");
            if (withBeta) { Harness.Package(Harness.BetaFolder, "IQ_2_1_4_1", "2_1_4"); }
            Harness.Brain(brain);
            MainWindow w = new MainWindow().Offline();
            w.WaitFor(() => w.State.StartsWith("V2"), "device screen");
            w.SwitchView();
            w.WaitFor(() => w.State.StartsWith("V2Adv"), "advanced view");
            return w;
        }

        static Dev Port(MainWindow w, int port)
        {
            // Ports are numbered from 1 while portImages is indexed from 0, so port 3 reads
            // element 2; the result is null until the view has put a device on that image.
            return w.OnUI(() => ((PictureBox[])w.Field("portImages"))[port - 1].Tag as Dev);
        }

        /// <summary>Opens the port menu on a port image as a right-click does, and clicks an item.</summary>
        static void PortMenu(MainWindow w, int port, int item)
        {
            // Must run on the UI thread because it shows a menu and calls into WinForms controls.
            w.OnUI<object>(() =>
            {
                PictureBox image = ((PictureBox[])w.Field("portImages"))[port - 1];
                ContextMenuStrip menu = image.ContextMenuStrip;
                // Makes the port image the menu's SourceControl, as a right-click on it would, so
                // code reading SourceControl sees this port.
                typeof(ContextMenuStrip).GetMethod("SetSourceControl", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(menu, new object[] { image });
                menu.Show(image, 1, 1);
                // Queues the click to run after this UI call returns, so a dialog the item opens,
                // such as the boot prompt below, is left for w.Dialog to find.
                w.Form.BeginInvoke(new MethodInvoker(menu.Items[item].PerformClick));
                return null;
            });
        }

        [Fact]
        public void SwitchesToAdvancedViewAndBack()
        {
            using (MainWindow w = Advanced())
            {
                Assert.Equal("V2AdvUpToDate", w.State);
                Assert.True(w.Visible("pnAdvanced"));
                Assert.Equal("RenteRo Version 2.1.3", w.Text("lblAdvancedScreen"));
                w.SwitchView("lblAdvancedScreen");
                w.WaitState("V2UpToDate");
                // Leaving the advanced view must also clear the window's advancedMode flag, not
                // only change the screen.
                Assert.False((bool)w.Field("advancedMode"));
            }
        }

        [Fact]
        public void PortImagesAndTooltipsFollowTheDevices()
        {
            using (MainWindow w = Advanced(Brain + "port4=2,0,0,0,0\nport5=0,1,0,0,0\nport6=0,1,0,0,0\n"))
            {
                // Waits for the first port to get its device, since the tooltips and Tags below
                // are set only after the devices are read.
                w.WaitFor(() => Port(w, 1) != null, "port images");
                ToolTip tips = (ToolTip)w.Field("toolTip1");
                Assert.Equal(VEXIQCDCLibWrapper.DeviceID.IQ_MOTOR, Port(w, 1).Type);
                Assert.Equal(R.strSmartMotor, w.OnUI(() => tips.GetToolTip(((PictureBox[])w.Field("portImages"))[0])));
                Assert.Equal(R.strDistanceSensor, w.OnUI(() => tips.GetToolTip(((PictureBox[])w.Field("portImages"))[1])));
                // A device in boot mode spans three ports.
                Assert.Same(Port(w, 4), Port(w, 5));
                // All three port images hold the same object, not three equal ones.
                Assert.Same(Port(w, 4), Port(w, 6));
                Assert.Equal(string.Format("{0} {1} {2}", R.strRobotBrain, R.strSmartRadio, R.strInstalled), w.OnUI(() => tips.GetToolTip(w.Control<PictureBox>("pbAdvBrain"))));
                Assert.Equal(string.Format("{0} {1} {2}", R.strController, R.strSmartRadio, R.strInstalled), w.OnUI(() => tips.GetToolTip(w.Control<PictureBox>("pbController"))));
                // The target includes "\nremote" so that only the brain's radio line changes; a
                // bare "radio=8" would also match inside remoteradio=8. The test expects radio=13
                // to switch the brain tooltip to the 2.4 GHz text.
                Harness.Brain(Brain.Replace("radio=8,3,0\nremote", "radio=13,3,0\nremote"));
                w.WaitFor(() => w.OnUI(() => tips.GetToolTip(w.Control<PictureBox>("pbAdvBrain"))).Contains(R.str24GHzRadio), "2.4 GHz brain radio");
            }
        }

        [Fact]
        public void RefreshSensorsShowsEditedPorts()
        {
            using (MainWindow w = Advanced())
            {
                Assert.Equal(R.strRefreshSensors, w.Text("cmdInfoButton"));
                // The brain gains port 3 only after the view is up, so the gyro appears only if
                // the refresh button reads the devices again.
                Harness.Brain(Brain + "port3=6,1,2,0,0\n");
                w.Click("cmdInfoButton_Click");
                w.WaitFor(() => w.Log().Contains("ResetDevices"), "ResetDevices");
                w.WaitFor(() => Port(w, 3) != null && Port(w, 3).Type == VEXIQCDCLibWrapper.DeviceID.IQ_GYRO, "gyro on port 3");
            }
        }

        [Fact]
        public void PortMenuUpdatesAndBootloadsThatPort()
        {
            // Only port 1 is edited, and the test expects that edit alone to make the view report
            // an update.
            using (MainWindow w = Advanced(Brain.Replace("port1=2,1,6,0,0", "port1=2,1,5,0,1")))
            {
                w.WaitState("V2AdvNeedsUpdate");
                PortMenu(w, 1, 0);
                w.WaitFor(() => Harness.BrainValue("port1") == "2,1,6,0,0", "motor updated");
                w.WaitState("V2AdvUpToDate");

                // Item 1 asks first; the prompt names the device of the port it came from.
                PortMenu(w, 2, 1);
                Form ask = w.Dialog("MessageBoxForm");
                Assert.Equal(string.Format(R.strAreYouSureBootPrompt, R.strDistanceSensor), w.MessageText(ask));
                w.Answer(ask, "Yes");
                w.WaitFor(() => Harness.BrainValue("port2") == "7,0,0,0,0", "sonar in boot mode");
            }
        }

        [Fact]
        public void BrainMenuShowsTheSystemReport()
        {
            using (MainWindow w = Advanced())
            {
                w.BrainMenu(R.strSysReport);
                string report = w.InfoText();
                Assert.Contains("System Version: 2.1.3", report);
                Assert.Contains("UI: Graphical", report);
                Assert.Contains("Sensor Type: IQ_MOTOR Mode: RAM NeedUpdate: False V: 6.b0", report);
                Assert.Contains("Brain Radio: Type: Radio_Smart Minor: 3", report);
                Assert.Contains("Controller: Minor: 4 Beta: 0", report);
            }
        }

        [Fact]
        public void BrainMenuSavesTheLogFile()
        {
            using (MainWindow w = Advanced())
            {
                // A fresh GUID name means File.Exists cannot be satisfied by a file from an
                // earlier run.
                string saved = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".log");
                w.BrainMenu(R.strSaveLogFile);
                w.ChooseFile(saved);
                w.WaitFor(() => File.Exists(saved), "saved log");
                Assert.Contains(":::APP LOG::: RenteRo Util Start", File.ReadAllText(saved));
            }
        }

        [Fact]
        public void ChooseFileInstallsALocalPackage()
        {
            using (MainWindow w = Advanced())
            {
                string file = Harness.Package(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString()), "IQ_2_1_5_0", "2_1_5");
                w.BrainMenu(R.strChooseFile);
                w.WaitState("V2AdvShowFileChose");
                Assert.True(w.Visible("pnChooseOSFile"));
                // The first pass checks that Cancel leaves the chooser panel and returns to the
                // up-to-date state.
                w.Click("cmdAdvCancel_Click");
                w.WaitState("V2AdvUpToDate");

                w.BrainMenu(R.strChooseFile);
                w.WaitState("V2AdvShowFileChose");
                w.Click("cmdBrowse_Click");
                w.ChooseFile(file);
                w.WaitFor(() => w.Text("txtRenteRoPath") == file, "chosen file");
                // The chosen path is also stored in the FWPath setting.
                Assert.Equal(file, Properties.Settings.Default.FWPath);
                w.Click("cmdInstallRenteRo_Click");
                // A local package still goes through the interface choice before it installs.
                w.WaitState("V2SelectUI");
                w.Click("cmdTextUI_Click");
                w.WaitFor(() => Harness.BrainValue("version") == "2.1.5.0", "installed package");
            }
        }

        [Fact]
        public void BetaButtonSwitchesTheNewestFirmware()
        {
            using (MainWindow w = Advanced(Brain, true))
            {
                // With a beta folder present, the release package is still chosen first.
                w.WaitFor(() => ((string)w.Field("currentFWFile")).EndsWith("IQ_2_1_3_0.rentero"), "release chosen");
                Assert.Equal(R.strBeta, w.Text("cmdAdvanced"));
                w.Click("cmdAdvanced_Click");
                w.WaitFor(() => w.Text("cmdAdvanced") == R.strRelease, "Release text");
                Assert.EndsWith("IQ_2_1_4_1.rentero", (string)w.Field("currentFWFile"));
                w.WaitState("V2AdvNeedsUpdate");
                w.Click("cmdAdvanced_Click");
                w.WaitFor(() => w.Text("cmdAdvanced") == R.strBeta, "Beta text");
                Assert.EndsWith("IQ_2_1_3_0.rentero", (string)w.Field("currentFWFile"));
            }
        }

        [Fact]
        public void ClosingDuringAnUpdateAsksFirst()
        {
            using (MainWindow w = Advanced(Brain.Replace("version=2.1.3.0", "version=2.1.0.0")))
            {
                w.WaitState("V2AdvNeedsUpdate");
                w.Click("cmdAdvMainButton_Click");
                w.WaitState("V2SelectUI");
                w.Click("cmdTextUI_Click");
                // The cancel token exists only while the download task runs, so this makes sure
                // the close happens mid-update.
                w.WaitFor(() => w.Field("downloadTaskCancelToken") != null, "update running");
                // Close is queued on the UI thread so the confirmation it raises can be answered
                // from the test thread.
                w.Form.BeginInvoke(new MethodInvoker(w.Form.Close));
                Form ask = w.Dialog("MessageBoxForm");
                Assert.Equal(R.strClosingAreYouSure, w.MessageText(ask));
                w.Answer(ask, "No");
                // Answering No must let the update run to its end and keep the window open.
                w.WaitFor(() => Harness.BrainValue("version") == "2.1.3.0", "update finished");
                Assert.True(w.OnUI(() => w.Form.Visible));
            }
        }
    }
}
