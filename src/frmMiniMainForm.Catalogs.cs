/*
 * Manages the firmware catalog part of the main form: it lists private beta builds in a grid with
 * info and get/install links, downloads catalog files, prunes or adopts local firmware files
 * against the web catalog, and picks firmware to install from version numbers parsed out of file
 * names. The catalog object myCatalog is shared by the grid, the sync methods and the public
 * update check. The current* version fields and currentFWFile are written by the two
 * setLatestFWFile methods for the install path. Downloads go through either the quick download
 * helper or downloadFile, which pairs a WebClient with the downloadDone and myException fields its
 * completion handler sets. Methods that may run off the UI thread marshal onto it, some with a
 * blocking Invoke and some with BeginInvoke.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Reflection;
using System.IO;
using System.Diagnostics;
using System.Threading;
using System.Drawing;
using System.Net;
using System.Threading.Tasks;

namespace elriLix
{
    public partial class frmMiniMainForm : System.Windows.Forms.Form
    {
        #region Functions

        /// <summary>
        /// Rebuilds the private beta grid for prod with one row per catalog entry: a version label,
        /// an info link and a get/install link. Invoke blocks the calling thread until the rebuild
        /// on the UI thread finishes, so the grid is complete when this returns.
        /// </summary>
        private void fillPrivateBetaGrid(ProductCode prod)
        {
            if (InvokeRequired)
            {
                Invoke(new MethodInvoker(() =>
                {
                    fillPrivateBetaGrid(prod);
                }));
                return;
            }
            lblPrivateBetas.Text = Properties.Resources.strPrivateBeta;
            
            // Clear only removes the rows; each was made with its own font.
            foreach (Control c in tblPrivateBetas.Controls.Cast<Control>().ToArray()) { c.Font.Dispose(); c.Dispose(); }
            tblPrivateBetas.Controls.Clear();
            tblPrivateBetas.RowStyles.Clear();
            tblPrivateBetas.ColumnStyles.Clear();
            // Columns are version label, info link and download/install link, in that order.
            tblPrivateBetas.ColumnCount = 3;
            tblPrivateBetas.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));
            tblPrivateBetas.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));
            tblPrivateBetas.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));
            tblPrivateBetas.RowStyles.Add(new RowStyle(SizeType.AutoSize)); //atleast one
            // When myCatalog is null, both paths end in a return, either here or at the key check
            // below. A return leaves the grid cleared but does not change the visibility of the
            // grid, its scroll panel or the unlock label.
            if (myCatalog == null)
            {
                if (Directory.GetFiles(VEXDirectorys.GetPrivateFolderForProduct(vexDataRenteRoCatalogPrivateFolder, prod)).Count() == 0)
                {
                    return;
                }
            }
            else if (myCatalog.PrivateBetas == null || myCatalog.PrivateBetas.Count == 0)
            {
                if (Directory.GetFiles(VEXDirectorys.GetPrivateFolderForProduct(vexDataRenteRoCatalogPrivateFolder, prod)).Count() == 0)
                {
                    return;
                }
            }
            // Even with local files present, rows are built only from catalog entries stored under
            // prod, so entries must already be in myCatalog.PrivateBetas, for example as added by
            // syncPrivateBetaCatalogs.
            if (myCatalog == null || myCatalog.PrivateBetas == null || !myCatalog.PrivateBetas.ContainsKey(prod))
            {
                return;
            }
            #region Convert file path to version string
            for (int x = 0; x < myCatalog.PrivateBetas[prod].Count; x++)
            {
                // Entries built from local files have no FileURI, so their LocalPath is used. For
                // web entries the absolute URI is used, and only its file name part is compared to
                // local files below.
                string file = myCatalog.PrivateBetas[prod][x].FileURI == null ? myCatalog.PrivateBetas[prod][x].LocalPath : myCatalog.PrivateBetas[prod][x].FileURI.AbsoluteUri;
                #region Version string
                int major;
                int minor;
                int build;
                int beta;
                pareseVersionFromFile(file, out major, out minor, out build, out beta);
                Console.WriteLine("Loading Private version: {0}{1}{2}{3}", major,  minor, build,  beta);
                #endregion Version String
                // RowCount is raised first so that RowCount - 1 is the index of the new row for
                // all three controls added in this pass.
                tblPrivateBetas.RowCount++;
                tblPrivateBetas.RowStyles.Add(new RowStyle(SizeType.AutoSize));
                // Version 1.2.3 beta 4 is shown as "1.2.3.b4". Each control gets its own Font,
                // which is why the clearing step at the top disposes the fonts.
                tblPrivateBetas.Controls.Add(new Label()
                {
                    Text = string.Format("{0}.{1}.{2}.b{3}", major, minor, build, beta),
                    Anchor = AnchorStyles.None,
                    AutoSize = true,
                    Dock = DockStyle.Top,
                    TextAlign = ContentAlignment.TopLeft,
                    Font = new Font(lblInfo1.Font.FontFamily, 10)
                }, 0, tblPrivateBetas.RowCount - 1);
                LinkLabel infoLink = new LinkLabel()
                {
                    Text = Properties.Resources.strInfo,
                    Anchor = AnchorStyles.None,
                    AutoSize = true,
                    Dock = DockStyle.Top,
                    TextAlign = ContentAlignment.TopLeft,
                    Font = new Font(lblInfo1.Font.FontFamily, 10),
                    TabStop = false
                };
                // Copied into a local made in each pass, so every info link's handler shows its
                // own entry's text rather than the last one's.
                string infostr = myCatalog.PrivateBetas[prod][x].InfoText;
                infoLink.LinkClicked += (e, s) => 
                {
                    new frmInfo(infostr)
                        {
                            StartPosition = FormStartPosition.CenterParent
                        }.ShowDialog();
                };
                tblPrivateBetas.Controls.Add(infoLink,
                    1, tblPrivateBetas.RowCount - 1);
                // The link reads Install when a file of the same name is already in the product's
                // private folder, and Get otherwise. Tag holds the URI or path that the click
                // handler downloads from or resolves locally.
                LinkLabel downInstallLink = new LinkLabel()
                {
                    Text = DoesFileExistLocally(VEXDirectorys.GetPrivateFolderForProduct(vexDataRenteRoCatalogPrivateFolder, prod), Path.GetFileName(file)) == true ? Properties.Resources.strInstall : Properties.Resources.strGet,
                    Anchor = AnchorStyles.None,
                    AutoSize = true,
                    Dock = DockStyle.Top,
                    TextAlign = ContentAlignment.TopLeft,
                    Font = new Font(lblInfo1.Font.FontFamily, 10),
                    Tag = file,
                    TabStop = false
                };

                // All rows share one handler, which finds its row's file through the sender's Tag.
                downInstallLink.LinkClicked += PrivateInstallLink_LinkClicked;

                tblPrivateBetas.Controls.Add(downInstallLink,
                    2, tblPrivateBetas.RowCount - 1);
            }
            tblPrivateBetas.AutoSize = true;
            tblPrivateBetas.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            #endregion convert file path to version string
            lblUnlock.Visible = false;
            pnPrivateBetaScroll.Visible = true;
            tblPrivateBetas.Visible = true;

        }

        /// <summary>
        /// Resolves the private folder from the connected device's product ID and hardware version
        /// rather than from the grid's prod, and passes the saved web user name and password.
        /// </summary>
        private void PrivateInstallLink_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            GetInstallLinkClicked(sender, e, VEXDirectorys.GetPrivateFolderForProduct(vexDataRenteRoCatalogPrivateFolder,
            VEXProducts.GetProdCode(devInfo.ProductID, devInfo.HarwareVersion)), elriLix.Properties.Settings.Default.webUserName, elriLix.Properties.Settings.Default.webPassword);

        }

        /// <summary>
        /// Does one of two things based on the link's current text. Text equal to Get, ignoring
        /// case, downloads the firmware file and its .txt info file into fenrotecFolder. Any other
        /// text installs the local copy named like the Tag. Nothing happens when Tag is not a
        /// string.
        /// </summary>
        private void GetInstallLinkClicked(object sender, LinkLabelLinkClickedEventArgs e, string fenrotecFolder, string username = "", string password = "")
        {
            LinkLabel link = sender as LinkLabel;
            if (link.Text.ToUpper() == Properties.Resources.strGet.ToUpper())
            {
                if (link.Tag is string)
                {
                    string fileUri = link.Tag as string;
                    // The link text moves from Getting to Install on success or Error on failure;
                    // the result is judged only by whether the firmware file exists afterwards.
                    link.Text = Properties.Resources.strGetting;
                    string localFile = Path.Combine(fenrotecFolder, Path.GetFileName(fileUri));
                    // The info file is saved next to the firmware file with the same base name and
                    // a .txt extension.
                    string localInfoFile = Path.Combine(fenrotecFolder, Path.GetFileNameWithoutExtension(fileUri)) + ".txt";
                    // Removing the last 8 characters strips a ".rentero" extension, so
                    // ".../fw_1_2_3_4.rentero" becomes ".../fw_1_2_3_4.txt".
                    string infoUri = fileUri.Remove(fileUri.Length - 8, 8) + ".txt";
                    try
                    {
                        VEXDownloader.quickDownload(fileUri, localFile, username, password);
                        VEXDownloader.quickDownload(infoUri, localInfoFile, username, password);
                    }
                    catch (Exception ex)
                    {
                        // Either download failing is only logged. If the firmware file arrived but
                        // the info file did not, the link still reads Install.
                        VEXIQCDCLibWrapper.LogError(String.Format("Could not download files {0} and {1} Error: {2}", fileUri, infoUri, ex));
                    }
                    link.Text = File.Exists(localFile) ? Properties.Resources.strInstall : Properties.Resources.strError;
                }
            }
            else if (link.Tag is string)
            {
                string file = link.Tag as string;
                string localFile = Path.Combine(fenrotecFolder, Path.GetFileName(file));
                // The first argument tells the validator whether the device is hardware version 2.
                if (!ValidateFWFile(devInfo.HarwareVersion == 2, localFile))
                {
                    MessageBox.Show(Properties.Resources.strFirmwareNotFound);
                    VEXIQCDCLibWrapper.LogError(String.Format("Could not install file: {0} Error: {1}", currentFWFile, "File does not exist."));
                    return;
                }
                // Sets the current* version fields and currentFWFile to this file before the UI
                // state changes, so the update works on the chosen file.
                setLatestFWFileFromFile(localFile);
                state = devInfo.HarwareVersion == 2 ? UIState.V2AdvUpdating : UIState.V1AdvUpdating;
                UpdateUI();
                // Only the V1 state starts the update here; for V2, this method only switches the
                // state and refreshes the UI.
                if (state == UIState.V1AdvUpdating)
                {
                    StartUpdate(false);
                }
            }
        }

        private bool setLatestFWFile(string folder)
        {
            bool retVal = false;
            var files = Directory.GetFiles(folder)
                .Where(x => Path.GetExtension(x).ToLower() == ".rentero");
            currentBeta = currentBuild = currentMajor = currentMinor = 0;
            foreach (var file in files)
            {
                try
                {
                    int major;
                    int minor;
                    int build;
                    int beta;
                    pareseVersionFromFile(file, out major, out minor, out build, out beta);
                    if (major > currentMajor || (major == currentMajor && minor > currentMinor)
                        || (major == currentMajor && minor == currentMinor && build > currentBuild) ||
                        (major == currentMajor && minor == currentMinor && build == currentBuild && beta > currentBeta))
                    {
                        currentMajor = major;
                        currentMinor = minor;
                        currentBuild = build;
                        currentBeta = beta;
                        currentFWFile = file;
                        retVal = true;
                    }
                }
                catch (Exception ex)
                {
                    VEXIQCDCLibWrapper.LogError(String.Format("Could not parse system file: {0} Error: {1}", file, ex));
                }
            }
            return retVal;
        }

        /// <summary>
        /// Reads the .txt file beside the given firmware file, e.g. "fw_1_2_3_4.txt" for
        /// "fw_1_2_3_4.rentero". Returns an empty string and logs an error when it is missing.
        /// </summary>
        private string getInfoforCurrentFWFile(string file)
        {
            string retVal = string.Empty;
            string path = Path.Combine(Path.GetDirectoryName(file), Path.GetFileNameWithoutExtension(file) + ".txt");
            if (File.Exists(path))
            {
                retVal = File.ReadAllText(path);
            }
            else
            {
                VEXIQCDCLibWrapper.LogError(string.Format("Error: Could not read info file: {0}", path));
            }
            return retVal;
        }
        /// <summary>
        /// Sets the current version fields and currentFWFile straight from one file without
        /// comparing versions, as the install path needs for the file the user picked.
        /// </summary>
        private void setLatestFWFileFromFile(string fwFile)
        {
            try
            {
                int major;
                int minor;
                int build;
                int beta;
                pareseVersionFromFile(fwFile, out major, out minor, out build, out beta);
                currentMajor = major;
                currentMinor = minor;
                currentBuild = build;
                currentBeta = beta;
                currentFWFile = fwFile;
            }
            catch (Exception ex)
            {
                VEXIQCDCLibWrapper.LogError(String.Format("Could not parse system file: {0} Error: {1}", fwFile, ex));
            }
        }
        /// <summary>
        /// Reads the version from the last four underscore-separated parts of the file name without
        /// its extension, e.g. "fw_1_0_12_3.rentero" gives major 1, minor 0, build 12, beta 3.
        /// Parts before those four are ignored. On a parse failure the error is logged and not
        /// thrown. Values parsed before the failing part keep their values and the rest stay 0, so
        /// "fw_7.rentero" gives beta 7 and all other parts 0.
        /// </summary>
        private void pareseVersionFromFile(string file, out int major, out int minor, out int build, out int beta)
        {
            major = minor = build = beta = 0;
            string[] sections = Path.GetFileNameWithoutExtension(file).Split('_');
            try
            {
                beta = int.Parse(sections[sections.Length - 1]);
                build = int.Parse(sections[sections.Length - 2]);
                minor = int.Parse(sections[sections.Length - 3]);
                major = int.Parse(sections[sections.Length - 4]);
            }
            catch (Exception e)
            {
                VEXIQCDCLibWrapper.LogError(String.Format("Could not parse system file: {0} Error: {1}", file, e));
            }
        }

        /// <summary>
        /// Turns the main buttons, text and combo inputs, both labels' context menu items, and the
        /// port context menu on or off together. Invoke makes the change finish before a caller on
        /// another thread continues.
        /// </summary>
        private void SetControls(bool enable)
        {
            if (InvokeRequired)
            {
                Invoke(new MethodInvoker(() =>
                {
                    SetControls(enable);
                }));
                return;
            }
            cmdAdvanced.Enabled = enable;
            cmdBrowse.Enabled = enable;
            cmdInstallRenteRo.Enabled = enable;
            cmdMainButton.Enabled = enable;
            cmdProxy.Enabled = enable;
            txtRobotname.Enabled = enable;
            cboLanguages.Enabled = enable;
            if (lblAdvancedScreen.ContextMenu != null)
            {
                foreach (var item in lblAdvancedScreen.ContextMenu.MenuItems)
                {
                    ((MenuItem)item).Enabled = enable;
                }
            }
            if (lblScreen.ContextMenu != null)
            {
                foreach (var item in lblScreen.ContextMenu.MenuItems)
                {
                    ((MenuItem)item).Enabled = enable;
                }
            }
            cmsPortmMenus.Enabled = enable;


        }
        
        /// <summary>
        /// Works out which catalog files for prod are missing locally and downloads them into the
        /// public or public beta folder. When beta is false it downloads releases; otherwise it
        /// downloads betas. Returns false with nothing downloaded when the selected channel has no
        /// missing files. Otherwise it returns true after the downloads and the minimum display
        /// time.
        /// </summary>
        private bool CheckForPublicUpdates(ProductCode prod, bool beta)
        {

            string fenrotecFolder = VEXDirectorys.GetPublicFolderForProduct(vexDataRenteRoCatalogPublicFolder, prod);
            string fenrotecFolderBeta = VEXDirectorys.GetPublicFolderForProduct(vexDataRenteRoCatalogPublicBetaFolder, prod);
            #region Compare the Catalog and the local firmware directory
            string[] files = Directory.GetFiles(fenrotecFolder, "*.rentero");
            string[] fileNames = files.Select(path => Path.GetFileName(path)).ToArray();
            // Files are matched by file name only, so a local file with the same name counts as
            // present whatever its contents. The query is deferred and is run again on each
            // Count() and foreach below.
            var onlineFiles = myCatalog.PublicReleases[prod].Where(x => !fileNames.Contains(Path.GetFileName(x.FileURI.LocalPath)));
            string[] betaFiles = Directory.GetFiles(fenrotecFolderBeta, "*.rentero");
            string[] betafileNames = betaFiles.Select(path => Path.GetFileName(path)).ToArray();
            var onlineFilesBeta = myCatalog.PublicBetas[prod].Where(x => !betafileNames.Contains(Path.GetFileName(x.FileURI.LocalPath)));
            // betaFilesPresent is false only when there are no local beta files, no missing online
            // betas and the device reports beta version 0.
            if(betaFiles.Length == 0 && onlineFilesBeta.Count() == 0 && devInfo.BetaVersion == 0)
            {
                betaFilesPresent = false;
            }
            else
            {
                betaFilesPresent = true;
            }
            if (!beta && onlineFiles.Count() == 0)
            {
                return false;
            }
            else if (beta && onlineFilesBeta.Count() == 0)
            {
                return false;
            }
            #endregion Compare the Catalog and the local firmware directory

            // BeginInvoke queues the state change and returns at once, so the downloads below may
            // begin before the UI shows the downloading state.
            if (InvokeRequired)
            {
                BeginInvoke(new MethodInvoker(() =>
                {
                    state = UIState.RenteRoDownloading;
                    UpdateUI();
                    progBar.Value = 0;
                }));
            }
            else
            {
                state = UIState.RenteRoDownloading;
                UpdateUI();
                progBar.Value = 0;
            }

            // count is at least 1 here, because the returns above leave when the selected channel
            // has nothing to fetch, so progUpdate is never zero.
            int count = beta == false ? onlineFiles.Count() : onlineFilesBeta.Count();
            // Each file moves the bar twice by 100 / progUpdate with integer division. Example: 3
            // files give progUpdate 6 and a step of 16, so six steps reach 96, not 100.
            int progUpdate = count * 2;
            if (beta == false)//user selected newest
            {
                foreach (var file in onlineFiles) // Get list of online files
                {
                    VEXIQCDCLibWrapper.LogInfo(String.Format("Getting File: {0} from web.", file.FileURI.AbsoluteUri));
                    updateProg(100 / progUpdate, true); //half way
                    // The progress step is taken before each download, so the bar shows a step as
                    // done while its file is still being fetched.
                    VEXDownloader.quickDownload(file.FileURI.AbsoluteUri, Path.Combine(fenrotecFolder, Path.GetFileName(file.FileURI.LocalPath)));
                    updateProg(100 / progUpdate, true); //complete
                    VEXDownloader.quickDownload(file.InfoURI.AbsoluteUri, Path.Combine(fenrotecFolder, Path.GetFileName(file.InfoURI.LocalPath)));
                }
            }
            else //do beta updates
            {
                foreach (var file in onlineFilesBeta) // Get list of online files
                {
                    VEXIQCDCLibWrapper.LogInfo(String.Format("Getting Beta File: {0} from web.", file.FileURI.AbsoluteUri));
                    updateProg(100 / progUpdate, true); //half way
                    VEXDownloader.quickDownload(file.FileURI.AbsoluteUri, Path.Combine(fenrotecFolderBeta, Path.GetFileName(file.FileURI.LocalPath)));
                    updateProg(100 / progUpdate, true); //complete
                    VEXDownloader.quickDownload(file.InfoURI.AbsoluteUri, Path.Combine(fenrotecFolderBeta, Path.GetFileName(file.InfoURI.LocalPath)));
                }
            }
            //sleep here so that the user can see that there is an update pending.
            while (DateTime.Now.Subtract(stateStartTime).TotalSeconds < minStateTimeSec)
            { 
                // Keeps the form responsive while waiting out minStateTimeSec, counted from
                // stateStartTime.
                Application.DoEvents();
                Thread.Sleep(100);
            }
            return true;
        }

        /// <summary>
        /// Walks the .rentero files in folder, matching the extension with case. When releaseList
        /// is non-null and the catalog has a connection, it deletes local files not named in the
        /// list, along with their .txt info files. Otherwise it appends each local file to
        /// releaseList as an entry with LocalPath and info text. The result is always true.
        /// </summary>
        private bool syncCatalogs(string folder, List<WebCatalogEntry> releaseList)
        {
            bool retVal = true;
            foreach (var file in Directory.GetFiles(folder).Where(x => Path.GetExtension(x) == ".rentero"))
            {
                if (releaseList != null && myCatalog.HaveConnection) //need to remove old entries from local directory.
                {
                    // Matching compares the file name of the entry's URI path with the local file
                    // name.
                    if (!releaseList.Any(x => Path.GetFileName(x.FileURI.LocalPath) == Path.GetFileName(file)))//not in list
                    {
                        try
                        {
                            File.Delete(file);
                            string infoPath = Path.Combine(Path.GetDirectoryName(file), Path.GetFileNameWithoutExtension(file) + ".txt");
                            if (File.Exists(infoPath))
                            {
                                File.Delete(infoPath);
                            }
                        }
                        catch (Exception ex)
                        {
                            // A failed delete is logged and the loop goes on, so one locked file
                            // does not stop the rest.
                            VEXIQCDCLibWrapper.LogError(String.Format("Could not delete catalog file: {0} Error: {1}", file, ex));
                        }
                    }
                }
                else
                {
                    if (Path.GetExtension(file) == ".rentero")
                    {
                        releaseList.Add(new WebCatalogEntry()
                        {
                            LocalPath = file,
                            InfoText = GetInfoStringFromSysFile(file)
                        });

                    }
                }

            }
            return retVal;
        }
        /// <summary>
        /// Refreshes the private catalog for prod on a worker task, then brings the local private
        /// folder in line with it. If the catalog has any private betas, local files not listed
        /// under prod are deleted. If it has none, local files are loaded into it as entries.
        /// Returns false, with no local changes, when the refresh reports failure.
        /// </summary>
        private bool syncPrivateBetaCatalogs(ProductCode prod)
        {
            bool retVal = true;
            var myTask = Task.Run(() =>
            {
                retVal = myCatalog.UpdatePrivateCatalog(prod, elriLix.Properties.Settings.Default.webUserName,
               elriLix.Properties.Settings.Default.webPassword);
            });
            // Polling with DoEvents every 100 ms keeps the form painting and handling input while
            // the web request runs. The task writes retVal, which is read only after IsCompleted
            // is true.
            while(!myTask.IsCompleted)
            {
                Application.DoEvents();
                Thread.Sleep(100);
            }
            if(retVal == false)
            {
                return false;
            }
            foreach (var file in Directory.GetFiles(VEXDirectorys.GetPrivateFolderForProduct(vexDataRenteRoCatalogPrivateFolder, prod)).Where(x => Path.GetExtension(x) == ".rentero"))
            {
                if (myCatalog.PrivateBetas != null && myCatalog.PrivateBetas.Count() > 0)//need to remove old entries from local directory.
                {
                    // If the catalog has betas only for other products, files for prod are neither
                    // deleted nor added.
                    if (myCatalog.PrivateBetas.ContainsKey(prod))//must have entries
                    {
                        if (!myCatalog.PrivateBetas[prod].Any(x => Path.GetFileName(x.FileURI.LocalPath) == Path.GetFileName(file)))//not in list
                        {
                            try
                            {
                                File.Delete(file);
                                string infoPath = Path.Combine(Path.GetDirectoryName(file), Path.GetFileNameWithoutExtension(file) + ".txt");
                                if (File.Exists(infoPath))
                                {
                                    File.Delete(infoPath);
                                }
                            }
                            catch (Exception ex)
                            {
                                VEXIQCDCLibWrapper.LogError(String.Format("Could not delete catalog file: {0} Error: {1}", file, ex));
                            }
                        }
                    }
                }
                else
                {
                    if (Path.GetExtension(file) == ".rentero" && myCatalog.PrivateBetas != null)
                    {
                        // Creates the product's list on first use, so the grid's ContainsKey check
                        // passes for locally found betas.
                        if (!myCatalog.PrivateBetas.ContainsKey(prod)) { myCatalog.PrivateBetas.Add(prod, new List<WebCatalogEntry>()); }
                        myCatalog.PrivateBetas[prod].Add(new WebCatalogEntry()
                        {
                            LocalPath = file,
                            InfoText = GetInfoStringFromSysFile(file)
                        });
                    }
                }

            }
            return retVal;
        }
        /// <summary>
        /// Same lookup as getInfoforCurrentFWFile, but a missing info file gives an empty string
        /// without logging.
        /// </summary>
        private string GetInfoStringFromSysFile(string file)
        {
            string infoPath = Path.Combine(Path.GetDirectoryName(file), Path.GetFileNameWithoutExtension(file)) + ".txt";
            if (File.Exists(infoPath) == false)
            {
                return string.Empty;
            }
            else
            {
                return File.ReadAllText(infoPath);
            }
        }

        /// <summary>
        /// Sets the bar to prog, or adds prog to it when increment is true. Through BeginInvoke,
        /// the current Value is read when the queued call runs on the UI thread. Callers must keep
        /// the result within the bar's Minimum to Maximum, since ProgressBar.Value throws
        /// ArgumentOutOfRangeException outside that range.
        /// </summary>
        private void updateProg(int prog, bool increment = false)
        {
            if (InvokeRequired)
            {
                BeginInvoke(new MethodInvoker(() =>
                {
                    progBar.Value = increment == true ? progBar.Value + prog : prog;
                }));
            }
            else
            {
                progBar.Value = increment == true ? progBar.Value + prog : prog;

            }
        }

        /// <summary>
        /// Starts one WebClient download to dstFileUri. With block true, it pumps messages until
        /// the completion handler sets downloadDone and then rethrows any stored error. Only one
        /// download may run at a time: a busy earlier client makes this throw before anything
        /// starts. An idle one is disposed and replaced.
        /// </summary>
        private void downloadFile(string srcFileUri, string dstFileUri, bool block = true, string username = "", string password = "")
        {
            VEXIQCDCLibWrapper.LogInfo(String.Format("Getting catalog file from: {0}", srcFileUri));
            // Cleared first, so an error from an earlier download is not rethrown for this one.
            myException = null;
            if (myClient != null)
            {
                if (myClient.IsBusy == true)
                {
                    throw new Exception(String.Format("ERROR: Could not download {0}. Another download is in progress.", srcFileUri));
                }
                myClient.Dispose();
            }
            myClient = new MyWebClient();
            myClient.Headers.Add("Accept", "text/html, application/xhtml+xml, */*");
            myClient.Headers.Add("user-agent", " Mozilla/5.0 (Windows NT 6.1; WOW64; rv:25.0) Gecko/20100101 Firefox/25.0");
            myClient.Headers.Add("Referer", "http://content.example/");
            myClient.Headers.Add("Host", HOST);
            // With no user name the client sends the Windows default credentials. Otherwise it
            // sends a Basic header built from "user:password", with the saved password decrypted
            // first, encoded as ISO-8859-1 and then as Base64.
            if (String.IsNullOrEmpty(username) == true)
            {
                myClient.UseDefaultCredentials = true;
            }
            else//use our other credentials
            {
                myClient.Headers.Add("Authorization", "Basic " + Convert.ToBase64String(Encoding.GetEncoding("ISO-8859-1").GetBytes(username + ":" + Encryption.Decrypt(password, VEXIQCDCLibWrapper.GetToken((int)WinVEXUtilityToken.UPGRADE_PASS)))));
            }

            if (elriLix.Properties.Settings.Default.AutoProxy == false)
            {
                // A fixed proxy from settings is used when automatic proxy is off. A null Proxy on
                // WebClient makes requests go direct without any proxy.
                myClient.Proxy = new WebProxy(elriLix.Properties.Settings.Default.ProxyURI);
            }
            else
            {
                myClient.Proxy = null;
            }
            myClient.DownloadProgressChanged += Client_DownloadProgressChanged;
            myClient.DownloadFileCompleted += Client_DownloadFileCompleted;
            // Reset before the async start, because the completion handler sets it and the
            // blocking loop below waits on it.
            downloadDone = false;
            VEXIQCDCLibWrapper.LogInfo(
                     String.Format("Downloading file: {0} to {1}", srcFileUri, dstFileUri));
            try
            {
                myClient.DownloadFileAsync(new Uri(srcFileUri), dstFileUri);
            }
            catch (System.Net.WebException ex)
            {
                VEXIQCDCLibWrapper.LogError(String.Format("Error downloading. URI: {0} Error: {1}", srcFileUri, ex));
                // A WebException raised while starting is wrapped and thrown to the caller after
                // the wait. Other exceptions here are only logged.
                myException = new Exception("Error Downloading file", ex);
            }
            catch (Exception e)
            {
                VEXIQCDCLibWrapper.LogError(String.Format("Error downloading. URI: {0} Error: {1}", srcFileUri, e));
            }
            while (block == true && downloadDone == false)
            {
                Application.DoEvents();
                Thread.Sleep(100);
            }
            if (myException != null)//throw any exceptions
            {
                throw myException;
            }
        }

        /// <summary>
        /// Runs when the WebClient finishes, whether it was cancelled, failed or succeeded, and
        /// always sets downloadDone so a blocking downloadFile can return.
        /// </summary>
        void Client_DownloadFileCompleted(object sender, System.ComponentModel.AsyncCompletedEventArgs e)
        {
            if (e.Cancelled)
            {
                downloadDone = true;
                return;
            }
            if (e.Error != null)
            {
                VEXIQCDCLibWrapper.LogError(String.Format("Error downloading. URI: {0} Error: {1}", currentDownloadFile, e.Error));
                // Stored so that a blocking downloadFile rethrows it to its caller once the loop
                // ends.
                myException = e.Error; //need to show this to user
                state = UIState.UtilUpdateDownloadingError;
                UpdateUI();
            }
            else if (state == UIState.UtilUpdateDownloading)//download complete
            {
                if (File.Exists(setupFile))
                {
                    Process.Start(setupFile);
                    Application.Exit();
                }
            }
            downloadDone = true;

            // Fills the bar once at the end and clears showProgress, so later downloads do not
            // drive the bar unless it is set again.
            if (showProgress == true)
            {
                updateProg(100);
                showProgress = false;
            }
        }

        /// <summary>
        /// Mirrors the percentage to the bar only while showProgress is set, but always stores it
        /// in downloadProg.
        /// </summary>
        void Client_DownloadProgressChanged(object sender, System.Net.DownloadProgressChangedEventArgs e)
        {
            if (showProgress == true)
            {
                updateProg(e.ProgressPercentage);
            }
            downloadProg = e.ProgressPercentage;

        }

        /// <summary>
        /// Attaches one Link with its target in LinkData to each of the three site labels.
        /// </summary>
        private void SetupLinks()
        {
            LinkLabel.Link linkIQ = new LinkLabel.Link();
            linkIQ.LinkData = "http://www.community-iq.example/";
            lblIQForumlink.Links.Add(linkIQ);
            LinkLabel.Link linkEDR = new LinkLabel.Link();
            linkEDR.LinkData = "http://www.community.example/";
            lblEDRForum.Links.Add(linkEDR);
            LinkLabel.Link linkmain = new LinkLabel.Link();
            linkmain.LinkData = "http://www.homepage.example/";
            lblMainSite.Links.Add(linkmain);
        }

        /// <summary>
        /// BeginInvoke makes the UI refresh asynchronous from worker threads, so callers there
        /// continue before UpdateUI_ has run; on the UI thread it runs at once.
        /// </summary>
        private void UpdateUI()
        {
            if (InvokeRequired)
            {
                BeginInvoke(new MethodInvoker(() =>
                {
                    UpdateUI_();
                }));
            }
            else
            {
                UpdateUI_();
            }
        }
        /// <summary>
        /// Only stores the flag; nothing on screen changes here.
        /// </summary>
        private void SetAdvancedMode(bool enable)
        {
            advancedMode = enable;
        }

        #endregion Functions
        /// <summary>
        /// Scales a pixel or point value by scaleFactor and cuts off the fraction, e.g. 10 with a
        /// factor of 1.25 gives 12.
        /// </summary>
        private int getpointScaled(int point)
        {
            return (int)(point * scaleFactor);
        }
    }

}
