/*
 * Polls for a connected IQ brain, keeps the form's UI state in step with what it finds, and holds
 * the image, version-text and button handlers that this polling relies on. DeviceTimer_Tick stops
 * its timer and runs the device query on a background task while pumping messages. It then records
 * the connection, checks for published firmware and picks a firmware file through setLatestFWFile.
 * Finally it sets the shared state field, calls UpdateUI and restarts the timer unless an update
 * is running. FlashTimer_Tick animates the connect and error screens by swapping frames from
 * GetBitmapForState. Other handlers switch between beta and release firmware, store the robot name
 * and unpack firmware packages.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.IO.Compression;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace elriLix
{
    public partial class frmMiniMainForm : Form
    {
        /// <summary>
        /// Picks the brain picture for the current state. V2 states use the bluevexiq images and V1
        /// states use the brain images, with the radio colour taken from the radio type reported by
        /// the library. For example, Radio900 with V1UpToDate gives
        /// brain_green_grayradio_transparent_rev2.
        /// </summary>
        private Image GetIQBrainImageForState()
        {
            VEXIQCDCLibWrapper.RadioType type;
            int minor;
            int beta;
            bool needUpdate;

            // When the radio query fails, the white-radio pictures are used. If state matches none
            // of these cases, the code falls through to the type switch with whatever type the
            // call wrote.
            if(!VEXIQCDCLibWrapper.GetRadioInfo(out type, out minor, out beta, out needUpdate, false))
            {
                switch(state)
                {
                    case UIState.V2NeedsUpdate:
                    case UIState.V2Updating:
                    case UIState.V2BattTooLow:
                        return Properties.Resources.bluevexiq_yellow_whiteradio_transparent_rev2;
                    case UIState.V2UpToDate:
                        return Properties.Resources.bluevexiq_whiteradio_transparent_rev2;
                    case UIState.V2LostPower:
                        return Properties.Resources.bluevexiq_yellow_whiteradio_orangecircle_rev2;
                    case UIState.V1NeedsUpdate:
                    case UIState.V1Updating:
                    case UIState.V1BattTooLow:
                        return Properties.Resources.brain_yellow_whiteradio_transparent_rev2;
                    case UIState.V1UpToDate:
                        return Properties.Resources.brain_green_whiteradio_transparent_rev2;
                    case UIState.V1LostPower:
                        return Properties.Resources.brain_yellow_whiteradio_orangecircle_rev2;
                }
            }
            // The default branch repeats the white-radio set, so an unlisted radio type looks the
            // same as a failed radio query.
            switch(type)
            {
                case VEXIQCDCLibWrapper.RadioType.Radio_Smart:
                    switch(state)
                    {
                        case UIState.V2NeedsUpdate:
                        case UIState.V2Updating:
                        case UIState.V2BattTooLow:
                            return Properties.Resources.bluevexiq_yellow_blueradio_transparent_rev2;
                        case UIState.V2UpToDate:
                            return Properties.Resources.bluevexiq_blueradio_transparent_rev2;
                        case UIState.V2LostPower:
                            return Properties.Resources.bluevexiq_yellow_blueradio_orangecircle_rev2;
                        case UIState.V1NeedsUpdate:
                        case UIState.V1Updating:
                        case UIState.V1BattTooLow:
                            return Properties.Resources.brain_yellow_blueradio_transparent_rev2;
                        case UIState.V1UpToDate:
                            return Properties.Resources.brain_green_blueradio_transparent_rev2;
                        case UIState.V1LostPower:
                            return Properties.Resources.brain_yellow_blueradio_orangecircle_rev2;
                    }
                    break;
                case VEXIQCDCLibWrapper.RadioType.Radio900:
                    switch(state)
                    {
                        case UIState.V2NeedsUpdate:
                        case UIState.V2Updating:
                        case UIState.V2BattTooLow:
                            return Properties.Resources.bluevexiq_yellow_grayradio_transparent_rev2;
                        case UIState.V2UpToDate:
                            return Properties.Resources.bluevexiq_grayradio_transparent_rev2;
                        case UIState.V2LostPower:
                            return Properties.Resources.bluevexiq_yellow_grayradio_orangecircle_rev2;
                        case UIState.V1NeedsUpdate:
                        case UIState.V1Updating:
                        case UIState.V1BattTooLow:
                            return Properties.Resources.brain_yellow_grayradio_transparent_rev2;
                        case UIState.V1UpToDate:
                            return Properties.Resources.brain_green_grayradio_transparent_rev2;
                        case UIState.V1LostPower:
                            return Properties.Resources.brain_yellow_grayradio_orangecircle_rev2;
                    }
                    break;
                case VEXIQCDCLibWrapper.RadioType.Radio_2400:
                    switch(state)
                    {
                        case UIState.V2NeedsUpdate:
                        case UIState.V2Updating:
                        case UIState.V2BattTooLow:
                            return Properties.Resources.bluevexiq_yellow_blackradio_transparent_rev2;
                        case UIState.V2UpToDate:
                            return Properties.Resources.bluevexiq_blackradio_transparent_rev2;
                        case UIState.V2LostPower:
                            return Properties.Resources.bluevexiq_yellow_blackradio_orangecircle_rev2;
                        case UIState.V1NeedsUpdate:
                        case UIState.V1Updating:
                        case UIState.V1BattTooLow:
                            return Properties.Resources.brain_yellow_blackradio_transparent_rev2;
                        case UIState.V1UpToDate:
                            return Properties.Resources.brain_green_blackradio_transparent_rev2;
                        case UIState.V1LostPower:
                            return Properties.Resources.brain_yellow_blackradio_orangecircle_rev2;
                    }
                    break;
                default:
                    switch(state)
                    {
                        case UIState.V2NeedsUpdate:
                        case UIState.V2Updating:
                        case UIState.V2BattTooLow:
                            return Properties.Resources.bluevexiq_yellow_whiteradio_transparent_rev2;
                        case UIState.V2UpToDate:
                            return Properties.Resources.bluevexiq_whiteradio_transparent_rev2;
                        case UIState.V2LostPower:
                            return Properties.Resources.bluevexiq_yellow_whiteradio_orangecircle_rev2;
                        case UIState.V1NeedsUpdate:
                        case UIState.V1Updating:
                        case UIState.V1BattTooLow:
                            return Properties.Resources.brain_yellow_whiteradio_transparent_rev2;
                        case UIState.V1UpToDate:
                            return Properties.Resources.brain_green_whiteradio_transparent_rev2;
                        case UIState.V1LostPower:
                            return Properties.Resources.brain_yellow_whiteradio_orangecircle_rev2;
                    }
                    break;
            }
            // States outside the brain states listed above, such as ConnectDevice, reach this
            // line, so callers get null.
            return null;
        }
        /// <summary>
        /// Builds the version text from the current* fields and adds the beta part only when it is
        /// above zero. For example, 2, 1, 0 with beta 3 gives "2.1.0.b3", and beta 0 gives "2.1.0".
        /// The result is returned as object.
        /// </summary>
        private object getVersionString()
        {
            if(currentBeta > 0)
                return string.Format("{0}.{1}.{2}.b{3}", currentMajor, currentMinor, currentBuild, currentBeta);
            return string.Format("{0}.{1}.{2}", currentMajor, currentMinor, currentBuild);
        }
        /// <summary>
        /// Same format as getVersionString, but read from the devInfo field that the polling task
        /// fills.
        /// </summary>
        private object getDeviceVersionString()
        {
            if(devInfo.BetaVersion > 0)
                return string.Format("{0}.{1}.{2}.b{3}", devInfo.MajorVersion, devInfo.MinorVersion, devInfo.BuildVersion, devInfo.BetaVersion);
            return string.Format("{0}.{1}.{2}", devInfo.MajorVersion, devInfo.MinorVersion, devInfo.BuildVersion);
        }
        /// <summary>
        /// The parameter hides the devInfo field, so this formats whatever DeviceInfo the caller
        /// passes rather than the last polled one.
        /// </summary>
        private object getVersionString(VEXIQCDCLibWrapper.DeviceInfo devInfo)
        {
            if(devInfo.BetaVersion > 0)
                return string.Format("{0}.{1}.{2}.b{3}", devInfo.MajorVersion, devInfo.MinorVersion, devInfo.BuildVersion, devInfo.BetaVersion);
            return string.Format("{0}.{1}.{2}", devInfo.MajorVersion, devInfo.MinorVersion, devInfo.BuildVersion);
        }
        /// <summary>
        /// Toggles between the plain and flash frames on each tick, but only on the connect and
        /// connect-error screens. Any other state, DownloadError included, stops the timer, so
        /// flashing ends once the state leaves these screens.
        /// </summary>
        private void FlashTimer_Tick(object sender, EventArgs e)
        {
            switch(state)
            {
                case UIState.WebSearch:
                case UIState.ConnectDevice:
                    showingFlashScreen = !showingFlashScreen;
                    // The old frame is disposed before it is replaced, so pbMainImage.Image must
                    // already hold an image when these states are active. GetBitmapForState
                    // returns a fresh Bitmap that this handler then owns.
                    pbMainImage.Image.Dispose();
                    pbMainImage.Image = GetBitmapForState(showingFlashScreen);
                    break;
                case UIState.ConnectErrorMultDevs:
                case UIState.ConnectErrorReplug:
                    showingFlashScreen = !showingFlashScreen;
                    pbMainImage.Image.Dispose();
                    pbMainImage.Image = GetBitmapForState(showingFlashScreen);
                    break;
                case UIState.DownloadError:
                default:
                    flashTimer.Stop();
                    break;
            }
            // Forces a collection on every tick, including the tick that stops the timer.
            GC.Collect();
        }

        /// <summary>
        /// Returns a new Bitmap copy of a resource on each call, so the caller owns it and may
        /// dispose it. The picture depends on state, on the flash phase and on whether the catalog
        /// reports an internet connection. It returns null for states that do not flash.
        /// </summary>
        private Bitmap GetBitmapForState(bool showFlash)
        {
            switch(state)
            {
                case UIState.WebSearch:
                    if(showFlash)
                        return new Bitmap(Properties.Resources.computer_connect_internet_flash);
                    return new Bitmap(Properties.Resources.computer_connect_internet);
                case UIState.ConnectDevice:
                    if(showFlash)
                    {
                        if(myCatalog.HaveConnection)
                            return new Bitmap(Properties.Resources.computer_connected_both_device_flash);
                        return new Bitmap(Properties.Resources.computer_connect_device_flash);
                    }
                    else
                    {
                        if(myCatalog.HaveConnection)
                            return new Bitmap(Properties.Resources.computer_connected_both);
                        return new Bitmap(Properties.Resources.computer_connect_device);
                    }
                // On the error screens the flash frame drops the device: it shows the internet
                // picture when connected and the not-connected picture when not. The steady frame
                // matches ConnectDevice's steady frame. DownloadError is mapped here even though
                // FlashTimer_Tick stops on it.
                case UIState.ConnectErrorMultDevs:
                case UIState.ConnectErrorReplug:
                case UIState.DownloadError:
                    if(showFlash)
                    {
                        if(myCatalog.HaveConnection)
                            return new Bitmap(Properties.Resources.computer_connect_internet);
                        return new Bitmap(Properties.Resources.computer_not_connected);
                    }
                    else
                    {
                        if(myCatalog.HaveConnection)
                            return new Bitmap(Properties.Resources.computer_connected_both);
                        return new Bitmap(Properties.Resources.computer_connect_device);
                    }
                default:
                    return null;
            }
        }
        /// <summary>
        /// Enter stores the typed name on the brain. SuppressKeyPress keeps the key from reaching
        /// the text box. The icon then shows check or x depending on whether SetTheRobotname
        /// returned true. Later polls compare the box with the name read back from the device and
        /// can change this icon again.
        /// </summary>
        private void txtRobotname_KeyDown(object sender, KeyEventArgs e)
        {
            if(e.KeyCode == Keys.Enter)
            {
                e.SuppressKeyPress = true;
                this.Focus();
                bool stored = VEXIQCDCLibWrapper.SetTheRobotname(txtRobotname.Text);
                pbBotName.Image.Dispose();
                pbBotName.Image = new Bitmap(stored ? Properties.Resources.check : Properties.Resources.x);
            }
        }

        private void LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // Opens whatever the clicked link carries, so each link's LinkData must be a string
            // naming the target.
            System.Diagnostics.Process.Start(e.Link.LinkData as string);
        }

        private void frmMainWindow_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Writes a separator line to the library log so the end of each session is easy to
            // spot.
            VEXIQCDCLibWrapper.LogInfo("RenteRo Util Close**************************************************\n\n");
        }

        /// <summary>
        /// The button's caption chooses its role. When it equals strOffline, the offline download
        /// dialog opens with the public and beta catalog folders and the catalog. Otherwise the
        /// proxy settings dialog opens. Both dialogs are modal and are disposed once ShowDialog
        /// returns.
        /// </summary>
        private void cmdProxy_Click(object sender, EventArgs e)
        {
            if(cmdProxy.Text == Properties.Resources.strOffline)
            {
                frmOfflineDownload frmOffline = new frmOfflineDownload(vexDataRenteRoCatalogPublicFolder, vexDataRenteRoCatalogPublicBetaFolder, myCatalog);
                frmOffline.StartPosition = FormStartPosition.CenterParent;
                frmOffline.ShowDialog(this);
                frmOffline.Dispose();
            }
            else
            {
                frmProxySettings frmpxy = new frmProxySettings();
                frmpxy.StartPosition = FormStartPosition.CenterParent;
                frmpxy.ShowDialog(this);
                frmpxy.Dispose();
            }
        }

        /// <summary>
        /// Switches the selected firmware between beta and release, with controls disabled while
        /// the catalog is checked. The caption names the target: strBeta means try beta, and
        /// strRelease means go back to the public release. SetControls(true) and SetStateFromDevice
        /// run after the try block, so they also run after a failure that was logged and reported.
        /// </summary>
        private void cmdAdvanced_Click(object sender, EventArgs e)
        {
            SetControls(false);
            try
            {
                if(cmdAdvanced.Text == Properties.Resources.strBeta)
                {
                    // Refreshes the beta listing first, so the beta folder lookup below sees
                    // current files.
                    CheckForPublicUpdates(VEXProducts.GetProdCode(devInfo.ProductID, devInfo.HarwareVersion), true);
                    // Beta search order: public beta folder, then private folder, then public
                    // release folder. The caption becomes strRelease only when one of the first
                    // two supplied a file.
                    if(setLatestFWFile(VEXDirectorys.GetPublicFolderForProduct(vexDataRenteRoCatalogPublicBetaFolder,
                        VEXProducts.GetProdCode(devInfo.ProductID, devInfo.HarwareVersion))))
                    {
                        cmdAdvanced.Text = Properties.Resources.strRelease;
                    }
                    else if(!setLatestFWFile(VEXDirectorys.GetPrivateFolderForProduct(vexDataRenteRoCatalogPrivateFolder,
                        VEXProducts.GetProdCode(devInfo.ProductID, devInfo.HarwareVersion))))
                    {
                        // Neither beta source had a file, so the release file is selected and the
                        // caption stays strBeta, letting the user try again.
                        setLatestFWFile(VEXDirectorys.GetPublicFolderForProduct(vexDataRenteRoCatalogPublicFolder,
                            VEXProducts.GetProdCode(devInfo.ProductID, devInfo.HarwareVersion)));
                        cmdAdvanced.Text = Properties.Resources.strBeta;
                    }
                    else
                        cmdAdvanced.Text = Properties.Resources.strRelease;
                }
                else
                {
                    // Going back to release always selects the public release folder and restores
                    // the strBeta caption, whether or not a file was found.
                    CheckForPublicUpdates(VEXProducts.GetProdCode(devInfo.ProductID, devInfo.HarwareVersion), false);
                    setLatestFWFile(VEXDirectorys.GetPublicFolderForProduct(vexDataRenteRoCatalogPublicFolder,
                            VEXProducts.GetProdCode(devInfo.ProductID, devInfo.HarwareVersion)));
                    cmdAdvanced.Text = Properties.Resources.strBeta;
                }
            }
            catch(Exception ex)
            {
                VEXIQCDCLibWrapper.LogError(string.Format("ERROR checking for updates: Error: {0}", ex));
                MessageBox.Show(this, Properties.Resources.strDownloadError);
            }
            SetControls(true);
            SetStateFromDevice();
        }

        /// <summary>
        /// Unpacks the package into a fixed RENTERO folder in the temp path, deleting what was left
        /// there before, so only one package is unpacked at a time. A valid package holds exactly
        /// one top-level folder, and that folder becomes currentSysFolder.
        /// </summary>
        private bool ValidateFWFile(bool isV2, string renteroFile)
        {
            // Cleared first, so a missing file, an error before unpacking, or a package without
            // exactly one folder all leave it empty. The V2 firmware check below can fail after it
            // has been set.
            currentSysFolder = string.Empty;
            if(!File.Exists(renteroFile))
                return false;
            try
            {
                string tempDir = Path.Combine(Path.GetTempPath(), "RENTERO");
                // Removing the previous unpack keeps ExtractToDirectory from throwing on files
                // that already exist and keeps old files out of the folder count.
                if(Directory.Exists(tempDir))
                    Directory.Delete(tempDir, true);
                VEXIQCDCLibWrapper.LogInfo(string.Format("Unpacking rentero file: {0} to {1}", renteroFile, tempDir));
                ZipFile.ExtractToDirectory(renteroFile, tempDir);
                // Only folders are counted. For example, one folder plus loose files is accepted,
                // but two folders, or none, makes the package invalid.
                string[] dirs = Directory.GetDirectories(tempDir);
                if(dirs.Length != 1)
                {
                    return false;
                }
                else
                {
                    VEXIQCDCLibWrapper.LogInfo(string.Format("New Sys Folder: {0}", dirs[0]));
                    currentSysFolder = dirs[0];
                }
                int tmp;
                // Only V2 packages must contain the V2 GUI brain firmware entry, and V1 packages
                // pass on the folder check alone. All three version outputs go to tmp, so only the
                // call's return value is used.
                if(isV2 && !VEXIQCDCLibWrapper.GetFirmwareFileVersion(currentSysFolder, VEXIQCDCLibWrapper.SystemFiles.RENTERO_SYS_V2_GUI_BRAIN_FW, out tmp, out tmp, out tmp))
                {
                    VEXIQCDCLibWrapper.LogError("RenteRo file does not contain firmware for this device. Please select another file.");
                    return false;
                }
            }
            catch(Exception ex)
            {
                // Any IO or zip failure while unpacking or checking is logged with the file path
                // and reported as an invalid package.
                VEXIQCDCLibWrapper.LogError(string.Format("Could not open RENTERO file: {0} Error: {1}", renteroFile, ex));
                return false;
            }
            return true;
        }
        /// <summary>
        /// Acts only when the connection state changes. The name box is filled from botName just
        /// once, when the device is first connected, so later edits in the box are not overwritten
        /// by each poll. The update goes through BeginInvoke when called off the UI thread.
        /// Disconnecting only clears the flag and leaves the box as it is.
        /// </summary>
        private void setDeviceConnected(bool connected)
        {
            if(connected == connectedToDevice)
                return;
            if(connected)
            {
                if(this.InvokeRequired)
                {
                    this.BeginInvoke((MethodInvoker)(() => { txtRobotname.Text = botName; }));
                }
                else
                {
                    txtRobotname.Text = botName;
                }
            }
            connectedToDevice = connected;
        }
        private void DeviceTimer_Tick(object sender, EventArgs e)
        {
            // Starts as no device, so the value is defined when this tick runs no new query.
            VEXIQCDCLibWrapper.DeviceCheckReturn checkDevice = VEXIQCDCLibWrapper.DeviceCheckReturn.DEV_CHECK_NO_DEV;
            UIState newState;
            // The timer is stopped while polling so ticks cannot overlap, and it is restarted at
            // the end. The early return while updating leaves it stopped until something else
            // starts it.
            deviceTimer.Stop();
            newState = state;
            if(updating)
                return;
            lock(taskLock)
            {
                if(deviceTask == null)
                {
                    // The library query runs on a pool thread and writes the devInfo and botName
                    // fields. The name is read only from a found device in normal mode with major
                    // version 2 or higher.
                    deviceTask = Task.Run(() =>
                    {
                        checkDevice = VEXIQCDCLibWrapper.GetDevices(out devInfo);
                        if((checkDevice == VEXIQCDCLibWrapper.DeviceCheckReturn.DEV_CHECK_FOUND_DEV) &&
                            (devInfo.MajorVersion >= 2))
                            botName = VEXIQCDCLibWrapper.GetTheRobotName();
                    });
                }
                // Waits for the query while pumping messages every 100 ms so the window keeps
                // repainting. taskLock is held for the whole wait.
                while(!deviceTask.IsCompleted)
                {
                    Application.DoEvents();
                    System.Threading.Thread.Sleep(100);
                }
            }
            // Cleared so the next tick starts a new query instead of waiting on this finished one.
            deviceTask = null;
            // Only a normal or DFU-mode brain counts as connected. Multiple devices, a device that
            // cannot be opened and other VEX products all take the disconnected path below.
            setDeviceConnected((checkDevice == VEXIQCDCLibWrapper.DeviceCheckReturn.DEV_CHECK_FOUND_DEV) || (checkDevice == VEXIQCDCLibWrapper.DeviceCheckReturn.DEV_CHECK_FOUND_DFU));
            // On the connect screen, other VEX products get a product-specific first line plus a
            // link to release notes. Otherwise the plain USB instructions are shown.
            if(state == UIState.ConnectDevice)
            {
                if((checkDevice == VEXIQCDCLibWrapper.DeviceCheckReturn.DEV_FOUND_CORTEX) ||
                    (checkDevice == VEXIQCDCLibWrapper.DeviceCheckReturn.DEV_FOUND_CORTEX_CONTR) ||
                    (checkDevice == VEXIQCDCLibWrapper.DeviceCheckReturn.DEV_FOUND_VEXNET))
                {
                    foundOtherDevice = checkDevice;
                    switch(foundOtherDevice)
                    {
                        case VEXIQCDCLibWrapper.DeviceCheckReturn.DEV_FOUND_CORTEX:
                            lblInfo1.Text = Properties.Resources.strDetectCortex;
                            break;
                        case VEXIQCDCLibWrapper.DeviceCheckReturn.DEV_FOUND_CORTEX_CONTR:
                            lblInfo1.Text = Properties.Resources.strDetectCortexContr;
                            break;
                        case VEXIQCDCLibWrapper.DeviceCheckReturn.DEV_FOUND_VEXNET:
                            lblInfo1.Text = Properties.Resources.strDetectVEXnetKey;
                            break;
                    }
                    lblInfo2.Text = Properties.Resources.strDetectLine2;
                    llReleaseNotes.Text = Properties.Resources.strVEXEDRUpdateWebsite;
                    // Centres the link in the panel. For example, a 400-pixel panel and a
                    // 120-pixel link give X = 200 − 60 = 140.
                    llReleaseNotes.Location = new Point(pnInfo.Size.Width / 2 - (llReleaseNotes.Size.Width / 2),
                        llReleaseNotes.Location.Y);
                    llReleaseNotes.Visible = true;
                }
                else
                {
                    foundOtherDevice = VEXIQCDCLibWrapper.DeviceCheckReturn.DEV_CHECK_NO_DEV;
                    lblInfo1.Text = Properties.Resources.strConnectViaUSB;
                    // The resource holds a literal backslash-r backslash-n sequence, which is
                    // turned into a real line break here.
                    lblInfo2.Text = Properties.Resources.strNoConnectLn2.Replace("\\r\\n", "\r\n");
                    llReleaseNotes.Visible = false;
                }
            }
            if(connectedToDevice)
            {
                bool uptodate = false;
                try
                {
                    // The release check's result, ORed with the beta check's result on beta
                    // firmware, sends the tick into the refresh branch below even outside the
                    // connect screens. Exceptions are ignored and leave whatever value was set
                    // before them.
                    uptodate = CheckForPublicUpdates(VEXProducts.GetProdCode(devInfo.ProductID, devInfo.HarwareVersion), false);
                    if(devInfo.BetaVersion > 0)
                    {
                        uptodate |= CheckForPublicUpdates(VEXProducts.GetProdCode(devInfo.ProductID, devInfo.HarwareVersion), true);
                    }
                }
                catch(Exception) { }

                // In DFU mode the public release file is selected, both labels show the DFU text
                // and the port pictures are cleared. This is skipped while the user is choosing a
                // UI, a file or a beta release, so those screens are not replaced.
                if(devInfo.IsInDFUMode)
                {
                    if(state != UIState.V2SelectUI && state != UIState.V1AdvShowFileChose && state != UIState.V2AdvShowFileChose && state != UIState.V1AdvShowBetaReleases && state != UIState.V2AdvShowBetaReleases)
                    {
                        setLatestFWFile(VEXDirectorys.GetPublicFolderForProduct(vexDataRenteRoCatalogPublicFolder,
                            VEXProducts.GetProdCode(devInfo.ProductID, devInfo.HarwareVersion)));
                        lblAdvancedScreen.Text = lblScreen.Text = string.Format(Properties.Resources.strScreenDFUMode);
                        // The unknown radio type is passed because no radio information is used in
                        // DFU mode. The last flag is true only for hardware version 2.
                        pbAdvBrain.Image = GetImageFromBrainRadioIQ(VEXIQCDCLibWrapper.RadioType.RadioUnknown, false, false, devInfo.HarwareVersion == 2);
                        SetStateFromDevice();
                        clearDevices();
                    }
                }
                else if(devInfo.BatteryFault)
                {
                    // A battery fault sets the battery state directly, without the state guard
                    // used below, and shows the version, for example "2.1.0" or "2.1.0.b3".
                    lblScreen.Text = string.Format(Properties.Resources.strVexVersion, string.Format("{0}.{1}.{2}", devInfo.MajorVersion, devInfo.MinorVersion, devInfo.BuildVersion));
                    if(devInfo.BetaVersion > 0)
                    {
                        lblScreen.Text += string.Format(".b{0}", devInfo.BetaVersion);
                    }
                    state = devInfo.HarwareVersion == 2 ? UIState.V2BattTooLow : UIState.V1BattTooLow;
                    UpdateUI();
                }
                else
                {
                    // The full refresh runs on the first poll after arriving from the connect or
                    // connect-error screens, or when the update check above returned true.
                    // Otherwise only the up-to-date state is recomputed.
                    if(((state == UIState.ConnectDevice) || (state == UIState.ConnectErrorMultDevs)
                        || (state == UIState.ConnectErrorReplug)) || uptodate)
                    {
                        // Automation path: when the selected file is the one in the path box, the
                        // public release is selected and the update starts. Otherwise the install
                        // button handler runs. Both run through Invoke after a one-second sleep on
                        // the UI thread.
                        if(doTest) // For Automation testing
                        {
                            if(currentFWFile == txtRenteRoPath.Text)
                            {
                                setLatestFWFile(VEXDirectorys.GetPublicFolderForProduct(vexDataRenteRoCatalogPublicFolder,
                                    VEXProducts.GetProdCode(devInfo.ProductID, devInfo.HarwareVersion)));
                                this.Invoke((MethodInvoker)(() =>
                                {
                                    System.Threading.Thread.Sleep(1000);
                                    StartUpdate(false);
                                }));
                            }
                            else
                            {
                                this.Invoke((MethodInvoker)(() =>
                                {
                                    System.Threading.Thread.Sleep(1000);
                                    cmdInstallRenteRo_Click(cmdInstallRenteRo, new EventArgs());
                                }));
                            }
                        }
                        lblScreen.Text = string.Format(Properties.Resources.strVexVersion, string.Format("{0}.{1}.{2}", devInfo.MajorVersion, devInfo.MinorVersion, devInfo.BuildVersion));
                        if(devInfo.BetaVersion > 0)
                        {
                            lblScreen.Text += string.Format(".b{0}", devInfo.BetaVersion);
                            // A beta device looks for firmware in the same order as
                            // cmdAdvanced_Click. The Advanced button is made visible only when a
                            // beta or private file was found.
                            if(setLatestFWFile(VEXDirectorys.GetPublicFolderForProduct(vexDataRenteRoCatalogPublicBetaFolder,
                                VEXProducts.GetProdCode(devInfo.ProductID, devInfo.HarwareVersion))))
                            {
                                cmdAdvanced.Text = Properties.Resources.strRelease;
                                cmdAdvanced.Visible = true;
                            }
                            else if(!setLatestFWFile(VEXDirectorys.GetPrivateFolderForProduct(vexDataRenteRoCatalogPrivateFolder,
                                VEXProducts.GetProdCode(devInfo.ProductID, devInfo.HarwareVersion))))
                            {
                                setLatestFWFile(VEXDirectorys.GetPublicFolderForProduct(vexDataRenteRoCatalogPublicFolder,
                                    VEXProducts.GetProdCode(devInfo.ProductID, devInfo.HarwareVersion)));
                                cmdAdvanced.Text = Properties.Resources.strBeta;
                            }
                            else
                            {
                                cmdAdvanced.Text = Properties.Resources.strRelease;
                                cmdAdvanced.Visible = true;
                            }
                        }
                        else
                        {
                            // On release firmware, the Advanced button is shown only when beta
                            // files exist. The public release file is always selected, and the
                            // caption offers beta.
                            if(betaFilesPresent)
                            {
                                cmdAdvanced.Visible = true;
                            }
                            setLatestFWFile(VEXDirectorys.GetPublicFolderForProduct(vexDataRenteRoCatalogPublicFolder,
                                    VEXProducts.GetProdCode(devInfo.ProductID, devInfo.HarwareVersion)));
                            cmdAdvanced.Text = Properties.Resources.strBeta;
                        }
                        // Copies the version text to the advanced screen after any beta suffix has
                        // been added.
                        lblAdvancedScreen.Text = lblScreen.Text;
                        SetStateFromDevice();
                        // Second automation step, which can run in the same tick as the first.
                        // Build 0 starts an update from the public release, and any other build
                        // runs the install handler.
                        if(doTest)
                        {
                            if(devInfo.BuildVersion == 0)
                            {
                                setLatestFWFile(VEXDirectorys.GetPublicFolderForProduct(vexDataRenteRoCatalogPublicFolder,
                                    VEXProducts.GetProdCode(devInfo.ProductID, devInfo.HarwareVersion)));
                                this.Invoke((MethodInvoker)(() =>
                                {
                                    System.Threading.Thread.Sleep(1000);
                                    StartUpdate(false);
                                }));
                            }
                            else
                            {
                                this.Invoke((MethodInvoker)(() =>
                                {
                                    System.Threading.Thread.Sleep(1000);
                                    cmdInstallRenteRo_Click(cmdInstallRenteRo, new EventArgs());
                                }));
                            }
                        }
                    }
                    else
                    {
                        // Picks the target state from hardware version (2 means V2) and advanced
                        // mode. For example, hardware 1, not advanced and out of date gives
                        // V1NeedsUpdate.
                        if(!checkDeviceUpToDate(devInfo))
                        {
                            if(advancedMode)
                                newState = devInfo.HarwareVersion == 2 ? UIState.V2AdvNeedsUpdate : UIState.V1AdvNeedsUpdate;
                            else
                                newState = devInfo.HarwareVersion == 2 ? UIState.V2NeedsUpdate : UIState.V1NeedsUpdate;
                        }
                        else
                        {
                            if(advancedMode)
                                newState = devInfo.HarwareVersion == 2 ? UIState.V2AdvUpToDate : UIState.V1AdvUpToDate;
                            else
                                newState = devInfo.HarwareVersion == 2 ? UIState.V2UpToDate : UIState.V1UpToDate;
                        }

                        // Moves to the new state only from screens that are not in the middle of a
                        // user choice, a download or a battery warning. The check state >
                        // ConnectDevice also keeps states declared before it out, so this ordering
                        // depends on how UIState is declared.
                        if((state != newState) && (state != UIState.V2AdvShowBetaReleases) && (state != UIState.V1AdvShowBetaReleases) && (state != UIState.RenteRoDownloading) && (state != UIState.V1AdvShowFileChose) && (state != UIState.V2AdvShowFileChose) && (state != UIState.V1BattTooLow) && (state != UIState.V2BattTooLow) && (state != UIState.V2SelectUI) && (state > UIState.ConnectDevice))
                        {
                            state = newState;
                            UpdateUI();
                        }
                    }
                    // A pending system error is cleared only on major version 2 or later and only
                    // for error codes of 11 or more. Lower codes are left set.
                    if(devInfo.ErrorFlag && (devInfo.MajorVersion > 1) && (int)VEXIQCDCLibWrapper.GetErrorCode() >= 11)
                    {
                        VEXIQCDCLibWrapper.ClearSystemError();
                    }
                    // The check icon means the box matches the name last read from the device.
                    // Text typed but not yet stored shows x.
                    if(txtRobotname.Text != botName)
                    {
                        pbBotName.Image.Dispose();
                        pbBotName.Image = new Bitmap(Properties.Resources.x);
                    }
                    else
                    {
                        pbBotName.Image.Dispose();
                        pbBotName.Image = new Bitmap(Properties.Resources.check);
                    }
                }
            }
            else
            {
                // Without a usable device, multiple devices and unopenable devices each get their
                // own error screen. Any other case sends device screens and error screens back to
                // ConnectDevice.
                if(checkDevice == VEXIQCDCLibWrapper.DeviceCheckReturn.DEV_FOUND_MULTIPLE)
                {
                    state = UIState.ConnectErrorMultDevs;
                    UpdateUI();
                }
                else if(checkDevice == VEXIQCDCLibWrapper.DeviceCheckReturn.DEV_FOUND_NO_CONNECT)
                {
                    // An unopenable device does not replace the download error screen, so that
                    // message stays visible.
                    if(state != UIState.DownloadError)
                    {
                        state = UIState.ConnectErrorReplug;
                        UpdateUI();
                    }
                }
                else if((state > UIState.ConnectDevice) || (state == UIState.ConnectErrorMultDevs) || (state == UIState.ConnectErrorReplug))
                {
                    state = UIState.ConnectDevice;
                    UpdateUI();
                }
            }
            // Polling resumes only when no update is running. A tick during which an update
            // started leaves the timer stopped.
            if(!updating)
                deviceTimer.Start();
        }

        /// <summary>
        /// Blanks the port and controller pictures and hides the tether notice, for example when
        /// the brain is in DFU mode.
        /// </summary>
        private void clearDevices()
        {
            foreach(PictureBox image in portImages)
            {
                image.Image = null;
            }
            lblTetherRequired.Visible = false;
            pbController.Image = null;
        }

        /// <summary>
        /// Creates the shared tooltip on first use. It returns early when the control already has
        /// this text, so repeated polls do not reset the delays.
        /// </summary>
        private void SetTooltip(Control contr, string text)
        {
            if(toolTip1 == null)
            {
                toolTip1 = new ToolTip();
            }
            if(toolTip1.GetToolTip(contr) == text)
                return;

            // All delays are in milliseconds: the tip appears after 1 s, stays for 1 s and reshows
            // after 0.5 s. ShowAlways shows it even when the form is inactive.
            toolTip1.AutoPopDelay = 1000;
            toolTip1.InitialDelay = 1000;
            toolTip1.ReshowDelay = 500;
            toolTip1.ShowAlways = true;
            toolTip1.SetToolTip(contr, text);
        }

        /// <summary>
        /// Maps a reported device ID to its display name from the resources. Unlisted IDs give an
        /// empty string rather than null, so callers can show the result directly.
        /// </summary>
        private string GetIQDeviceTypeName(VEXIQCDCLibWrapper.DeviceID type)
        {
            switch(type)
            {
                case VEXIQCDCLibWrapper.DeviceID.IQ_GYRO:
                    return Properties.Resources.strGyroSensor;
                case VEXIQCDCLibWrapper.DeviceID.IQ_LED:
                    return Properties.Resources.strTouchLED;
                case VEXIQCDCLibWrapper.DeviceID.IQ_MOTOR:
                    return Properties.Resources.strSmartMotor;
                case VEXIQCDCLibWrapper.DeviceID.IQ_RGB:
                    return Properties.Resources.strColorSensor;
                case VEXIQCDCLibWrapper.DeviceID.IQ_SONAR:
                    return Properties.Resources.strDistanceSensor;
                case VEXIQCDCLibWrapper.DeviceID.RADIO_2_4:
                    return Properties.Resources.str24GHzRadio;
                case VEXIQCDCLibWrapper.DeviceID.IQ_SMARTRADIO:
                    return Properties.Resources.strSmartRadio;
                case VEXIQCDCLibWrapper.DeviceID.RADIO_900:
                    return Properties.Resources.str900MHzRadio;
                case VEXIQCDCLibWrapper.DeviceID.IQ_CONTROLLER:
                    return Properties.Resources.strController;
                case VEXIQCDCLibWrapper.DeviceID.IQ_BUMPER:
                    return Properties.Resources.strBumperSwitch;
                default:
                    return string.Empty;
            }
        }
    }
}
