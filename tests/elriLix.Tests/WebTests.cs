/*
 * Drives the window's web jobs against a local Cdn server, which most tests reach by pointing the
 * proxy setting at it with UseAsProxy. Each test resets Harness and writes a brain file before it
 * opens a MainWindow, since the window starts its update check as soon as it is built. The tests
 * wait for named states, call handlers by name and answer dialogs. They then check the files that
 * land in the public, beta, data and installs folders and the saved proxy settings.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;
using R = elriLix.Properties.Resources;

namespace elriLix.Tests
{
    /// <summary>Web jobs against the download server stand-in, reached through the proxy setting.</summary>
    public class WebTests
    {
        [Fact]
        public void StartSyncsCatalogsAndDownloadsHelp()
        {
            Harness.Reset();
            Harness.Brain("check=0\n");
            // Plants the 1_0_0 package locally, then expects both of its files to be gone once the
            // sync reaches ConnectDevice, while the help page has been fetched into the data
            // folder.
            Harness.Package(Harness.PublicFolder, "IQ_1_0_0_0", "1_0_0");
            using (Cdn cdn = new Cdn().UseAsProxy())
            using (MainWindow w = new MainWindow())
            {
                Assert.Equal(R.strCheckingForUpdates, w.Text("lblInfo1"));
                w.WaitState("ConnectDevice");
                Assert.False(File.Exists(Path.Combine(Harness.PublicFolder, "IQ_1_0_0_0.rentero")));
                Assert.False(File.Exists(Path.Combine(Harness.PublicFolder, "IQ_1_0_0_0.txt")));
                Assert.True(File.Exists(Path.Combine(Harness.DataFolder, "Help", "0_1_RenteRoUtilityHelp.html")));
                // Once the server has been reached, the proxy button reads strOffline rather than
                // offering proxy settings.
                Assert.Equal(R.strOffline, w.Text("cmdProxy"));
            }
        }

        [Fact]
        public void NewerSetupOffersTheUtilityUpdate()
        {
            Harness.Reset();
            Harness.Brain("check=0\n");
            string root = Cdn.SampleCopy();
            string setup = "RenteRoUtilitySetup_209901010000_2.sh";
            // Overwrites the utility catalog in a private copy of the sample tree so that it names
            // only this setup, which the window must treat as newer and offer with
            // strUpdateAvailUtil.
            File.WriteAllText(Path.Combine(root, "rentero", "public", "VEXUtility", "catalog.txt"), setup + "\r\n");
            File.WriteAllText(Path.Combine(root, "rentero", "public", "VEXUtility", setup), "#!/bin/sh\n");
            using (Cdn cdn = new Cdn(root).UseAsProxy())
            using (MainWindow w = new MainWindow())
            {
                w.WaitState("UtilNeedsUpdate");
                Assert.Equal(R.strUpdateAvailUtil, w.Text("lblInfo1"));
                // Continue passes over the offer and goes on to ConnectDevice without downloading.
                w.Click("cmdContinue_Click");
                w.WaitState("ConnectDevice");
            }
        }

        [Fact]
        public void UtilityUpdateDownloadStartsTheSetupAndExitsOrIsCancelled()
        {
            Harness.Reset();
            Harness.Brain("check=0\n");
            string root = Cdn.SampleCopy();
            string setup = "RenteRoUtilitySetup_209901010000_2.exe";
            string served = Path.Combine(root, "rentero", "public", "VEXUtility", setup);
            File.WriteAllText(Path.Combine(root, "rentero", "public", "VEXUtility", "catalog.txt"), setup + "\r\n");
            // Grows the served setup to 400L << 20 = 419,430,400 bytes, so the download is still
            // running when the second click cancels it.
            using (FileStream big = File.Create(served)) { big.SetLength(400L << 20); }
            string saved = Path.Combine(Harness.DataFolder, "Installs", setup);
            using (Cdn cdn = new Cdn(root).UseAsProxy())
            using (MainWindow w = new MainWindow())
            {
                w.WaitState("UtilNeedsUpdate");
                w.Click("cmdMainButton_Click");
                w.WaitState("UtilUpdateDownloading");
                Assert.Equal(R.strDownloadingNewUtil, w.Text("lblInfo1"));
                // Waits until some bytes have been saved, so the cancel below interrupts a
                // transfer that is under way rather than one that has not started.
                w.WaitFor(() => File.Exists(saved) && new FileInfo(saved).Length > 0, "download started");
                w.Click("cmdMainButton_Click");
                w.WaitState("ConnectDevice");
                // Cancelling clears downloadTaskCancelToken, leaves a partial file shorter than
                // the served one and keeps the window open.
                w.WaitFor(() => w.Field("downloadTaskCancelToken") == null, "download stopped");
                Assert.True(new FileInfo(saved).Length < new FileInfo(served).Length);
                Assert.True(w.OnUI(() => w.Form.Visible));
            }
            // Serves the sample's complete setup under the new name, so this second run downloads
            // all of it, starts it and closes the window.
            File.Copy(Path.Combine(root, "rentero", "public", "VEXUtility", "RenteRoUtilitySetup_202001010000_1.exe"), served, true);
            using (Cdn cdn = new Cdn(root).UseAsProxy())
            using (MainWindow w = new MainWindow())
            {
                w.WaitState("UtilNeedsUpdate");
                w.Click("cmdMainButton_Click");
                w.WaitFor(() => w.Form.IsDisposed, "program exited");
                Assert.Equal(File.ReadAllBytes(served), File.ReadAllBytes(saved));
                // A .log file beside the saved setup is the sign that the downloaded setup was
                // started.
                w.WaitFor(() => File.Exists(Path.ChangeExtension(saved, ".log")), "setup ran");
            }
        }

        [Fact]
        public void HelpAndWebLinks()
        {
            Harness.Reset();
            Harness.Brain("check=0\n");
            using (MainWindow w = new MainWindow().Offline())
            {
                w.WaitState("ConnectDevice");
                // Another document in the help folder is not the utility's help.
                File.WriteAllText(Path.Combine(Harness.DataFolder, "Help", "1_1_Other.html"), "other");
                // Calls the handler directly, with the form as sender and null event arguments;
                // the expected message shows that the other page does not count as help.
                w.Call("llHelp_LinkClicked", w.Form, null);
                Form box = w.Dialog("MessageBoxForm");
                Assert.Equal(R.strHelpFileNotAvail, w.MessageText(box));
                w.Answer(box, "OK");
                // Each site link's URL is read from the last Link entry of its LinkLabel.
                Assert.Equal("http://www.homepage.example/", w.OnUI(() => w.Control<LinkLabel>("lblMainSite").Links.Cast<LinkLabel.Link>().Last().LinkData));
                Assert.Equal("http://www.community-iq.example/", w.OnUI(() => w.Control<LinkLabel>("lblIQForumlink").Links.Cast<LinkLabel.Link>().Last().LinkData));
            }
        }

        [Fact]
        public void NoServerThenRetryFindsIt()
        {
            Harness.Reset();
            Harness.Brain("check=0\n");
            // Picks a port where nothing listens and sets it as the manual proxy, so the first
            // check fails into NoWeb.
            int port = Cdn.FreePort();
            Properties.Settings.Default.AutoProxy = false;
            Properties.Settings.Default.ProxyURI = "http://127.0.0.1:" + port;
            Properties.Settings.Default.Save();
            using (MainWindow w = new MainWindow())
            {
                w.WaitState("NoWeb");
                Assert.Equal(R.strInternetReq1, w.Text("lblInfo1"));
                // Starting the server on that port with no click is enough to reach ConnectDevice,
                // so the window must retry on its own while in NoWeb.
                using (Cdn cdn = new Cdn(null, port))
                {
                    w.WaitState("ConnectDevice");
                }
            }
        }

        [Fact]
        public void ProxySettingsDialogSavesWhatTheNextRetryUses()
        {
            Harness.Reset();
            Harness.Brain("check=0\n");
            Properties.Settings.Default.AutoProxy = false;
            Properties.Settings.Default.ProxyURI = "http://127.0.0.1:" + Cdn.FreePort();
            Properties.Settings.Default.Save();
            // This server is not used as the proxy, so the start fails into NoWeb until the dialog
            // saves cdn.Proxy.
            using (Cdn cdn = new Cdn())
            using (MainWindow w = new MainWindow())
            {
                w.WaitState("NoWeb");
                w.Click("cmdProxy_Click");
                Form dialog = w.Dialog("frmProxySettings");
                TextBox uri = w.OnUI(() => MainWindow.Controls(dialog).OfType<TextBox>().Single());
                CheckBox auto = w.OnUI(() => MainWindow.Controls(dialog).OfType<CheckBox>().Single());
                Assert.Equal(Properties.Settings.Default.ProxyURI, w.OnUI(() => uri.Text));
                Assert.True(w.OnUI(() => uri.Enabled));
                // Ticking the automatic proxy box disables the address box.
                w.OnUI(() => auto.Checked = true);
                Assert.False(w.OnUI(() => uri.Enabled));
                // The address is set to something unreachable before Cancel, so the check below
                // shows that Cancel saves nothing.
                w.OnUI(() => { auto.Checked = false; uri.Text = "http://127.0.0.1:1"; return 0; });
                w.Answer(dialog, R.strfrmProxyCancelButton);
                w.WaitFor(() => !w.OnUI(() => dialog.Visible), "dialog closed");
                Assert.NotEqual("http://127.0.0.1:1", Properties.Settings.Default.ProxyURI);

                w.Click("cmdProxy_Click");
                dialog = w.Dialog("frmProxySettings");
                w.OnUI(() => MainWindow.Controls(dialog).OfType<TextBox>().Single().Text = cdn.Proxy);
                // Saving runs the check again at once with the new address, which is why the
                // window then reaches ConnectDevice.
                w.Answer(dialog, R.strfrmProxySaveButton);
                w.WaitState("ConnectDevice");
                // Read back from the saved file, as the next start reads it.
                Properties.Settings.Default.Reload();
                Assert.Equal(cdn.Proxy, Properties.Settings.Default.ProxyURI);
                Assert.False(Properties.Settings.Default.AutoProxy);
            }
        }

        [Fact]
        public void OfflineDialogDownloadsMissingReleasesAndBetas()
        {
            Harness.Reset();
            Harness.Brain("check=0\n");
            using (Cdn cdn = new Cdn().UseAsProxy())
            using (MainWindow w = new MainWindow())
            {
                w.WaitState("ConnectDevice");
                w.Click("cmdProxy_Click");
                // When the server is reachable the proxy button opens the offline download dialog
                // rather than proxy settings.
                Form dialog = w.Dialog("frmOfflineDownload");
                // The dialog's button changes to strClose when the downloads are done, so the test
                // waits for that text.
                w.WaitFor(() => w.OnUI(() => MainWindow.Controls(dialog).OfType<Button>().Any(b => b.Text == R.strClose)), "downloads done");
                Assert.True(File.Exists(Path.Combine(Harness.PublicFolder, "IQ_2_1_3_0.rentero")));
                Assert.True(File.Exists(Path.Combine(Harness.PublicFolder, "IQ_2_1_3_0.txt")));
                Assert.True(File.Exists(Path.Combine(Harness.BetaFolder, "IQ_2_1_4_1.rentero")));
                w.Answer(dialog, R.strClose);
                w.WaitFor(() => !w.OnUI(() => dialog.Visible), "dialog closed");

                // A download that fails part way leaves a dialog that can still be closed.
                Directory.Delete(Harness.PublicFolder, true);
                w.Click("cmdProxy_Click");
                dialog = w.Dialog("frmOfflineDownload");
                // The failure shows up as strDownloadError on a label of the dialog.
                w.WaitFor(() => w.OnUI(() => MainWindow.Controls(dialog).OfType<Label>().Any(l => l.Text == R.strDownloadError)), "download error");
                w.OnUI(() => { dialog.Close(); return 0; });
                w.WaitFor(() => !w.OnUI(() => dialog.Visible), "failed dialog closed");
            }
        }

        [Fact]
        public void ConnectedBrainGetsTheNewestRelease()
        {
            Harness.Reset();
            Harness.Brain(Harness.V2Brain.Replace("version=2.1.3.0", "version=2.1.0.0"));
            using (Cdn cdn = new Cdn().UseAsProxy())
            using (MainWindow w = new MainWindow())
            {
                w.WaitState("V2NeedsUpdate");
                // currentFWFile points at the release under the IQ folder, and its notes file has
                // been downloaded next to it.
                Assert.EndsWith(Path.Combine("IQ", "IQ_2_1_3_0.rentero"), (string)w.Field("currentFWFile"));
                Assert.Equal(string.Format(R.strDeviceUpdateAvail1, "2.1.3"), w.Text("lblInfo1"));
                Assert.True(File.Exists(Path.Combine(Harness.PublicFolder, "IQ_2_1_3_0.txt")));
            }
        }

        [Fact]
        public void PublicBetaListShowsNotesGetsAndInstalls()
        {
            Harness.Reset();
            Harness.Brain(Harness.V1Brain);
            using (Cdn cdn = new Cdn().UseAsProxy())
            using (MainWindow w = new MainWindow())
            {
                w.WaitState("V1UpToDate");
                // Switching view moves the V1 brain into the advanced states, where the brain menu
                // can open the file chooser.
                w.SwitchView();
                w.WaitState("V1AdvUpToDate");
                w.BrainMenu(R.strChooseFile);
                w.WaitState("V1AdvShowFileChose");
                // BetaRow gives the version text, the notes link and the get link of a row in the
                // public beta table.
                var row = w.BetaRow("tblPublicBetas");
                Assert.Equal("2.1.4.b1", row.Item1);
                LinkLabel get = row.Item3;
                Assert.Equal(R.strGet, w.OnUI(() => get.Text));
                // The notes link shows that beta's notes in the info area.
                w.ClickLink(row.Item2);
                Assert.StartsWith("Release notes for IQ_2_1_4_1", w.InfoText());

                // The same link first downloads the beta and its notes into the beta folder, then
                // reads strInstall. A second click installs the beta, and the test confirms it by
                // reading the brain's version.
                w.ClickLink(get);
                w.WaitFor(() => w.OnUI(() => get.Text) == R.strInstall, "Install link");
                Assert.True(File.Exists(Path.Combine(Harness.BetaFolder, "IQ_2_1_4_1.rentero")));
                Assert.True(File.Exists(Path.Combine(Harness.BetaFolder, "IQ_2_1_4_1.txt")));
                w.ClickLink(get);
                w.WaitFor(() => Harness.BrainValue("version") == "2.1.4.1", "beta installed");
            }
        }
    }
}
