/*
 * Compares the firmware versions reported by the connected brain, its port devices, radios and
 * controller with those listed in the current firmware package, and draws their status images.
 * checkDeviceVersionsToFile parses the package and walks the sensor list, the brain radio and the
 * controller, logging each mismatch. It returns false when any compared device differs, and in
 * advanced mode it picks port, brain and controller images through the GetImage helpers. A status
 * timer calls UpadateStatus, which reads download progress and the active port, flips
 * statusFlashToggle and re-runs the check so the port being flashed alternates images. The
 * remaining handlers move the form's UIState machine, start updates or build a diagnostics report.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Drawing;
using System.Text;
using System.Windows.Forms;

namespace elriLix
{


    public partial class frmMiniMainForm : Form
    {
        /// <summary>
        /// Returns true only when every device checked against the package matches its minor and
        /// beta version; the major version is never compared. It parses currentFWFile rather than
        /// the renteroFile argument. For example, a sensor reporting Version 3 and BetaVersion 0,
        /// where the package lists minor 3 and beta 1, is logged and makes the result false. In
        /// advanced mode the same pass sets every port image, the brain image and the controller
        /// image as a side effect.
        /// </summary>
        private bool checkDeviceVersionsToFile(string renteroFile)
        {
            // Starts true and is only ever cleared, so one mismatch anywhere decides the result.
            bool ret = true;
            // Reused across sensors and the brain radio. After the loop it still holds the last
            // sensor's result, unless the brain radio comparison overwrites it, and it then feeds
            // the brain image.
            bool upToDate = true;
            int mv, mb;
            bool needUpdate;
            VEXIQCDCLibWrapper.RadioType curRadioType = VEXIQCDCLibWrapper.RadioType.RadioUnknown;
            string dummy;
            // Zeroed so they are definitely assigned before the controller comparison, where the
            // GetDeviceInfo call can be skipped.
            int vMaj = 0, vMin = 0, vBet = 0;
            bool packageError = false;

            // While power is lost in advanced mode nothing is queried or redrawn, and the caller
            // is told everything is current.
            if ((state == UIState.V1AdvLostPower) || (state == UIState.V2AdvLostPower))
            {
                return true;
            }
            RENTEROFileManager vFileParse = new RENTEROFileManager();
            try
            {
                // A failed parse sets packageError. Sensors, radios and the controller are then
                // not compared against the package and keep their up-to-date defaults.
                if (vFileParse.ParseZip(currentFWFile) == false)
                {
                    //error parsing the file
                    packageError = true;
                }
            }
            catch (Exception ex)
            {
                // The parse exception is logged with the package path before the cleanup below
                // runs.
                VEXIQCDCLibWrapper.LogError(string.Format("Error Parsing RenteRo file: {0} Error: {1}", currentFWFile, ex));
                //try to delete the file to avoid issues in the future if the file is bad
                try
                {
                    // A failed delete is only logged, so the method still goes on with
                    // packageError set.
                    if (System.IO.File.Exists(currentFWFile))
                    {
                        System.IO.File.Delete(currentFWFile);
                    }
                }
                catch (Exception deleteEx)
                {
                    VEXIQCDCLibWrapper.LogError(string.Format("Error Deleting RenteRo file: {0} Error: {1}", currentFWFile, deleteEx));
                }
                // Set in both failure paths, so later comparisons are skipped the same way whether
                // ParseZip returned false or threw.
                packageError = true;
            }

            // List position is treated as the port number: entry n (from 1) is port n and is drawn
            // in portImages[n - 1].
            List<VEXIQCDCLibWrapper.DeviceObject> sens = VEXIQCDCLibWrapper.GetSensorList();
            int i = 1;
            // Counts list entries still to skip after a boot-mode device that spans three ports;
            // it is only set in advanced mode.
            int lastPort = 0;
            foreach (VEXIQCDCLibWrapper.DeviceObject s in sens)
            {
                upToDate = true;
                // Skipped entries still advance i, so the entries after them keep their own port
                // numbers.
                if (lastPort > 0)
                {
                    lastPort--;
                    i++;
                    continue;
                }

                // The sensor is compared only when the package has an entry for its type;
                // otherwise it keeps the up-to-date default.
                if (!packageError && vFileParse.GetDeviceInfo(s.Type, out dummy, out vMaj, out vMin, out vBet))
                {
                    // Package minor is compared with the device Version and package beta with
                    // BetaVersion.
                    upToDate = vMin == s.Version && vBet == s.BetaVersion;
                    if (upToDate == false)
                    {
                        VEXIQCDCLibWrapper.LogInfo(string.Format("Found sensor out of date: Type: {0} Port: {1}", s.Type, i));
                        ret = false;
                    }
                }
                if (advancedMode)
                {
                    // Darkened means a non-empty port whose device is in BOOT mode with a version
                    // below 2; GetImageForDev then returns the unknown-device image.
                    bool darkened = s.Mode == VEXIQCDCLibWrapper.DeviceMode.BOOT && s.Version < 2 && s.Type != VEXIQCDCLibWrapper.DeviceID.IQ_EMPTY;
                    // On the port being downloaded the status argument is statusFlashToggle, which
                    // flips each timer tick, so that port alternates between its update and
                    // current images.
                    portImages[i - 1].Image = GetImageForDev(s.Type, (i == dldPort) ? statusFlashToggle : !upToDate, darkened);
                    // GetImageForDev returns null for an empty port or an unlisted type, which
                    // hides the picture box.
                    portImages[i - 1].Visible = portImages[i - 1].Image != null;
                    // Port is written into the device object before it is stored in the Tag, so
                    // the tag carries its port number.
                    s.Port = (byte)i;
                    portImages[i - 1].Tag = s;
                    SetTooltip(portImages[i - 1], GetIQDeviceTypeName(s.Type));
                    // A darkened device on port 1, 4, 7 or 10 also fills the next two images. For
                    // example i = 4 paints portImages[3], [4] and [5] (ports 4 to 6), and lastPort
                    // = 2 skips list entries 5 and 6.
                    if (darkened)
                    {
                        switch (i)
                        {
                            case 1:
                            case 4:
                            case 7:
                            case 10:
                                {
                                    {
                                        // portImages[i] is the next port, because the array is
                                        // zero-based while i counts from 1.
                                        portImages[i].Image = GetImageForDev(s.Type, !upToDate, darkened);
                                        portImages[i].Visible = portImages[i].Image != null;
                                        // All three images tag the same object, whose Port stays
                                        // at the first port of the group.
                                        s.Port = (byte)i;
                                        portImages[i].Tag = s;
                                    }
                                    {
                                        portImages[i + 1].Image = GetImageForDev(s.Type, !upToDate, darkened);
                                        portImages[i + 1].Visible = portImages[i + 1].Image != null;
                                        s.Port = (byte)i;
                                        portImages[i + 1].Tag = s;
                                    }
                                    lastPort = 2;//set so we won't check for next 2. since boot mode is 3 port
                                } break;
                        }
                    }
                }
                // Advances once per list entry, keeping i in step with the port number.
                i++;
            }

            // The false flag selects the brain radio, matching the report in ShowSysDiagnostics.
            // GetRadioInfo is the first operand, so curRadioType is refreshed even after a package
            // error. Only Smart radios are compared.
            if (VEXIQCDCLibWrapper.GetRadioInfo(out curRadioType, out mv, out mb, out needUpdate, false) && !packageError && (curRadioType == VEXIQCDCLibWrapper.RadioType.Radio_Smart))
            {
                // The return value is not checked here, unlike the sensor loop.
                vFileParse.GetDeviceInfo(VEXIQCDCLibWrapper.DeviceID.IQ_SMARTRADIO, out dummy, out vMaj, out vMin, out vBet);
                upToDate = vMin == mv && vBet == mb;
                if (upToDate == false)
                {
                    VEXIQCDCLibWrapper.LogInfo(string.Format("Brain Smart radio out of date. Current Version: {0}.{1} New Version: {2}.{3}", mv, mb, vMin, vBet));
                    ret = false;
                }
            }

            // The last argument picks the hardware-version-2 brain artwork. The brain status
            // itself comes from comparing devInfo with the current system version.
            if (advancedMode)
            {
                // The radio port flashes the brain radio part and the brain port the brain itself.
                // During a V1 device download, updateOverride keeps the brain shown as current.
                pbAdvBrain.Image = GetImageFromBrainRadioIQ(curRadioType, ((int)VEXIQCDCLibWrapper.DevicePorts.DEV_PORT_RADIO == dldPort) ? statusFlashToggle : upToDate, ((int)VEXIQCDCLibWrapper.DevicePorts.DEV_PORT_BRAIN == dldPort) ? statusFlashToggle : (isCurrentSysVersionGood(devInfo) || updateOverride), devInfo.HarwareVersion == 2);
            }

            // When no controller info is returned, the controller image is cleared in advanced
            // mode and no controller check counts against the result.
            if (VEXIQCDCLibWrapper.GetControllerInfo(out mv, out mb, out needUpdate))
            {
                // After a package error, vMin and vBet keep whatever values they last held, but
                // the OR with packageError forces the controller to count as up to date.
                if (!packageError)
                    vFileParse.GetDeviceInfo(VEXIQCDCLibWrapper.DeviceID.IQ_CONTROLLER, out dummy, out vMaj, out vMin, out vBet);
                // Example: with a package error the result is true even if mv and mb differ from
                // the stale vMin and vBet.
                bool ctrlUpToDate = ((vMin == mv && vBet == mb) | packageError);
                if (!ctrlUpToDate)
                {
                    VEXIQCDCLibWrapper.LogInfo(string.Format("Controller out of date. Current Version: {0}.{1} New Version: {2}.{3}", mv, mb, vMin, vBet));
                    ret = false;
                }

                // Defaults to true, so a non-Smart radio, a missing radio or a package error
                // leaves the controller radio shown as current.
                bool cntrRadUpToDate = true;
                // The true flag selects the controller radio. This overwrites curRadioType, which
                // is safe here because the brain image above has already used the brain radio
                // type.
                if (VEXIQCDCLibWrapper.GetRadioInfo(out curRadioType, out mv, out mb, out needUpdate, true)
                    && !packageError && (curRadioType == VEXIQCDCLibWrapper.RadioType.Radio_Smart))
                {
                    vFileParse.GetDeviceInfo(VEXIQCDCLibWrapper.DeviceID.IQ_SMARTRADIO, out dummy, out vMaj, out vMin, out vBet);
                    cntrRadUpToDate = vMin == mv && vBet == mb;
                    if (!cntrRadUpToDate)
                    {
                        VEXIQCDCLibWrapper.LogInfo(string.Format("Controller Smart radio out of date. Current Version: {0}.{1} New Version: {2}.{3}", mv, mb, vMin, vBet));
                        ret = false;
                    }
                }
                if (advancedMode)
                {
                    // The controller radio port flashes the controller radio part and the
                    // controller port the controller.
                    pbController.Image = GetImageFromCntrRadioIQ(curRadioType, ((int)VEXIQCDCLibWrapper.DevicePorts.DEV_PORT_CONT_RADIO == dldPort) ? statusFlashToggle : cntrRadUpToDate, ((int)VEXIQCDCLibWrapper.DevicePorts.DEV_PORT_CONT == dldPort) ? statusFlashToggle : ctrlUpToDate);
                }

            }
            else if (advancedMode)
            {
                // No controller: the controller picture is emptied instead of showing stale state.
                pbController.Image = null;
            }

            // The tether notice follows devInfo.RadioConnection on every check, in any mode.
            lblTetherRequired.Visible = devInfo.RadioConnection;

            //foce cleanup
            System.GC.Collect();

            // Callers such as checkDeviceUpToDate use this result; UpadateStatus ignores it and
            // calls only for the redraw.
            return ret;
        }

        /// <summary>
        /// Picks the controller picture from the controller radio type and sets its tooltip to name
        /// the installed radio. Only the Smart radio case uses radioUpToDate. For example a Smart
        /// radio with a current controller and an outdated radio returns
        /// green_controller_blue_radio.
        /// </summary>
        private Image GetImageFromCntrRadioIQ(VEXIQCDCLibWrapper.RadioType rType, bool radioUpToDate, bool cntrUpToDate)
        {
            switch (rType)
            {
                case VEXIQCDCLibWrapper.RadioType.Radio_Smart:
                    {
                        SetTooltip(pbController, string.Format("{0} {1} {2}", Properties.Resources.strController, Properties.Resources.strSmartRadio, Properties.Resources.strInstalled));
                        if (cntrUpToDate)
                        {
                            return radioUpToDate ? Properties.Resources.controller_greenblue : Properties.Resources.green_controller_blue_radio;
                        }
                        else
                        {
                            return radioUpToDate ? Properties.Resources.yellow_controller_blue_radio : Properties.Resources.controller_yellowblue;
                        }
                    }
                // For 900 MHz and 2.4 GHz radios the image depends on the controller flag alone.
                case VEXIQCDCLibWrapper.RadioType.Radio900:
                    SetTooltip(pbController, string.Format("{0} {1} {2}", Properties.Resources.strController, Properties.Resources.str900MHzRadio, Properties.Resources.strInstalled));
                    return cntrUpToDate ? Properties.Resources.controller_greengray : Properties.Resources.yellow_controller_gray_radio;
                case VEXIQCDCLibWrapper.RadioType.Radio_2400:
                    SetTooltip(pbController, string.Format("{0} {1} {2}", Properties.Resources.strController, Properties.Resources.str24GHzRadio, Properties.Resources.strInstalled));
                    return cntrUpToDate ? Properties.Resources.controller_greenblack : Properties.Resources.yellow_controller_black_radio;
                // RadioUnknown and any other value land here and get the no-radio tooltip and
                // images.
                default:
                    SetTooltip(pbController, string.Format("{0} {1} {2}", Properties.Resources.strController, Properties.Resources.strNoRadio, Properties.Resources.strInstalled));
                    return cntrUpToDate ? Properties.Resources.greencontroller_no_radio : Properties.Resources.yellowcontroller_no_radio;
            }
        }

        /// <summary>
        /// Same selection as the controller helper, with isV2 choosing between two sets of brain
        /// artwork. The tooltip is applied to both the brain picture and the advanced-screen label.
        /// Only the Smart radio case looks at radioUpToDate.
        /// </summary>
        private Image GetImageFromBrainRadioIQ(VEXIQCDCLibWrapper.RadioType rType, bool radioUpToDate, bool brainUpToDate, bool isV2)
        {
            // Built once per case so both controls receive the same text.
            string s = string.Empty;
            switch (rType)
            {
                case VEXIQCDCLibWrapper.RadioType.Radio_Smart:
                    {
                        s = string.Format("{0} {1} {2}", Properties.Resources.strRobotBrain, Properties.Resources.strSmartRadio, Properties.Resources.strInstalled);
                        SetTooltip(pbAdvBrain, s);
                        SetTooltip(lblAdvancedScreen, s);
                        if (brainUpToDate)
                        {
                            return radioUpToDate ? (isV2 ? Properties.Resources.brain_iqblue_greenblue : Properties.Resources.brain_greenblue) : (isV2 ? Properties.Resources.greenbrain_blueiq_yellowblueradio : Properties.Resources.greenbrain_yellowblueradio);
                        }
                        else
                        {
                            return radioUpToDate ? (isV2 ? Properties.Resources.yellowbrain_blueiq_greenradio : Properties.Resources.yellowbrain_greenblueradio) : (isV2 ? Properties.Resources.brain_iqblue_yellowblue : Properties.Resources.brain_yellowblue);
                        }
                    }

                // 900 MHz and 2.4 GHz radios are drawn from brain status and hardware version
                // only.
                case VEXIQCDCLibWrapper.RadioType.Radio900:
                    s = string.Format("{0} {1} {2}", Properties.Resources.strRobotBrain, Properties.Resources.str900MHzRadio, Properties.Resources.strInstalled);
                    SetTooltip(pbAdvBrain, s);
                    SetTooltip(lblAdvancedScreen, s);
                    if (brainUpToDate)
                        return isV2 ? Properties.Resources.brain_iqblue_greengray : Properties.Resources.brain_greengray;
                    else
                        return isV2 ? Properties.Resources.yellowbrain_blueiq_grayradio : Properties.Resources.yellowbrain_grayradio;
                case VEXIQCDCLibWrapper.RadioType.Radio_2400:
                    s = string.Format("{0} {1} {2}", Properties.Resources.strRobotBrain, Properties.Resources.str24GHzRadio, Properties.Resources.strInstalled);
                    SetTooltip(pbAdvBrain, s);
                    SetTooltip(lblAdvancedScreen, s);
                    if (brainUpToDate)
                        return isV2 ? Properties.Resources.brain_iqblue_greenblack : Properties.Resources.brain_greenblack;
                    else
                        return isV2 ? Properties.Resources.yellowbrain_blueiq_blackradio : Properties.Resources.yellowbrain_blackradio;
                // Any radio type not matched above, including RadioUnknown, gets the no-radio
                // brain images.
                default:
                    s = string.Format("{0} {1} {2}", Properties.Resources.strRobotBrain, Properties.Resources.strNoRadio, Properties.Resources.strInstalled);
                    SetTooltip(pbAdvBrain, s);
                    SetTooltip(lblAdvancedScreen, s);
                    if (brainUpToDate)
                        return isV2 ? Properties.Resources.brain_iqblue_greenwhite : Properties.Resources.brain_greenwhite;
                    else
                        return isV2 ? Properties.Resources.yellowbrain_blueiq_whiteradio : Properties.Resources.yellowbrain_whiteradio;
            }
        }



        /// <summary>
        /// A boot-mode device on a non-empty port always returns the unknown-device image, whatever
        /// needUpdate says. Otherwise the image comes from the type: blue while the brain itself is
        /// downloading, yellow when needUpdate is set, green otherwise.
        /// </summary>
        private Image GetImageForDev(VEXIQCDCLibWrapper.DeviceID devID, bool needUpdate, bool bootMode)
        {

            if (bootMode && (devID != VEXIQCDCLibWrapper.DeviceID.IQ_EMPTY))
            {
                return Properties.Resources.unknown_device;
            }
            // DEV_PORT_BRAIN is the dldPort value that marks the brain itself, so these devices
            // show blue only while the brain downloads.
            int activePort = (int)VEXIQCDCLibWrapper.DevicePorts.DEV_PORT_BRAIN;
            // IQ_EMPTY has no case, so an empty port, even in boot mode, falls through to null.
            switch (devID)
            {
                // The bumper has no yellow image; needUpdate is ignored for it.
                case VEXIQCDCLibWrapper.DeviceID.IQ_BUMPER:
                    return (activePort == dldPort) ? Properties.Resources.bumper_blue_3 : Properties.Resources.bumper_green_3;

                case VEXIQCDCLibWrapper.DeviceID.IQ_GYRO:
                    if (needUpdate)
                    {
                        return (activePort == dldPort) ? Properties.Resources.gyro_blue_2 : Properties.Resources.gyro_yellow_2;
                    }
                    return (activePort == dldPort) ? Properties.Resources.gyro_blue_2 : Properties.Resources.gyro_green_2;

                case VEXIQCDCLibWrapper.DeviceID.IQ_LED:
                    if (needUpdate)
                    {
                        return (activePort == dldPort) ? Properties.Resources.touchled_blue_2 : Properties.Resources.touchled_yellow_2;
                    }
                    return (activePort == dldPort) ? Properties.Resources.touchled_blue_2 : Properties.Resources.touchled_green_2;

                case VEXIQCDCLibWrapper.DeviceID.IQ_MOTOR:
                    if (needUpdate)
                    {
                        return (activePort == dldPort) ? Properties.Resources.motor_blue_2 : Properties.Resources.motor_yellow_2;
                    }
                    return (activePort == dldPort) ? Properties.Resources.motor_blue_2 : Properties.Resources.motor_green_2;

                case VEXIQCDCLibWrapper.DeviceID.IQ_RGB:
                    if (needUpdate)
                    {
                        return (activePort == dldPort) ? Properties.Resources.colorsensor_blue_2 : Properties.Resources.colorsensor_yellow_2;
                    }
                    return (activePort == dldPort) ? Properties.Resources.colorsensor_blue_2 : Properties.Resources.colorsensor_green_2;

                case VEXIQCDCLibWrapper.DeviceID.IQ_SONAR:
                    if (needUpdate)
                    {
                        return (activePort == dldPort) ? Properties.Resources.distancesensor_blue_2 : Properties.Resources.distancesensor_yellow_2;
                    }
                    return (activePort == dldPort) ? Properties.Resources.distancesensor_blue_2 : Properties.Resources.distancesensor_green_2;
            }

            // Null tells the caller to hide that port's picture box.
            return null;
        }

        private bool isCurrentSysVersionGood(VEXIQCDCLibWrapper.DeviceInfo devInfo)
        {
            if (currentMajor == 0)
            {
                return true;
            }
            return ((currentBeta == devInfo.BetaVersion) && (currentBuild == devInfo.BuildVersion) && (currentMinor == devInfo.MinorVersion) && (currentMajor == devInfo.MajorVersion));
        }
        /// <summary>
        /// Combines three checks: the brain system version, the package comparison of port devices,
        /// radios and controller, and the brain's own count of devices needing an update. The
        /// package comparison is the left operand of &amp;&amp;, so it runs and redraws even when
        /// the system version is already out of date.
        /// </summary>
        private bool checkDeviceUpToDate(VEXIQCDCLibWrapper.DeviceInfo devInfo)
        {
            bool ret = isCurrentSysVersionGood(devInfo);
            if (!ret)
            {
                VEXIQCDCLibWrapper.LogInfo(string.Format("System Version out of date: Current: {0}.{1}.{2}.{3} New: {4}.{5}.{6}.{7}",
                    currentMajor,
                    currentMinor,
                    currentBuild,
                    currentBeta,
                    devInfo.MajorVersion,
                    devInfo.MinorVersion,
                    devInfo.BuildVersion,
                    devInfo.BetaVersion));
            }
            // Taken from the brain itself, independent of the package comparison.
            int needs = VEXIQCDCLibWrapper.GetSensorsToUpdateCount();
            if (needs > 0)
            {
                VEXIQCDCLibWrapper.LogInfo(string.Format("Brain says {0} sensors are out of date.", needs));
            }
            return (checkDeviceVersionsToFile(currentFWFile) && (needs == 0)) & ret;
        }

        #region Event Handlers

        /// <summary>
        /// In the lost-power states the timer tick does nothing, matching the early return in
        /// checkDeviceVersionsToFile.
        /// </summary>
        private void StatusTimer_Tick(object sender, EventArgs e)
        {
            
            if ((state != UIState.V2AdvLostPower) && (state != UIState.V1AdvLostPower))
            {
                UpadateStatus();
            }
        }
        /// <summary>
        /// Runs once per status timer tick while an update is in progress. It reads progress,
        /// download state and the active port from the wrapper, then redraws through
        /// checkDeviceVersionsToFile.
        /// </summary>
        private void UpadateStatus()
        {
            int p = VEXIQCDCLibWrapper.GetProgressValue();
            // This local shadows the form's UIState field and holds the download state only.
            VEXIQCDCLibWrapper.DownloadState state = VEXIQCDCLibWrapper.GetDldState();
            // ProgressBar.Value throws when set outside Minimum..Maximum, so out-of-range readings
            // are dropped and the bars keep their last value.
            if ((p >= progBrainUpdate.Minimum) && (p <= progBrainUpdate.Maximum))
            {
                // The chained assignment keeps the simple-screen and advanced-screen bars in step.
                progAdvBrainUpdate.Value = progBrainUpdate.Value = p;
            }
            
            // Once a V1 device download is seen, updateOverride stays set here and keeps the brain
            // drawn as current.
            if (state == VEXIQCDCLibWrapper.DownloadState.DLD_V1_DEVICES)
            {
                updateOverride = true;
            }
            // The port number is compared with i and the DevicePorts values in the drawing code to
            // decide which part flashes.
            dldPort = VEXIQCDCLibWrapper.GetCurrentDownloadPort();
            // Flipping on every tick is what makes the active port's image alternate.
            statusFlashToggle = !statusFlashToggle;
            checkDeviceVersionsToFile(currentFWFile);
            lblAdvancedScreen.Text = Properties.Resources.strUpdateingRenteRo;
        }

        /// <summary>
        /// The text-UI button starts the update with false and the graphical-UI button with true.
        /// </summary>
        private void cmdTextUI_Click(object sender, EventArgs e)
        {
            StartUpdate(false);
        }

        private void cmdGraphicalUI_Click(object sender, EventArgs e)
        {
            StartUpdate(true);
        }

        /// <summary>
        /// Dispatches on the current UIState; states not listed here make the button do nothing.
        /// </summary>
        private void cmdMainButton_Click(object sender, EventArgs e)
        {
            if (state == UIState.V1NeedsUpdate)
            {
                StartUpdate(false);
            }
            else if ((state == UIState.V2NeedsUpdate)||(state == UIState.V2UpToDate))
            {
                // For V2 devices the package must hold firmware for the hardware version before
                // the UI-selection screen is shown.
                if (!ValidateFWFile(devInfo.HarwareVersion == 2, currentFWFile))
                {
                    MessageBox.Show("RenteRo file does not contain firmware for this device. Please contact support.");
                    VEXIQCDCLibWrapper.LogError(string.Format("Could not install file: {0} Error: {1}", currentFWFile, "File does not exist."));
                    return;
                }
                state = UIState.V2SelectUI;
                UpdateUI();
            }
            else if (state == UIState.V1UpToDate)
            {
                // When a V1 brain is current, the button clears the device images and asks the
                // brain to reset its sensors.
                hideDevices();
                VEXIQCDCLibWrapper.ResetSensors();
            }
            else if (state == UIState.NoWeb)
            {
                // retryTimer may be null, so it is only stopped when one exists.
                if (retryTimer != null)
                {
                    retryTimer.Stop();
                }
                state = UIState.ConnectDevice;
                UpdateUI();
            }
            else if (state == UIState.UtilNeedsUpdate)
            {
                downloadUpdateFile();
            }
            else if (state == UIState.UtilUpdateDownloading)
            {
                // Cancels the utility download in progress and goes back to waiting for a device.
                VEXDownloader.AbortDownload();
                state = UIState.ConnectDevice;
                UpdateUI();
            }
            else if (state == UIState.DownloadError)
            {
                state = UIState.ConnectDevice;
                UpdateUI();
            }

        }

        /// <summary>
        /// Any dialog result other than Cancel is treated as a login attempt. The product code
        /// built from product ID and hardware version selects which private beta catalogs are
        /// synced and listed. On sync failure a message is shown and the unlock link is made
        /// visible again.
        /// </summary>
        private void lblUnlock_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            frmLogin f = new frmLogin() { StartPosition = FormStartPosition.CenterParent };
            if (f.ShowDialog(this) != DialogResult.Cancel)
            {
                if (syncPrivateBetaCatalogs(VEXProducts.GetProdCode(this.devInfo.ProductID, devInfo.HarwareVersion)))
                {
                    fillPrivateBetaGrid(VEXProducts.GetProdCode(this.devInfo.ProductID, devInfo.HarwareVersion));
                }
                else
                {
                    MessageBox.Show(this, Properties.Resources.strLoginFailed);
                    lblUnlock.Visible = true;
                }
            }
            // A form shown with ShowDialog is not disposed on close, so it is disposed here.
            f.Dispose();
        }

        /// <summary>
        /// Lets the user pick a .rentero package and saves the choice into the path box and the
        /// FWPath setting.
        /// </summary>
        private void cmdBrowse_Click(object sender, EventArgs e)
        {
            OpenFileDialog o = new OpenFileDialog();
            
            // With no saved path the dialog opens on the desktop; otherwise it preselects the last
            // chosen file.
            if (string.IsNullOrEmpty(Properties.Settings.Default.FWPath))
            {
                o.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Desktop);
            }
            else
            {
                o.FileName = Properties.Settings.Default.FWPath;
            }

            o.Filter = "RENTERO Files (*.rentero) | *.rentero;";
            if (o.ShowDialog(this) == DialogResult.OK)
            {
                // The chained assignment updates the path box and the setting, which is saved at
                // once so it persists.
                Properties.Settings.Default.FWPath = txtRenteRoPath.Text = o.FileName;
                Properties.Settings.Default.Save();
            }
        }

        /// <summary>
        /// Installs a package chosen by hand. It returns silently when the file is missing or not
        /// valid for this hardware version.
        /// </summary>
        private void cmdInstallRenteRo_Click(object sender, EventArgs e)
        {
            if (!System.IO.File.Exists(txtRenteRoPath.Text))
            {
                return;
            }
            if (!ValidateFWFile(devInfo.HarwareVersion == 2, txtRenteRoPath.Text))
            {
                return;
            }
            // The chosen file becomes the current firmware file before either update path starts.
            setLatestFWFileFromFile(txtRenteRoPath.Text);
            // Hardware version 2 goes to the UI-selection screen first; other hardware starts the
            // update directly with false.
            if (devInfo.HarwareVersion == 2)
            {
                state = UIState.V2SelectUI;
                UpdateUI();
            }
            else
            {
                StartUpdate(false);
            }

        }
        /// <summary>
        /// Clicking the name picture restores the text box to the stored botName.
        /// </summary>
        private void pbBotName_Click(object sender, EventArgs e)
        {
            txtRobotname.Text = botName;
        }

        private void lblState_Click(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// These two buttons switch the wrapper's device download mode on and off.
        /// </summary>
        private void button1_Click(object sender, EventArgs e)
        {
            VEXIQCDCLibWrapper.SetDeviceDownloadMode(true);
        }

        private void button2_Click(object sender, EventArgs e)
        {
            VEXIQCDCLibWrapper.SetDeviceDownloadMode(false);
        }


        #endregion

        /// <summary>
        /// Builds a plain-text report of the brain, its port devices, radios, controller and raw
        /// status words, then shows it in a modal frmInfo that is disposed afterwards.
        /// </summary>
        private void ShowSysDiagnostics()
        {
            StringBuilder s = new StringBuilder();

            s.AppendLine(string.Format("********************VEX {0} System Report*********************", GetProductString(devInfo)));
            s.AppendLine();
            s.AppendLine(string.Format("System Version: {0}", getVersionString(devInfo)));
            s.AppendLine(string.Format("System ID: {0}", devInfo.DeviceID));
            s.AppendLine(string.Format("Hardware Version: {0}", devInfo.HarwareVersion));
            // The UI line is only written for IQ hardware version 2.
            if (devInfo.ProductID == VEXIQCDCLibWrapper.VEX_ProductIDs.VEX_IQ && devInfo.HarwareVersion==2)
            {
                s.AppendLine(string.Format("UI: {0}", devInfo.IsGUI ? "Graphical" : "Text"));
            }
            s.AppendLine();
            s.AppendLine("--- Start Connected Devices ---");
            List<VEXIQCDCLibWrapper.DeviceObject> devs = VEXIQCDCLibWrapper.GetSensorList();
           
            foreach (VEXIQCDCLibWrapper.DeviceObject d in devs)
            {
                // One line per list entry, empty ports included, with mode, update flag and
                // version.beta.
                s.AppendLine(string.Format("Sensor Type: {0} Mode: {1} NeedUpdate: {2} V: {3}.b{4}", d.Type, d.Mode, d.Update, d.Version, d.BetaVersion));
            }
            int cVer;
            int bVer;
            bool needUp;
            VEXIQCDCLibWrapper.RadioType radType;
            // The false and true flags select the brain and controller radio. Return values are
            // ignored, so whatever the out values hold is printed.
            VEXIQCDCLibWrapper.GetRadioInfo(out radType, out cVer, out bVer, out needUp, false);
            s.AppendLine(string.Format("Brain Radio: Type: {0} Minor: {1} Beta: {2} NeedUpdate: {3}", radType, cVer, bVer, needUp));
            VEXIQCDCLibWrapper.GetRadioInfo(out radType, out cVer, out bVer, out needUp, true);
            s.AppendLine(string.Format("Controller Radio: Type: {0} Minor: {1} Beta: {2} NeedUpdate: {3}", radType, cVer, bVer, needUp));
            VEXIQCDCLibWrapper.GetControllerInfo(out cVer, out bVer, out needUp);
            s.AppendLine(string.Format("Controller: Minor: {0} Beta: {1} NeedUpdate: {2}", cVer, bVer, needUp));

            int reqCount = VEXIQCDCLibWrapper.GetSensorsToUpdateCount();
            s.AppendLine(string.Format("Total Devices to update: {0}", reqCount));

            s.AppendLine("--- End Connected Devices ---");
            VEXIQCDCLibWrapper.BrainStatusInfo bInfo = VEXIQCDCLibWrapper.GetStatusInfo();
            s.AppendLine();
            s.AppendLine("--- Start SysStatus ---");
            // Each raw field is printed twice, as hex and as binary via Convert.ToString(value,
            // 2), so individual bits can be read.
            s.AppendLine(string.Format("JoyMajorVersion: {0:X} : {1}", bInfo.JoyMajorVersion, Convert.ToString(bInfo.JoyMajorVersion, 2)));
            s.AppendLine(string.Format("JoyMinorVersion: {0:X} : {1}", bInfo.JoyMinorVersion, Convert.ToString(bInfo.JoyMinorVersion, 2)));
            s.AppendLine(string.Format("SysStatus: {0:X} : {1}", bInfo.SysStatus, Convert.ToString(bInfo.SysStatus, 2)));
            s.AppendLine(string.Format("SysStatus4: {0:X} : {1}", bInfo.SysStatus4, Convert.ToString(bInfo.SysStatus4, 2)));
            s.AppendLine(string.Format("SysStatus3: {0:X} : {1}", bInfo.SysStatus3, Convert.ToString(bInfo.SysStatus3, 2)));
            s.AppendLine(string.Format("lostlinkCntr: {0:X} : {1}", bInfo.lostlinkCntr, Convert.ToString(bInfo.lostlinkCntr, 2)));
            s.AppendLine(string.Format("DeviceStatusMask1: {0:X} : {1}", bInfo.DeviceStatusMask1, Convert.ToString(bInfo.DeviceStatusMask1, 2)));
            s.AppendLine(string.Format("DeviceStatusMask2: {0:X} : {1}", bInfo.DeviceStatusMask2, Convert.ToString(bInfo.DeviceStatusMask2, 2)));
            s.AppendLine(string.Format("DeviceUpdateTotal: {0:X} : {1}", bInfo.DeviceUpdateTotal, Convert.ToString(bInfo.DeviceUpdateTotal, 2)));
            s.AppendLine(string.Format("SysStatus2: {0:X} : {1}", bInfo.SysStatus2, Convert.ToString(bInfo.SysStatus2, 2)));
            s.AppendLine(string.Format("radioId: {0:X} : {1}", bInfo.radioId, Convert.ToString(bInfo.radioId, 2)));
            s.AppendLine(string.Format("PacketNo: {0:X} : {1}", bInfo.PacketNo, Convert.ToString(bInfo.PacketNo, 2)));
            s.AppendLine(string.Format("SysStatus5: {0:X} : {1}", bInfo.SysStatus5, Convert.ToString(bInfo.SysStatus5, 2)));
            s.AppendLine(string.Format("ProgramState: {0:X} : {1}", bInfo.ProgramState, Convert.ToString(bInfo.ProgramState, 2)));
            s.AppendLine(string.Format("NumSRConnections: {0:X} : {1}", bInfo.NumSRConnections, Convert.ToString(bInfo.NumSRConnections, 2)));
            s.AppendLine(string.Format("SR_JS_RSSI: {0:X} : {1}", bInfo.SR_JS_RSSI, Convert.ToString(bInfo.SR_JS_RSSI, 2)));
            s.AppendLine(string.Format("SRBufferFill: {0:X} : {1}", bInfo.SRUserBufferFill, Convert.ToString(bInfo.SRUserBufferFill, 2)));
            // Spare2 and Spare3 are printed under the buffer-fill maximum labels.
            s.AppendLine(string.Format("SRBufferFill_MAX: {0:X} : {1}", bInfo.Spare2, Convert.ToString(bInfo.Spare2, 2)));
            s.AppendLine(string.Format("SRBufferFill_RadioMAX: {0:X} : {1}", bInfo.Spare3, Convert.ToString(bInfo.Spare3, 2)));
            s.AppendLine("--- End SysStatus ---");
            VEXIQCDCLibWrapper.BrainQueryInfoData qInfo = VEXIQCDCLibWrapper.GetQueryInfo();
            s.AppendLine();
            s.AppendLine("--- Query Info ---");
            s.AppendLine(string.Format("JoyMajorVersion: {0:X} : {1}", qInfo.JoyMajorVersion, Convert.ToString(qInfo.JoyMajorVersion, 2)));
            s.AppendLine(string.Format("JoyMinorVersion: {0:X} : {1}", qInfo.JoyMinorVersion, Convert.ToString(qInfo.JoyMinorVersion, 2)));
            s.AppendLine(string.Format("BrainMajorVersion: {0:X} : {1}", qInfo.BrainMajorVersion, Convert.ToString(qInfo.BrainMajorVersion, 2)));
            s.AppendLine(string.Format("BrainMinorVersion: {0:X} : {1}", qInfo.BrainMinorVersion, Convert.ToString(qInfo.BrainMinorVersion, 2)));
            s.AppendLine(string.Format("DeviceUpateTotal: {0:X} : {1}", qInfo.DeviceUpateTotal, Convert.ToString(qInfo.DeviceUpateTotal, 2)));
            // This field is cast to int only for the binary form; the hex form formats it
            // directly.
            s.AppendLine(string.Format("DeviceUpdateType: {0:X} : {1}", qInfo.DeviceUpdateType, Convert.ToString((int)qInfo.DeviceUpdateType, 2)));
            s.AppendLine(string.Format("BootMajorVersion: {0:X} : {1}", qInfo.BootMajorVersion, Convert.ToString(qInfo.BootMajorVersion, 2)));
            s.AppendLine(string.Format("BootMinorVersion: {0:X} : {1}", qInfo.BootMinorVersion, Convert.ToString(qInfo.BootMinorVersion, 2)));
            s.AppendLine(string.Format("BrainStatus: {0:X} : {1}", qInfo.BrainStatus, Convert.ToString(qInfo.BrainStatus, 2)));
            s.AppendLine("--- End Query Info ---");
            // The finished text is passed to frmInfo through its constructor.
            frmInfo i = new frmInfo(s.ToString());
            i.StartPosition = FormStartPosition.CenterParent;
            i.ShowDialog(this);
            i.Dispose();

        }

        /// <summary>
        /// Gives the product name used in the report header: IQ, EDR V5, or an empty string for any
        /// other product ID.
        /// </summary>
        private object GetProductString(VEXIQCDCLibWrapper.DeviceInfo devInfo)
        {
            switch (devInfo.ProductID)
            {
                case VEXIQCDCLibWrapper.VEX_ProductIDs.VEX_IQ:
                    return "IQ";
                case VEXIQCDCLibWrapper.VEX_ProductIDs.VEX_V5:
                    return "EDR V5";

            }

            return "";
        }
    }
}
