/*
 * Part of the main form that drives firmware updates, release-catalog syncing, beta listings,
 * help-file downloads and the utility's own self-update. Each long job follows the same pattern:
 * set the shared state field and call UpdateUI, disable controls, then run the work with Task.Run
 * while the UI thread polls the task with Application.DoEvents and short sleeps.
 * downloadTaskCancelToken exists only while a job runs and is cleared afterwards. During device
 * updates the updating flag is set, deviceTimer is stopped and statusTimer ticks once a second. On
 * the normal exit path the update methods restart deviceTimer, clear dldPort and updateOverride
 * and re-enable the controls.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using static elriLix.VEXIQCDCLibWrapper;
using elriLix.Properties;

namespace elriLix
{
    public partial class frmMiniMainForm : Form
    {
        private void updateDeviceOnPort(int port, DeviceID devID)
        {

            // An empty port has nothing to update, so the method leaves before touching timers,
            // controls or the updating flag.
            if (devID == DeviceID.IQ_EMPTY)
            {
                return;
            }
            // The firmware file is checked only when the system folder is missing; if
            // currentSysFolder exists the update goes ahead without that check. A failed check
            // returns before any state changes.
            if(!Directory.Exists(currentSysFolder))
            {
                if(!ValidateFWFile(this.devInfo.HarwareVersion == 2, this.currentFWFile))
                    return;
            }
            // The updating flag stays set until the whole download finishes below. The UI state is
            // picked by advanced mode and hardware version, where 2 means V2 and any other value
            // means V1.
            updating = true;
            if (this.advancedMode)
            {
                state = (devInfo.HarwareVersion == 2 ? UIState.V2AdvUpdating : UIState.V1AdvUpdating);
            }
            else
            {
                state = (devInfo.HarwareVersion == 2 ? UIState.V2Updating : UIState.V1Updating);
            }
            UpdateUI();
            // Device polling pauses for the whole update and statusTimer runs instead. The timer
            // is created once and reused on later updates.
            this.deviceTimer.Stop();
            if (this.statusTimer == null)
            {
                this.statusTimer = new System.Windows.Forms.Timer();
                this.statusTimer.Interval = 1000;
                this.statusTimer.Tick += new System.EventHandler(this.StatusTimer_Tick);
            }
            statusTimer.Start();

            SetControls(false);
            // Starts as ConnectFailed, so if the task never assigns it the update counts as
            // unsuccessful.
            VEXErrorValues dldRetVal = VEXErrorValues.ConnectFailed;
            downloadTaskCancelToken = new CancellationTokenSource();
            // Runs on a worker thread. dldRetVal is captured by the closure and read on the UI
            // thread only after the task has completed.
            Task tsk = Task.Run(delegate
            {
                LogInfo(string.Format("Starting download of Device Type: {0} on port: {1}", devID, port));
                dldRetVal = VEXIQCDCLibWrapper.UpdateDevice(this.currentSysFolder, devID, port);
            }, downloadTaskCancelToken.Token);

            // The UI thread waits here, pumping messages every 100 ms to keep the form responsive,
            // and does not return to the caller until the device update ends.
            while (!tsk.IsCompleted)
            {
                Application.DoEvents();
                Thread.Sleep(100);
            }
          
            downloadTaskCancelToken = null;

            // Only a completed download sends the UI back to ConnectDevice. After any other result
            // the state stays on its updating value until UpadateStatus or a later poll changes
            // it.
            if (dldRetVal == VEXErrorValues.DownloadComplete)
            {
                this.state = UIState.ConnectDevice;
            }
            // This cleanup runs whatever the result was: controls back on, timers swapped back,
            // port and override flags cleared.
            SetControls(true);
            this.updating = false;
            this.statusTimer.Stop();
            this.deviceTimer.Start();
            UpadateStatus();
            this.dldPort = 0;
            updateOverride = false;
        }
        private void forceDeviceToBootload(int port)
        {
            VEXIQCDCLibWrapper.PutDeviceInBootload(port);
        }
        private void ShowPrivateBetas_Click(object sender, EventArgs e)
        {
            frmLogin dlg = new frmLogin();
            dlg.StartPosition = FormStartPosition.CenterParent;
            // The catalog sync and grid fill happen only when the login dialog is not cancelled.
            // The product code comes from the connected device's product ID and hardware version.
            if (dlg.ShowDialog(this) != DialogResult.Cancel)
            {
                if (syncPrivateBetaCatalogs(VEXProducts.GetProdCode(this.devInfo.ProductID, this.devInfo.HarwareVersion)))
                {
                    this.fillPrivateBetaGrid(VEXProducts.GetProdCode(this.devInfo.ProductID, this.devInfo.HarwareVersion));
                    // Outside advanced mode the grid is filled but the state is not changed, so
                    // the beta view is not switched to.
                    if (this.advancedMode)
                    {
                        this.state = (this.devInfo.HarwareVersion == 2 ? UIState.V2AdvShowBetaReleases : UIState.V1AdvShowBetaReleases);
                        this.UpdateUI();
                    }
                }
                else
                {
                    // A failed private catalog sync is reported as a login failure.
                    MessageBox.Show(this,  Resources.strLoginFailed);
                }
            }



        }

        private void ShowBetaFiles_Click(object sender, EventArgs e)
        {
            // Has an effect only in advanced mode. Otherwise the click changes nothing.
            if (this.advancedMode)
            {
                state = (devInfo.HarwareVersion == 2 ? UIState.V2AdvShowFileChose : UIState.V1AdvShowFileChose);
                UpdateUI();
            }
        }

        private void MiReleaseSwitch_Click(object sender, EventArgs e)
        {

        }


        private void SetStateFromDevice()
        {
            // A device in DFU mode always counts as needing an update, without any version check.
            // Outside DFU, checkDeviceUpToDate chooses between NeedsUpdate and UpToDate. Each
            // result is then split by advanced mode and by hardware version 2 versus any other
            // value.
            if (devInfo.IsInDFUMode == true)
            {
                if (advancedMode == true)
                {
                    state = (devInfo.HarwareVersion == 2 ? UIState.V2AdvNeedsUpdate : UIState.V1AdvNeedsUpdate);
                }
                else
                {
                    state = (devInfo.HarwareVersion == 2 ? UIState.V2NeedsUpdate : UIState.V1NeedsUpdate);
                }
            }
            else
            {
                if (!checkDeviceUpToDate(devInfo))
                {
                    if(advancedMode == true)
                    {
                        state = (devInfo.HarwareVersion == 2 ? UIState.V2AdvNeedsUpdate : UIState.V1AdvNeedsUpdate);
                    }
                    else
                    {
                        state = (devInfo.HarwareVersion == 2 ? UIState.V2NeedsUpdate : UIState.V1NeedsUpdate);
                    }
                }
                else
                {
                    if (advancedMode == true)
                    {
                        state = (devInfo.HarwareVersion == 2 ? UIState.V2AdvUpToDate : UIState.V1AdvUpToDate);
                    }
                    else
                    {
                        state = (devInfo.HarwareVersion == 2 ? UIState.V2UpToDate : UIState.V1UpToDate);
                    }
                }
            }
            UpdateUI();
        }
        private string GetLogFilename()
        {
            // The name is the two-digit month, the two-digit day and then the year, so on the
            // fifth day of month 3 it starts with 0305 and ends with _Log.txt. Calls on the same
            // day get the same file.
            string logFileName = Path.Combine(vexDataRenteRoLogFolder, String.Format("{0:00}{1:00}{2}_Log.txt", DateTime.Now.Month, DateTime.Now.Day, DateTime.Now.Year));
            var dir = Directory.GetFiles(vexDataRenteRoLogFolder);
            // Once the log folder holds 10 or more files, one entry, the oldest by creation time,
            // is deleted per call. The folder keeps growing only if the deletion fails.
            if(dir.Length >= 10)
            {
                try
                {
                    // GetFileSystemInfos lists subfolders as well as files. First cannot run on an
                    // empty list here, because GetFiles has already found at least 10 files.
                    var oldest = (new DirectoryInfo(vexDataRenteRoLogFolder).GetFileSystemInfos().OrderBy(fi => fi.CreationTime).First());
                    if (oldest != null)
                    {
                        File.Delete(oldest.FullName);
                    }
                }
                catch(Exception ex)
                {
                    //Fail gracefully
                }
            }

            return (logFileName);
        }

        /// <summary>
        /// Downloads latest RenteRo Utility installer and updates if valid
        /// </summary>
        /// <returns>true on completion</returns>
        private bool downloadUpdateFile()
        {
            bool retVal = true;
            // Returns false only when there is no catalog or no setup file name. Every other path
            // returns true, whether or not the download worked.
            if (myCatalog == null || string.IsNullOrEmpty(myCatalog.LatestSetupFileName))
            {
                return (false);
            }




            // Empties the setup folder before downloading so that only the new installer remains.
            // A file that cannot be deleted is logged and skipped.
            string[] allfiles = System.IO.Directory.GetFiles(vexUtilSetupFolder);
            foreach (var oldfile in allfiles)
            {
                try
                {
                    System.IO.File.Delete(oldfile);
                }
                catch (Exception exc)
                {
                    VEXIQCDCLibWrapper.LogError(String.Format("Could not delete setup file: {0} Error: {1}", oldfile, exc));

                }
            }

            // When called off the UI thread, the UI changes are queued with BeginInvoke and may
            // take effect after the download below has begun.
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new MethodInvoker(() =>
                {
                    state = UIState.UtilUpdateDownloading;
                    UpdateUI();

                    downloadProg = progBar.Value = 0;

                    cmdProxy.Enabled = false;
                }));
            }
            else
            {
                state = UIState.UtilUpdateDownloading;
                UpdateUI();

                this.downloadProg = progBar.Value = 0;
                this.cmdProxy.Enabled = false;
            }

            this.showProgress = true;
            LogInfo(string.Format("Getting setup File: {0} from web.", myCatalog.LatestSetupURI.AbsoluteUri));
            this.downloadTaskCancelToken = new CancellationTokenSource();
            bool downloadGood = false;
            this.setupFile = Path.Combine(vexUtilSetupFolder, myCatalog.LatestSetupFileName);
            Task tsk = Task.Run(delegate
            {
                // The download runs on a worker thread while the UI thread polls
                // VEXDownloader.PercentDone every 100 ms to move the progress bar.
                downloadGood = VEXDownloader.quickDownload(myCatalog.LatestSetupURI.AbsoluteUri, this.setupFile, "", "");
            }, this.downloadTaskCancelToken.Token);

            while (!tsk.IsCompleted)
            {
                Application.DoEvents();

                this.updateProg(VEXDownloader.PercentDone,false);

                Thread.Sleep(100);
            }
            if (this.downloadTaskCancelToken.IsCancellationRequested)
            {
                this.downloadTaskCancelToken = null;
            }
            this.downloadTaskCancelToken = null;
            tsk = null;
            // The new installer is started and the application exits only if the download reported
            // success and the file is on disk. Otherwise the method returns and the app keeps
            // running.
            if(downloadGood && File.Exists(this.setupFile))
            {
                System.Diagnostics.Process.Start(this.setupFile);
                Application.Exit();
            }
            return (retVal);
        }

        /// <summary>
        /// Downloads current documentation file for RenteRo or RenteRo Utility
        /// </summary>
        private void DownloadDocumentation()
        {
            // Compares the online help list with the help folder by file name. New names and names
            // whose version differs are queued for download, and local files no longer listed
            // online are deleted.
            HelpFileEntry[] onlineList = VEXHelpFiles.GetOnlineHelpFileList();
            HelpFileEntry[] localList =  VEXHelpFiles.ParseFolder(this.vexUtilHelpFolder);
            List<HelpFileEntry> dwnldList = new List<HelpFileEntry>();
            foreach(var onlineEntry in onlineList)
            {
                // A file is queued if some local entry has the same name but a different version,
                // or if no local entry has that name at all. A file already held at the listed
                // version is left alone.
                if(localList.Any(x => (x.FileName == onlineEntry.FileName && x.Version != onlineEntry.Version)) || !localList.Any(x => x.FileName == onlineEntry.FileName))
                {
                    dwnldList.Add(onlineEntry);
                }
            }
            foreach(var localEntry in localList)
            {
                if (!onlineList.Any(x => x.FileName == localEntry.FileName))
                {
                    string helpFile = Path.Combine(vexUtilHelpFolder, localEntry.FileName);
                    try
                    {
                        System.IO.File.Delete(helpFile);
                    }
                    catch (Exception exc)
                    {
                        VEXIQCDCLibWrapper.LogError(String.Format("Could not delete help file: {0} ERROR: {1}", helpFile, exc));

                    }
                }
            }
            // The stale-file cleanup above runs even when nothing needs downloading. The UI state
            // changes only when there is work to do.
            if (dwnldList.Count == 0)
            {
                return; // Since we got here we have no files to download.
            }
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new MethodInvoker(() =>
                {
                    state = UIState.DocumentsDownloading;
                    UpdateUI();

                    downloadProg = progBar.Value = 0;

                    cmdProxy.Enabled = false;
                }));
            }
            else
            {
                state = UIState.DocumentsDownloading;
                UpdateUI();

                this.downloadProg = progBar.Value = 0;
                this.cmdProxy.Enabled = false;
            }

            // Pumps messages once so the DocumentsDownloading state and the reset progress bar
            // show before the first download starts.
            Application.DoEvents();

            this.showProgress = true;

            SetControls(false);
            try
            {
                int doneCount = 0;
                // Files are downloaded one after another, each on its own task with a fresh
                // cancellation source. A failed download (downloadGood false) is not retried and
                // does not stop the loop.
                foreach (var entry in dwnldList)
                {
                    LogInfo(string.Format("Getting help File: {0} from web.", entry.FileURI.AbsoluteUri));
                    bool downloadGood = false;
                    string filePath = Path.Combine(vexUtilHelpFolder, entry.FileName);
                    Task tsk;
                    this.downloadTaskCancelToken = new CancellationTokenSource();
                    tsk = Task.Run(delegate
                    {
                        downloadGood = VEXDownloader.quickDownload(entry.FileURI.AbsoluteUri, filePath, "", "");
                    }, this.downloadTaskCancelToken.Token);

                    while (!tsk.IsCompleted)
                    {
                        Application.DoEvents();

                        // doneCount grows by 100 per finished file, so the overall percent is
                        // (doneCount + current percent) / file count. For example, with 3 files
                        // and the second one half done this gives (100 + 50) / 3 = 50.
                        this.updateProg((doneCount + VEXDownloader.PercentDone) / dwnldList.Count, false);

                        Thread.Sleep(100);
                    }
                    this.downloadTaskCancelToken = null;
                    tsk = null;
                    doneCount += 100;
                }
            }
            catch (Exception exc)
            {
                VEXIQCDCLibWrapper.LogError(String.Format("Error downloading documentation files. ERROR: {0}", exc));

            }
            this.downloadTaskCancelToken = null;
            SetControls(true);
        }
        private string GetVEXUtilHelpFilePath()
        {
            // Returns the full path of the local help file whose ID is RenteRoUtil_Help, or an
            // empty string when the folder has no entries or none with that ID.
            HelpFileEntry[] localList = VEXHelpFiles.ParseFolder(this.vexUtilHelpFolder);
            if (localList == null || localList.Length == 0)
            {
                return (string.Empty);
            }
            var currEntry = localList.Where(x => x.ID == HelpFileIDs.RenteRoUtil_Help).FirstOrDefault();
            return(currEntry == null ? string.Empty : Path.Combine(vexUtilHelpFolder, currEntry.FileName));
        }

        private void MyCatalog_OnCatalogUpdate(object sender, bool hasConnection)
        {
            VEXIQCDCLibWrapper.LogInfo(string.Format("Got Catalog Return. Connection: {0}", hasConnection));
            // Acts only while the form is in WebSearch or NoWeb, that is, while it is waiting on
            // the catalog. Any other state skips straight to rebuilding the context menu.
            if (( state == UIState.WebSearch || state == UIState.NoWeb) && hasConnection)
            {
                // For each known product, the public release and public beta folders are synced
                // from the catalog, but only for products the catalog actually lists.
                foreach (ProductCode product in VEXProducts.VEXProductList)
                {
                    LogInfo(string.Format("Checking Public Catalog for product: {0}", product));
                    if (myCatalog.PublicReleases.ContainsKey(product))
                    {
                        syncCatalogs(VEXDirectorys.GetPublicFolderForProduct(vexDataRenteRoCatalogPublicFolder, product), myCatalog.PublicReleases[product]);
                    }
                    LogInfo(string.Format("Checking Public Beta Catalog for product: {0}", product));
                    if (myCatalog.PublicBetas.ContainsKey(product))
                    {
                        syncCatalogs(VEXDirectorys.GetPublicFolderForProduct(vexDataRenteRoCatalogPublicBetaFolder, product), myCatalog.PublicBetas[product]);
                    }
                }
                DownloadDocumentation();
                VEXIQCDCLibWrapper.LogInfo(string.Format("Checking New RenteRo updater."));
                // A self-update is offered only if the catalog has a setup timestamp later than
                // the running assembly file's creation time. A missing timestamp
                // (DateTime.MinValue) goes straight to ConnectDevice.
                if (myCatalog.LatestSetupTimestamp != DateTime.MinValue)
                {
                    if (File.GetCreationTime(Assembly.GetExecutingAssembly().Location) < myCatalog.LatestSetupTimestamp)
                    {
                        state = UIState.UtilNeedsUpdate;

                    }
                    else
                    {
                        state = UIState.ConnectDevice;
                    }
                }
                else
                {
                    state = UIState.ConnectDevice;
                }
                VEXIQCDCLibWrapper.LogInfo(string.Format("Changing State to: {0}", state));
                UpdateUI();
            }
            else if (state == UIState.WebSearch || state == UIState.NoWeb)
            {
                state = UIState.NoWeb;
                UpdateUI();
                if (this.retryTimer == null)
                {
                    this.retryTimer = new System.Windows.Forms.Timer();
                    this.retryTimer.Interval = 1000;
                    this.retryTimer.Tick += new System.EventHandler(this.RetryTimer_Tick);
                }
              
                Invoke(new MethodInvoker(() =>
                {
                    retryTimer.Start();
                }));
            }

            // Runs on the UI thread through Invoke on every catalog callback, whatever the state
            // or connection result was.
            this.Invoke(new MethodInvoker(() =>
              {
                  buildContextMenu();
              }));
        }



        private void RetryTimer_Tick(object sender, EventArgs e)
        {
            // Stopping first makes each start fire just once, so each retry makes a single
            // UpdateCatalog call until the next start.
            retryTimer.Stop();

            myCatalog.UpdateCatalog();
        }



        /// <summary>
        /// Called to populate the public beta releases.
        /// </summary>
        private void fillPublicBetaGrid(ProductCode prod)
        {
            // Calls from other threads are re-run on the UI thread through Invoke, and the
            // original call returns once that finishes.
            if (this.InvokeRequired)
            {
                this.Invoke(new MethodInvoker(() =>
                {
                    fillPublicBetaGrid(prod);
                }));
                return;
            }
            lblPublicBetas.Text = Resources.strPublicBeta;
            // Clear only removes the rows; each was made with its own font.
            foreach (Control c in tblPublicBetas.Controls.Cast<Control>().ToArray()) { c.Font.Dispose(); c.Dispose(); }
            tblPublicBetas.Controls.Clear();
            // Resets the table to three auto-size columns and one header row style before rows are
            // added.
            tblPublicBetas.RowStyles.Clear();
            tblPublicBetas.ColumnStyles.Clear();
            tblPublicBetas.ColumnCount = 3;
            tblPublicBetas.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));
            tblPublicBetas.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));
            tblPublicBetas.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));
            tblPublicBetas.RowStyles.Add(new RowStyle(SizeType.AutoSize));

            if (this.myCatalog == null || this.myCatalog.PublicBetas == null || this.myCatalog.PublicBetas.Count == 0)
            {
                string[] fileList = Directory.GetFiles(VEXDirectorys.GetPublicFolderForProduct(vexDataRenteRoCatalogPublicBetaFolder, prod));
                if (fileList.Count() == 0)
                {
                    return;
                }
            }
            // Rows are built only from the catalog's beta list for this product. Without a catalog
            // entry for prod the table is left empty.
            if (myCatalog == null || myCatalog.PublicBetas == null || !myCatalog.PublicBetas.ContainsKey(prod))
            {
                return;
            }
            for (int count = 0; count < myCatalog.PublicBetas[prod].Count; count++)
            {
                int major;
                int minor;
                int build;
                int beta;
                // A catalog entry without a URI falls back to its local path. Either way the
                // string is used to parse the version, to check for a local copy and as the link's
                // Tag.
                string fileString = (myCatalog.PublicBetas[prod][count].FileURI == null ? myCatalog.PublicBetas[prod][count].LocalPath : myCatalog.PublicBetas[prod][count].FileURI.AbsoluteUri);
                pareseVersionFromFile(fileString, out major, out minor, out build, out beta);
                // RowCount is raised before the controls are placed, so RowCount - 1 is the index
                // of the new row.
                tblPublicBetas.RowCount++;
                tblPublicBetas.RowStyles.Add(new RowStyle(SizeType.AutoSize));
                TableLayoutControlCollection rowControls = tblPublicBetas.Controls;
                Label lbl = new Label();
                // Shows the parsed parts as major.minor.build.b-beta; for example 1, 2, 3 and 4
                // give 1.2.3.b4.
                lbl.Text = String.Format("{0}.{1}.{2}.b{3}", major, minor, build, beta);
                lbl.Anchor = AnchorStyles.None;
                lbl.AutoSize = true;
                lbl.Dock = DockStyle.Top;
                lbl.TextAlign = ContentAlignment.TopLeft;
                lbl.Font = new Font(lblInfo1.Font.FontFamily, 10);
                rowControls.Add(lbl, 0, tblPublicBetas.RowCount - 1);
                LinkLabel infoLnk = new LinkLabel()
                {
                    Text = Resources.strInfo,
                    Anchor = AnchorStyles.None,
                    AutoSize = true,
                    Dock = DockStyle.Top,
                    TextAlign = ContentAlignment.TopLeft,
                    Font = new Font(lblInfo1.Font.FontFamily, 10),
                    TabStop = false

                };
                // Copied into a local inside the loop so each row's Info link shows that row's own
                // text.
                string infostr = myCatalog.PublicBetas[prod][count].InfoText;
                infoLnk.LinkClicked += new LinkLabelLinkClickedEventHandler((o, s) =>
                {
                    frmInfo dlg = new frmInfo(infostr);
                    dlg.StartPosition = FormStartPosition.CenterParent;
                    dlg.ShowDialog();
                });
                tblPublicBetas.Controls.Add(infoLnk, 1, tblPublicBetas.RowCount - 1);
                LinkLabel getLnk = new LinkLabel()
                {
                    Text = (DoesFileExistLocally(VEXDirectorys.GetPublicFolderForProduct(vexDataRenteRoCatalogPublicBetaFolder, prod), Path.GetFileName(fileString)) ? Resources.strInstall : Resources.strGet),
                    Anchor = AnchorStyles.None,
                    AutoSize = true,
                    Dock = DockStyle.Top,
                    TextAlign = ContentAlignment.TopLeft,
                    Font = new Font(lblInfo1.Font.FontFamily, 10),
                    Tag = fileString,
                    TabStop = false

                };
                getLnk.LinkClicked += new LinkLabelLinkClickedEventHandler(PublicBetaInstallLink_LinkClicked);
                tblPublicBetas.Controls.Add(getLnk, 2, tblPublicBetas.RowCount - 1);
            }
            tblPublicBetas.AutoSize = true;
            tblPublicBetas.AutoSizeMode = AutoSizeMode.GrowAndShrink;
        }


        private bool DoesFileExistLocally(string releaseFolder, string fileName)
        {
            // Compares only file names, not full paths, using exact case-sensitive string
            // equality. Directory.GetFiles requires the folder to exist.
            return (Directory.GetFiles(releaseFolder).Any(x=> Path.GetFileName(x) == fileName));

        }

        private void PublicBetaInstallLink_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // The target folder is the public beta folder for the product code of the currently
            // connected device, so that device's info must be current when the link is clicked.
            GetInstallLinkClicked(sender, e, VEXDirectorys.GetPublicFolderForProduct(vexDataRenteRoCatalogPublicBetaFolder,VEXProducts.GetProdCode(this.devInfo.ProductID, this.devInfo.HarwareVersion)),"", "");
        }

        private void StartUpdate(bool installGUI)
        {

            // Unlike updateDeviceOnPort, the firmware file is always checked here. On failure the
            // user is told, the error is logged and the UI returns to the device-derived state.
            if (!ValidateFWFile(this.devInfo.HarwareVersion == 2, this.currentFWFile))
            {
                MessageBox.Show(String.Format(Resources.strErrorInstallingFile, this.currentFWFile));
                VEXIQCDCLibWrapper.LogError(string.Format("Could not install file: {0} Error: {1}", this.currentFWFile , "File does not exist."));
                this.SetStateFromDevice();
                return;
            }

            updating = true;
            this.updateOverride = false;
            this.deviceTimer.Stop();

            VEXIQCDCLibWrapper.LogInfo(String.Format("Starting Update for file: {0} Current state: {1}", this.currentFWFile, this.state));
            

            // The hardware version is read once here because devInfo may be replaced by GetDevices
            // during the reconnect loop below. All later state choices use this copy.
            int hwVersion = devInfo.HarwareVersion;
            if (this.advancedMode)
            {
                state = (hwVersion == 2 ? UIState.V2AdvUpdating : UIState.V1AdvUpdating);
            }
            else
            {
                state = (hwVersion == 2 ? UIState.V2Updating : UIState.V1Updating);
            }
            UpdateUI();

          

            if (this.statusTimer == null)
            {
                this.statusTimer = new System.Windows.Forms.Timer();
                this.statusTimer.Interval = 1000;
                this.statusTimer.Tick += new System.EventHandler(this.StatusTimer_Tick);
            }
            statusTimer.Start();

            bool retVal = false;
            VEXIQCDCLibWrapper.VEXErrorValues dldRetVal = VEXErrorValues.DownloadComplete;

            // The first download attempt starts at the connecting stage. After a lost connection,
            // later attempts resume from the stage chosen below.
            DownloadState startState = DownloadState.DLD_STATE_CONNECTING;
            // Sensors are reset and the code waits 250 ms before checking the device versions
            // against the file and disabling the controls.
            VEXIQCDCLibWrapper.ResetSensors();
            System.Threading.Thread.Sleep(250);
            this.checkDeviceVersionsToFile(this.currentFWFile);
            SetControls(false);


            // Each pass runs a full download on a worker thread. The loop ends when the result is
            // anything other than ConnectFailed, or when the cancellation source has been
            // cancelled.
            while (retVal == false)
            {
                downloadTaskCancelToken = new CancellationTokenSource();
                Task tsk = Task.Run(delegate
                {
                    VEXIQCDCLibWrapper.LogInfo(string.Format("Starting download at CMD: {0}", startState));

                    // chkForceInstall is read on the worker thread each time an attempt starts, so
                    // its value at that moment applies.
                    dldRetVal = VEXIQCDCLibWrapper.DoCompleteDownload(this.currentSysFolder, installGUI, chkForceInstall.Checked, startState);
                }, downloadTaskCancelToken.Token);

                while (!tsk.IsCompleted)
                {
                    Application.DoEvents();

                    Thread.Sleep(100);
                }
                if (downloadTaskCancelToken.IsCancellationRequested)
                {
                    this.downloadTaskCancelToken = null;
                    break;
                }
                this.downloadTaskCancelToken = null;
                tsk = null;

                retVal = true;
                if (dldRetVal == VEXErrorValues.ConnectFailed)
                {
                    VEXIQCDCLibWrapper.LogWarning("Brain Connection lost during Update. Asking to power on.");

                    // GetDldState reports the stage the download had reached, which becomes the
                    // resume point unless the reconnect result below overrides it.
                    startState = GetDldState();
                    VEXIQCDCLibWrapper.LogWarning(string.Format("Brain Connection lost during Update. Asking to power on. State: {0}", startState));

                    retVal = false;
                    if (this.advancedMode)
                    {
                        state = (hwVersion == 2 ? UIState.V2AdvLostPower : UIState.V1AdvLostPower);
                    }
                    else
                    {
                        state = (hwVersion == 2 ? UIState.V2LostPower : UIState.V1LostPower);
                    }
                    UpdateUI();
                    
                    DeviceCheckReturn result = DeviceCheckReturn.DEV_CHECK_NO_DEV;


                    Task tskCheck = null;
                    // Polls for a device every 250 ms on a worker task until a normal device or a
                    // DFU device is found. GetDevices writes the devInfo field from that worker
                    // thread.
                    while (result != DeviceCheckReturn.DEV_CHECK_FOUND_DEV && result != DeviceCheckReturn.DEV_CHECK_FOUND_DFU && !this.formClosing)
                    {
                        if (tskCheck == null)
                        {
                            tskCheck = Task.Run(delegate
                            {
                                result = GetDevices(out devInfo);
                            });
                        }
                        while (!tskCheck.IsCompleted)
                        {
                            Application.DoEvents();

                            Thread.Sleep(250);
                        }
                        tskCheck = null;
                    }
                    // If the form closes while waiting, the method returns at once. The controls,
                    // updating flag and timers are then left as they were set for the update.
                    if(formClosing)
                    {
                        return;
                    }
                    // A device that comes back in DFU mode resumes at a firmware stage. A stage
                    // already at GUI or menu firmware is kept, and any other stage becomes GUI or
                    // menu firmware according to installGUI. A normally connected device starts
                    // again from connecting.
                    if (result == DeviceCheckReturn.DEV_CHECK_FOUND_DFU)
                    {

                        if (startState != DownloadState.DLD_STATE_DLD_GUI_FW && startState != DownloadState.DLD_STATE_DLD_MENU_FW)
                        {
                            startState = (installGUI ? DownloadState.DLD_STATE_DLD_GUI_FW : DownloadState.DLD_STATE_DLD_MENU_FW);
                        }
                    }
                    else
                    {
                        startState = DownloadState.DLD_STATE_CONNECTING;
                    }
                    if (this.advancedMode)
                    {
                        state = (hwVersion == 2 ? UIState.V2AdvUpdating : UIState.V1AdvUpdating);
                    }
                    else
                    {
                        state = (hwVersion == 2 ? UIState.V2Updating : UIState.V1Updating);
                    }
                    UpdateUI();


                }
            }
            // After a successful download the sensors are reset again and the form goes back to
            // ConnectDevice with the device marked disconnected.
            if (dldRetVal == VEXErrorValues.DownloadComplete)
            {
                VEXIQCDCLibWrapper.ResetSensors();
                System.Threading.Thread.Sleep(250);
                state = UIState.ConnectDevice;
                setDeviceConnected(false);
            }
            SetControls(true);
            updating = false;
            statusTimer.Stop();

            this.dldPort = 0;
            UpadateStatus();
            updateOverride = false;

            // Any result other than DownloadComplete, including a cancelled run, ends in
            // DownloadError. This is set after UpadateStatus so it is the state that stays.
            if (dldRetVal != VEXErrorValues.DownloadComplete)
            {
                state = UIState.DownloadError;
                UpdateUI();
            }
            this.deviceTimer.Start();
        }
    }
}
