/*
 * Rebuilds the form's one window for the screen named by the state field. It shows, hides, moves,
 * resizes and relabels a fixed set of controls in one switch, with a case for each screen or for
 * each V1/V2 pair of screens. Before the switch, every call shows the numeric state, stops the
 * shared flash timer and clears minStateTimeSec, so only cases that restart the timer or set a
 * minimum keep them. Connection, download and helper-update screens use a tall main panel. Device
 * screens put panel1 above a lower main panel or the advanced panel and read devInfo, currentMajor
 * and myCatalog. Any property a case leaves untouched keeps the previous screen's value, and after
 * the switch pending window messages are pumped and a collection is forced.
 */
using System;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;

namespace elriLix
{
    public partial class frmMiniMainForm : Form
    {
        /// <summary>
        /// Every case writes control properties directly; only the device-timer start in
        /// ConnectDevice goes through Invoke. A state with no case below still gets the common
        /// steps before and after the switch: the state label, the stopped flash timer, the zeroed
        /// minimum time, DoEvents and GC.Collect.
        /// </summary>
        private void UpdateUI_()
        {
            // Shows the state's underlying integer after a p, so a state whose value is 7 shows
            // p7. It is written before the switch so that even a state with no case gets a visible
            // number.
            lblState.Text = "p" + ((int)state);

            // Stopping first means the flash timer is left running only by the five cases that
            // start it again: WebSearch, ConnectDevice, ConnectErrorMultDevs, ConnectErrorReplug
            // and DownloadError. Every other screen ends with it stopped. The null check covers
            // calls made before any of those cases has created the timer.
            if (flashTimer != null && flashTimer.Enabled == true)
                flashTimer.Stop();

            // Reset on every call so that a minimum display time applies only to the screen that
            // sets one. DocumentsDownloading and UtilUpdateDownloading set 3 seconds and
            // RenteRoDownloading sets 2, each together with stateStartTime.
            minStateTimeSec = 0;

            // Cases are chosen straight from the state field. V1 and V2 variants share one case
            // body and pick their text inside it with state == checks. There is no default, so an
            // unlisted state changes nothing here.
            switch (state)
            {
                // Checking-for-updates screen. The main panel holds only the flashing picture and
                // the info panel shows the checking message, with no main button, Continue button
                // or progress bar.
                case UIState.WebSearch:
                    {
                        // Continue and the info button are not reset before the switch, so each
                        // case hides or shows them itself. RenteRoDownloading is the only case
                        // that leaves cmdInfoButton as it was.
                        cmdInfoButton.Visible = false;
                        cmdContinue.Visible = false;       

                        // Only the main panel is shown. panel1 and the advanced panels are turned
                        // on only by the device screens, so the connection screens hide them.
                        pnMainPanel.Visible = true;
                        pnAdvanced.Visible = false;
                        pnAdvancedInfo.Visible = false;
                        panel1.Visible = false;

                        // Tall layout: the main panel starts at 7,7 and is 337 high, ending at 344
                        // in the units passed to getpointScaled, just above pnInfo at 350. Only
                        // the height changes; the width stays as designed.
                        pnMainPanel.Location = new Point(getpointScaled(7), getpointScaled(7));
                        pnMainPanel.Size = new Size(pnMainPanel.Size.Width, getpointScaled(337));
                        // The 624x486 background goes with the tall 337 panel; the short device
                        // layout switches to the 624x416 one.
                        pnMainPanel.BackgroundImage = new Bitmap(Properties.Resources._624x486_blue_bg);
                        lblScreen.Visible = false;

                        // The picture's previous image is disposed before the flashing bitmap
                        // replaces it. This is the only case in the method that disposes the old
                        // image.
                        pbMainImage.Image.Dispose();
                        pbMainImage.Image = new Bitmap(Properties.Resources.computer_connect_internet_flash);

                        // Marks that the running flash timer belongs to the checking screen. The
                        // device-connection and download-error screens set this flag false when
                        // they start the same timer.
                        showingFlashScreen = true;

                        cmdMainButton.Visible = false;
                        
                        // 225 - 22 is evaluated first, so getpointScaled receives 203. The info
                        // panel then spans 350 to 553 in those units, the same bottom edge the
                        // advanced screens reach with 401 + 152.
                        pnInfo.Size = new Size(pnInfo.Size.Width, getpointScaled(225-22));
                        pnInfo.Location = new Point(getpointScaled(7), getpointScaled(350));
                        lblInfo1.Text = Properties.Resources.strCheckingForUpdates;
                        // Cleared so that no second line from an earlier screen stays under the
                        // checking message.
                        lblInfo2.Text = string.Empty;
                        lblInfo2.TextAlign = ContentAlignment.TopCenter;
                        // Centres the label in pnInfo. For example, a panel 610 wide and a label
                        // 400 wide give 305 - 200 = 105, as both widths are already in pixels.
                        lblInfo2.Location = new Point((pnInfo.Width / 2) - (lblInfo2.Width / 2), lblInfo2.Location.Y);
                        // Neither progress bar is shown, since nothing on this screen reports
                        // progress.
                        progBar.Visible = false;
                        progBrainUpdate.Visible = false;
                        
                        // The interface-choice buttons and screenshots are shown only by
                        // V2SelectUI. They are hidden here, while the advanced cases and
                        // RenteRoDownloading leave them as they are.
                        cmdTextUI.Visible = false;
                        cmdGraphicalUI.Visible = false;
                        pbLeftScreenShot.Visible = false;
                        pbRightScreenShot.Visible = false;

                        pbMainImage.Visible = true;
                        pnPublicBetas.Visible = false;
                        pnPrivateBetas.Visible = false;

                        // The timer is created on first use with a 750 ms interval, and its Tick
                        // handler is attached then. Because creation is guarded by the null check,
                        // the later cases that repeat this block reuse the same timer and never
                        // attach FlashTimer_Tick a second time.
                        if (flashTimer == null)
                        {
                            flashTimer = new System.Windows.Forms.Timer();
                            flashTimer.Interval = 750;
                            flashTimer.Tick += FlashTimer_Tick;
                        }
                        // The timer was either stopped at the top of the method or has just been
                        // created, so this starts it afresh. The first tick then comes a full 750
                        // ms after the screen is set up.
                        if (flashTimer.Enabled == false)
                            flashTimer.Start();

                        // The choose-file panel is shown only by the advanced file-choice screen.
                        pnChooseOSFile.Visible = false;

                        // Only WebSearch and NoWeb set cmdProxy.Enabled to true, and only
                        // DocumentsDownloading sets it false. Every other case leaves the enabled
                        // state as the previous screen left it while still updating the text. Here
                        // the text is always the proxy-settings label, whatever the catalog's
                        // connection.
                        cmdProxy.Text = Properties.Resources.strProxySettings;
                        cmdProxy.Enabled = true;
                        // lblTetherRequired is only ever hidden in this method, never shown, and
                        // the Advanced button stays hidden on every connection screen.
                        llReleaseNotes.Visible = false;
                        cmdAdvanced.Visible = false;
                        lblTetherRequired.Visible = false;
                    }
                    break;
                // Offline screen, with the not-connected picture and a centred main button whose
                // label offers to continue offline.
                case UIState.NoWeb:
                    {
                        cmdInfoButton.Visible = false;

                        cmdContinue.Visible = false;

                        pnMainPanel.Visible = true;
                        pnAdvanced.Visible = false;
                        pnAdvancedInfo.Visible = false;
                        panel1.Visible = false;

                        pnMainPanel.Location = new Point(getpointScaled(7), getpointScaled(7));
                        pnMainPanel.Size = new Size(pnMainPanel.Size.Width, getpointScaled(337));
                        pnMainPanel.BackgroundImage = new Bitmap(Properties.Resources._624x486_blue_bg);
                        lblScreen.Visible = false;

                        pbMainImage.Image = new Bitmap(Properties.Resources.computer_not_connected);

                        // Centres the button across the panel. Division binds before subtraction,
                        // so a panel 610 wide and a button 150 wide give 305 - 75 = 230. Only the
                        // y of 292 passes through getpointScaled.
                        cmdMainButton.Location = new Point((pnMainPanel.Width / 2) - cmdMainButton.Width / 2, getpointScaled(292));
                        cmdMainButton.Text = Properties.Resources.strContinueOffline;

                        // The main button is shown here, unlike on the checking screen, because it
                        // carries the continue-offline choice.
                        cmdMainButton.Visible = true;

                        pnInfo.Size = new Size(pnInfo.Size.Width, getpointScaled(225-22));
                        pnInfo.Location = new Point(getpointScaled(7), getpointScaled(350));
                        lblInfo1.Text = Properties.Resources.strInternetReq1;
                        // The second line is written only when currentMajor is nonzero. With
                        // currentMajor at 0, lblInfo2 keeps whatever text the previous screen left
                        // before it is re-centred.
                        if (currentMajor != 0)
                            lblInfo2.Text = Properties.Resources.strInternetReq2;
                        lblInfo2.TextAlign = ContentAlignment.TopCenter;
                        lblInfo2.Location = new Point((pnInfo.Width / 2) - (lblInfo2.Width / 2), lblInfo2.Location.Y);
                        progBar.Visible = false;
                        progBrainUpdate.Visible = false;

                        cmdTextUI.Visible = false;
                        cmdGraphicalUI.Visible = false;
                        pbLeftScreenShot.Visible = false;
                        pbRightScreenShot.Visible = false;

                        pbMainImage.Visible = true;
                        pnPublicBetas.Visible = false;
                        pnPrivateBetas.Visible = false;

                        pnChooseOSFile.Visible = false;

                        cmdProxy.Text = Properties.Resources.strProxySettings;
                        cmdProxy.Enabled = true;
                        llReleaseNotes.Visible = false;
                        cmdAdvanced.Visible = false;
                        lblTetherRequired.Visible = false;
                    }
                    break;
                // Help-documents download screen, with a centred Cancel button, the general
                // progress bar and a three-second minimum display time.
                case UIState.DocumentsDownloading:
                    {
                        cmdInfoButton.Visible = false;

                        cmdContinue.Visible = false;

                        pnMainPanel.Visible = true;
                        pnAdvanced.Visible = false;
                        pnAdvancedInfo.Visible = false;
                        panel1.Visible = false;

                        pnMainPanel.Location = new Point(getpointScaled(7), getpointScaled(7));
                        pnMainPanel.Size = new Size(pnMainPanel.Size.Width, getpointScaled(337));
                        pnMainPanel.BackgroundImage = new Bitmap(Properties.Resources._624x486_blue_bg);
                        lblScreen.Visible = false;

                        // The connected-internet picture is shared by the documents and
                        // helper-update screens; the flashing variant is used only while checking.
                        pbMainImage.Image = new Bitmap(Properties.Resources.computer_connect_internet);

                        cmdMainButton.Location = new Point((pnMainPanel.Width / 2) - cmdMainButton.Width / 2, getpointScaled(292));
                        // The same centred main button becomes Cancel while this download runs.
                        cmdMainButton.Text = Properties.Resources.strCancel;
                        cmdMainButton.Visible = true;

                        pnInfo.Size = new Size(pnInfo.Size.Width, getpointScaled(225-22));
                        pnInfo.Location = new Point(getpointScaled(7), getpointScaled(350));
                        lblInfo1.Text = Properties.Resources.strDownloadingHelpDocuments;
                        lblInfo2.Text = string.Empty;
                        lblInfo2.TextAlign = ContentAlignment.TopCenter;
                        lblInfo2.Location = new Point((pnInfo.Width / 2) - (lblInfo2.Width / 2), lblInfo2.Location.Y);
                        progBar.Visible = true;
                        // Centres progBar under the text with the same half-width formula used for
                        // lblInfo2, keeping its designed y.
                        progBar.Location = new Point((pnInfo.Width / 2) - (progBar.Width / 2), progBar.Location.Y);
                        progBrainUpdate.Visible = false;
                        
                        cmdTextUI.Visible = false;
                        cmdGraphicalUI.Visible = false;
                        pbLeftScreenShot.Visible = false;
                        pbRightScreenShot.Visible = false;

                        pbMainImage.Visible = true;
                        pnPublicBetas.Visible = false;
                        pnPrivateBetas.Visible = false;

                        pnChooseOSFile.Visible = false;

                        // Shows strOffline when a catalog exists and reports a connection,
                        // otherwise strProxySettings. The && stops evaluation when myCatalog is
                        // null, so HaveConnection is never read on a null catalog.
                        cmdProxy.Text = myCatalog != null && myCatalog.HaveConnection ? Properties.Resources.strOffline : Properties.Resources.strProxySettings;
                        // Disabled while the download runs. In this method, only the WebSearch and
                        // NoWeb screens enable it again.
                        cmdProxy.Enabled = false;

                        // Records the entry time beside a three-second minimum. The top of the
                        // next call zeroes minStateTimeSec, while stateStartTime keeps this value
                        // until another downloading screen overwrites it.
                        stateStartTime = DateTime.Now;
                        minStateTimeSec = 3;
                        llReleaseNotes.Visible = false;
                        cmdAdvanced.Visible = false;
                        lblTetherRequired.Visible = false;
                    }
                    break;
                // Helper-update-available screen: a Download button at the left and a Continue
                // button mirrored at the right, with no progress bar.
                case UIState.UtilNeedsUpdate:
                    {
                        cmdInfoButton.Visible = false;

                        pnMainPanel.Visible = true;
                        pnAdvanced.Visible = false;
                        pnAdvancedInfo.Visible = false;
                        panel1.Visible = false;

                        pnMainPanel.Location = new Point(getpointScaled(7), getpointScaled(7));
                        pnMainPanel.Size = new Size(pnMainPanel.Size.Width, getpointScaled(337));
                        pnMainPanel.BackgroundImage = new Bitmap(Properties.Resources._624x486_blue_bg);
                        lblScreen.Visible = false;

                        pbMainImage.Image = new Bitmap(Properties.Resources.computer_connect_internet);

                        // Download sits at a fixed scaled x of 40 instead of being centred,
                        // pairing with the mirrored Continue button below.
                        cmdMainButton.Location = new Point(getpointScaled(40), getpointScaled(292));
                        cmdMainButton.Text = Properties.Resources.strDownload;
                        cmdMainButton.Visible = true;

                        // Continue mirrors Download: its x is the panel width minus 40 minus the
                        // button width, with only the 40 scaled. For example, 610 - 40 - 120 = 450.
                        cmdContinue.Location = new Point(pnMainPanel.Size.Width - getpointScaled(40) - cmdContinue.Size.Width, getpointScaled(292));
                        cmdContinue.Text = Properties.Resources.strContiue;
                        cmdContinue.Visible = true;

                        // The info area keeps the same 203-unit height at 350 as the other
                        // tall-layout screens.
                        pnInfo.Size = new Size(pnInfo.Size.Width, getpointScaled(225 - 22));
                        pnInfo.Location = new Point(getpointScaled(7), getpointScaled(350));
                        lblInfo1.Text = Properties.Resources.strUpdateAvailUtil;
                        lblInfo2.Text = string.Empty;
                        lblInfo2.TextAlign = ContentAlignment.TopCenter;
                        lblInfo2.Location = new Point((pnInfo.Width / 2) - (lblInfo2.Width / 2), lblInfo2.Location.Y);
                        // No progress bar until the download actually starts on the next screen.
                        progBar.Visible = false;
                        progBrainUpdate.Visible = false;

                        cmdTextUI.Visible = false;
                        cmdGraphicalUI.Visible = false;
                        pbLeftScreenShot.Visible = false;
                        pbRightScreenShot.Visible = false;

                        pbMainImage.Visible = true;
                        pnPublicBetas.Visible = false;
                        pnPrivateBetas.Visible = false;

                        pnChooseOSFile.Visible = false;

                        cmdProxy.Text = myCatalog != null && myCatalog.HaveConnection ? Properties.Resources.strOffline : Properties.Resources.strProxySettings;
                        llReleaseNotes.Visible = false;
                        cmdAdvanced.Visible = false;
                        lblTetherRequired.Visible = false;
                    }
                    break;
                // Helper download in progress: a centred Cancel, the general progress bar and the
                // same three-second minimum as the documents download.
                case UIState.UtilUpdateDownloading:
                    {
                        cmdInfoButton.Visible = false;


                        cmdContinue.Visible = false;

                        pnMainPanel.Visible = true;
                        pnAdvanced.Visible = false;
                        pnAdvancedInfo.Visible = false;
                        panel1.Visible = false;

                        pnMainPanel.Location = new Point(getpointScaled(7), getpointScaled(7));
                        pnMainPanel.Size = new Size(pnMainPanel.Size.Width, getpointScaled(337));
                        pnMainPanel.BackgroundImage = new Bitmap(Properties.Resources._624x486_blue_bg);
                        lblScreen.Visible = false;

                        pbMainImage.Image = new Bitmap(Properties.Resources.computer_connect_internet);

                        cmdMainButton.Location = new Point((pnMainPanel.Width / 2) - cmdMainButton.Width / 2, getpointScaled(292));
                        cmdMainButton.Text = Properties.Resources.strCancel;
                        cmdMainButton.Visible = true;

                        pnInfo.Size = new Size(pnInfo.Size.Width, getpointScaled(225 - 22));
                        pnInfo.Location = new Point(getpointScaled(7), getpointScaled(350));
                        // The first line names the helper download, and the second is cleared.
                        lblInfo1.Text = Properties.Resources.strDownloadingNewUtil;
                        lblInfo2.Text = string.Empty;
                        lblInfo2.TextAlign = ContentAlignment.TopCenter;
                        lblInfo2.Location = new Point((pnInfo.Width / 2) - (lblInfo2.Width / 2), lblInfo2.Location.Y);
                        progBar.Visible = true;
                        // Centred with the same half-width formula as on the documents screen.
                        progBar.Location = new Point((pnInfo.Width / 2) - (progBar.Width / 2), progBar.Location.Y);
                        progBrainUpdate.Visible = false;

                        cmdTextUI.Visible = false;
                        cmdGraphicalUI.Visible = false;
                        pbLeftScreenShot.Visible = false;
                        pbRightScreenShot.Visible = false;

                        pbMainImage.Visible = true;
                        pnPublicBetas.Visible = false;
                        pnPrivateBetas.Visible = false;

                        pnChooseOSFile.Visible = false;

                        cmdProxy.Text = myCatalog != null && myCatalog.HaveConnection ? Properties.Resources.strOffline : Properties.Resources.strProxySettings;

                        // Same entry-time and three-second pair as the documents download.
                        // cmdProxy.Enabled is left in whatever state it already had.
                        stateStartTime = DateTime.Now;
                        minStateTimeSec = 3;
                        llReleaseNotes.Visible = false;
                        cmdAdvanced.Visible = false;
                        lblTetherRequired.Visible = false;
                    }
                    break;
                // Helper download failed. Both error lines are shown and the Download and Continue
                // pair from the update-available screen returns, so the download can be chosen
                // again or skipped.
                case UIState.UtilUpdateDownloadingError:
                    {
                        cmdInfoButton.Visible = false;

                        pnMainPanel.Visible = true;
                        pnAdvanced.Visible = false;
                        pnAdvancedInfo.Visible = false;
                        panel1.Visible = false;

                        pnMainPanel.Location = new Point(getpointScaled(7), getpointScaled(7));
                        pnMainPanel.Size = new Size(pnMainPanel.Size.Width, getpointScaled(337));
                        pnMainPanel.BackgroundImage = new Bitmap(Properties.Resources._624x486_blue_bg);
                        lblScreen.Visible = false;

                        pbMainImage.Image = new Bitmap(Properties.Resources.computer_connect_internet);

                        cmdMainButton.Location = new Point(getpointScaled(40), getpointScaled(292));
                        cmdMainButton.Text = Properties.Resources.strDownload;
                        cmdMainButton.Visible = true;

                        cmdContinue.Location = new Point(pnMainPanel.Size.Width - getpointScaled(40) - cmdContinue.Size.Width, getpointScaled(292));
                        cmdContinue.Text = Properties.Resources.strContiue;
                        cmdContinue.Visible = true;

                        pnInfo.Size = new Size(pnInfo.Size.Width, getpointScaled(225 - 22));
                        pnInfo.Location = new Point(getpointScaled(7), getpointScaled(350));
                        // Two dedicated error strings fill both info lines, so nothing from the
                        // download screen remains.
                        lblInfo1.Text = Properties.Resources.strUtilUpdateDldError;
                        lblInfo2.Text = Properties.Resources.strUtilUpdateDldError2;
                        lblInfo2.TextAlign = ContentAlignment.TopCenter;
                        lblInfo2.Location = new Point((pnInfo.Width / 2) - (lblInfo2.Width / 2), lblInfo2.Location.Y);
                        progBar.Visible = false;
                        progBrainUpdate.Visible = false;

                        cmdTextUI.Visible = false;
                        cmdGraphicalUI.Visible = false;
                        pbLeftScreenShot.Visible = false;
                        pbRightScreenShot.Visible = false;

                        pbMainImage.Visible = true;
                        pnPublicBetas.Visible = false;
                        pnPrivateBetas.Visible = false;

                        pnChooseOSFile.Visible = false;

                        cmdProxy.Text = myCatalog != null && myCatalog.HaveConnection ? Properties.Resources.strOffline : Properties.Resources.strProxySettings;
                        llReleaseNotes.Visible = false;
                        cmdAdvanced.Visible = false;
                        lblTetherRequired.Visible = false;
                    }
                    break;
                // Waiting-for-device screen. It leaves advanced mode, resets the Advanced button's
                // label, shows the picture from GetBitmapForState(false), and starts both the
                // flash timer and the device timer.
                case UIState.ConnectDevice:
                    {
                        cmdInfoButton.Visible = false;

                        cmdContinue.Visible = false;

                        pnMainPanel.Visible = true;
                        // SetAdvancedMode(false) runs before the three panels are hidden
                        // explicitly below, so those later assignments decide their visibility
                        // whatever that call changes.
                        SetAdvancedMode(false);
                        // Only this case resets the Advanced button's label; the other error
                        // screens call SetAdvancedMode(false) without it.
                        cmdAdvanced.Text = Properties.Resources.strAdvanced;

                        pnAdvanced.Visible = false;
                        pnAdvancedInfo.Visible = false;
                        panel1.Visible = false;

                        // The picture is hidden while its image and the main panel are changed,
                        // and it is made visible again further down.
                        pbMainImage.Visible = false;

                        pnMainPanel.Location = new Point(getpointScaled(7), getpointScaled(7));
                        pnMainPanel.Size = new Size(pnMainPanel.Size.Width, getpointScaled(337));
                        pnMainPanel.BackgroundImage = new Bitmap(Properties.Resources._624x486_blue_bg);
                        lblScreen.Visible = false;

                        // The connection screens take their picture from GetBitmapForState(false),
                        // while the device screens use GetIQBrainImageForState() instead.
                        pbMainImage.Image = GetBitmapForState(false);

                        cmdMainButton.Visible = false;

                        pnInfo.Size = new Size(pnInfo.Size.Width, getpointScaled(225 - 22));
                        pnInfo.Location = new Point(getpointScaled(7), getpointScaled(350));
                        // DEV_CHECK_NO_DEV means no other kind of device was detected, so the
                        // normal plug-in instructions are shown. Any other value means a different
                        // product was found on USB. In that case lblInfo1 names the product and
                        // the link points to its update website.
                        if (foundOtherDevice == VEXIQCDCLibWrapper.DeviceCheckReturn.DEV_CHECK_NO_DEV)
                        {
                            lblInfo1.Text = Properties.Resources.strConnectViaUSB;
                            // The resource holds the backslash-r-backslash-n pair as literal
                            // characters. Replace turns each such four-character sequence into a
                            // real carriage return and line feed, so the label breaks the line.
                            lblInfo2.Text = Properties.Resources.strNoConnectLn2.Replace("\\r\\n", "\r\n");
                            llReleaseNotes.Visible = false;
                        }
                        else
                        {
                            // Only three device kinds have their own first line. Any other value
                            // that is not DEV_CHECK_NO_DEV leaves lblInfo1 with the previous
                            // screen's text, while still showing the shared second line and the
                            // link.
                            switch (foundOtherDevice)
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
                            // llReleaseNotes is reused for the update-website text. The
                            // update-available screens set its text back to strReleaseNotes before
                            // showing it.
                            llReleaseNotes.Text = Properties.Resources.strVEXEDRUpdateWebsite;
                            llReleaseNotes.Visible = true;
                        }

                        // Alignment and centring run after either branch, so both kinds of text
                        // are placed the same way.
                        lblInfo2.TextAlign = ContentAlignment.TopCenter;
                        lblInfo2.Location = new Point((pnInfo.Width / 2) - (lblInfo2.Width / 2), lblInfo2.Location.Y);
                        progBar.Visible = false;
                        progBrainUpdate.Visible = false;

                        cmdTextUI.Visible = false;
                        cmdGraphicalUI.Visible = false;
                        pbLeftScreenShot.Visible = false;
                        pbRightScreenShot.Visible = false;

                        pbMainImage.Visible = true;
                        pnPublicBetas.Visible = false;
                        pnPrivateBetas.Visible = false;

                        if (flashTimer == null)
                        {
                            flashTimer = new System.Windows.Forms.Timer();
                            flashTimer.Interval = 750;
                            flashTimer.Tick += FlashTimer_Tick;
                        }
                        if (flashTimer.Enabled == false)
                            flashTimer.Start();

                        // False here marks that the running flash timer belongs to a device screen
                        // rather than to the checking screen.
                        showingFlashScreen = false;

                        pbMainImage.Visible = true;

                        pnChooseOSFile.Visible = false;

                        cmdProxy.Text = myCatalog != null && myCatalog.HaveConnection ? Properties.Resources.strOffline : Properties.Resources.strProxySettings;
                        // The Advanced button is hidden even though its label was just reset
                        // above.
                        cmdAdvanced.Visible = false;
                        lblTetherRequired.Visible = false;

                        // Invoke runs the delegate synchronously on the thread that owns the
                        // form's handle and waits for it. The null check lets this case run before
                        // deviceTimer exists, and Start is called only when the timer is stopped.
                        Invoke((MethodInvoker)delegate // start the device timer on the forms thread
                        {
                            if (deviceTimer != null)
                                if (deviceTimer.Enabled == false)
                                    deviceTimer.Start();
                        });
                    }
                    break;
                // Error screen for more than one connected device. It has the same layout and
                // flash timer as the waiting screen, the multiple-connection messages, and no
                // device-timer start.
                case UIState.ConnectErrorMultDevs:
                    {
                        cmdInfoButton.Visible = false;

                        cmdContinue.Visible = false;

                        pnMainPanel.Visible = true;
                        // Leaves advanced mode like the waiting screen, but keeps the Advanced
                        // button's label.
                        SetAdvancedMode(false);

                        pnAdvanced.Visible = false;
                        pnAdvancedInfo.Visible = false;
                        panel1.Visible = false;

                        pbMainImage.Visible = false;

                        pnMainPanel.Location = new Point(getpointScaled(7), getpointScaled(7));
                        pnMainPanel.Size = new Size(pnMainPanel.Size.Width, getpointScaled(337));
                        pnMainPanel.BackgroundImage = new Bitmap(Properties.Resources._624x486_blue_bg);
                        lblScreen.Visible = false;

                        // Same connection-screen picture source as the waiting screen.
                        pbMainImage.Image = GetBitmapForState(false);

                        cmdMainButton.Visible = false;

                        pnInfo.Size = new Size(pnInfo.Size.Width, getpointScaled(225 - 22));
                        pnInfo.Location = new Point(getpointScaled(7), getpointScaled(350));
                        lblInfo1.Text = Properties.Resources.strErrMultConnect1;
                        lblInfo2.Text = Properties.Resources.strErrMultConnect2;
                        lblInfo2.TextAlign = ContentAlignment.TopCenter;
                        lblInfo2.Location = new Point((pnInfo.Width / 2) - (lblInfo2.Width / 2), lblInfo2.Location.Y);
                        progBar.Visible = false;
                        progBrainUpdate.Visible = false;

                        cmdTextUI.Visible = false;
                        cmdGraphicalUI.Visible = false;
                        pbLeftScreenShot.Visible = false;
                        pbRightScreenShot.Visible = false;

                        pbMainImage.Visible = true;
                        pnPublicBetas.Visible = false;
                        pnPrivateBetas.Visible = false;

                        if (flashTimer == null)
                        {
                            flashTimer = new System.Windows.Forms.Timer();
                            flashTimer.Interval = 750;
                            flashTimer.Tick += FlashTimer_Tick;
                        }
                        if (flashTimer.Enabled == false)
                            flashTimer.Start();

                        showingFlashScreen = false;

                        pbMainImage.Visible = true;

                        pnChooseOSFile.Visible = false;

                        cmdProxy.Text = myCatalog != null && myCatalog.HaveConnection ? Properties.Resources.strOffline : Properties.Resources.strProxySettings;
                        llReleaseNotes.Visible = false;
                        cmdAdvanced.Visible = false;
                        lblTetherRequired.Visible = false;
                    }
                    break;
                // Error screen asking for a replug. It matches the multiple-device screen except
                // for its two message lines.
                case UIState.ConnectErrorReplug:
                    {
                        cmdInfoButton.Visible = false;

                        cmdContinue.Visible = false;

                        pnMainPanel.Visible = true;
                        SetAdvancedMode(false);

                        pnAdvanced.Visible = false;
                        pnAdvancedInfo.Visible = false;
                        panel1.Visible = false;

                        pbMainImage.Visible = false;

                        pnMainPanel.Location = new Point(getpointScaled(7), getpointScaled(7));
                        pnMainPanel.Size = new Size(pnMainPanel.Size.Width, getpointScaled(337));
                        pnMainPanel.BackgroundImage = new Bitmap(Properties.Resources._624x486_blue_bg);
                        lblScreen.Visible = false;

                        pbMainImage.Image = GetBitmapForState(false);

                        cmdMainButton.Visible = false;

                        pnInfo.Size = new Size(pnInfo.Size.Width, getpointScaled(225 - 22));
                        pnInfo.Location = new Point(getpointScaled(7), getpointScaled(350));
                        lblInfo1.Text = Properties.Resources.strErrCannotConnect1;
                        lblInfo2.Text = Properties.Resources.strErrCannotConnect2;
                        lblInfo2.TextAlign = ContentAlignment.TopCenter;
                        lblInfo2.Location = new Point((pnInfo.Width / 2) - (lblInfo2.Width / 2), lblInfo2.Location.Y);
                        progBar.Visible = false;
                        progBrainUpdate.Visible = false;

                        cmdTextUI.Visible = false;
                        cmdGraphicalUI.Visible = false;
                        pbLeftScreenShot.Visible = false;
                        pbRightScreenShot.Visible = false;

                        pbMainImage.Visible = true;
                        pnPublicBetas.Visible = false;
                        pnPrivateBetas.Visible = false;

                        if (flashTimer == null)
                        {
                            flashTimer = new System.Windows.Forms.Timer();
                            flashTimer.Interval = 750;
                            flashTimer.Tick += FlashTimer_Tick;
                        }
                        if (flashTimer.Enabled == false)
                            flashTimer.Start();

                        showingFlashScreen = false;

                        pbMainImage.Visible = true;

                        pnChooseOSFile.Visible = false;

                        cmdProxy.Text = myCatalog != null && myCatalog.HaveConnection ? Properties.Resources.strOffline : Properties.Resources.strProxySettings;
                        llReleaseNotes.Visible = false;
                        cmdAdvanced.Visible = false;
                        lblTetherRequired.Visible = false;
                    }
                    break;
                // Install-failure screen. It is one of only two cases that show cmdInfoButton,
                // here carrying the Continue text inside the info panel.
                case UIState.DownloadError:
                    {
                        cmdContinue.Visible = false;

                        pnMainPanel.Visible = true;
                        SetAdvancedMode(false);

                        pnAdvanced.Visible = false;
                        pnAdvancedInfo.Visible = false;
                        panel1.Visible = false;

                        pbMainImage.Visible = false;

                        pnMainPanel.Location = new Point(getpointScaled(7), getpointScaled(7));
                        pnMainPanel.Size = new Size(pnMainPanel.Size.Width, getpointScaled(337));
                        pnMainPanel.BackgroundImage = new Bitmap(Properties.Resources._624x486_blue_bg);
                        // The main button is hidden because the info button takes its place on
                        // this screen.
                        cmdMainButton.Visible = false;
                        lblScreen.Visible = false;

                        pbMainImage.Image = GetBitmapForState(false);

                        pnInfo.Size = new Size(pnInfo.Size.Width, getpointScaled(225 - 22));
                        pnInfo.Location = new Point(getpointScaled(7), getpointScaled(350));
                        // Places the button bottom-centre inside pnInfo. With pnInfo 610 by 203, a
                        // 100 by 30 button and a scaled inset of 10, it lands at x = 305 - 50 =
                        // 255 and y = 203 - 30 - 10 = 163. pnInfo's size has to be set first, as
                        // it is just above.
                        cmdInfoButton.Location = new Point((pnInfo.Size.Width / 2) - (cmdInfoButton.Width / 2), pnInfo.Size.Height - cmdInfoButton.Height - getpointScaled(10));
                        cmdInfoButton.Text = Properties.Resources.strContiue;
                        cmdInfoButton.Visible = true;
                        lblInfo1.Text = Properties.Resources.strInstallFailed1;
                        lblInfo2.Text = Properties.Resources.strInstallFailed2;
                        lblInfo2.TextAlign = ContentAlignment.TopCenter;
                        lblInfo2.Location = new Point((pnInfo.Width / 2) - (lblInfo2.Width / 2), lblInfo2.Location.Y);
                        progBar.Visible = false;
                        progBrainUpdate.Visible = false;

                        cmdTextUI.Visible = false;
                        cmdGraphicalUI.Visible = false;
                        pbLeftScreenShot.Visible = false;
                        pbRightScreenShot.Visible = false;

                        pbMainImage.Visible = true;
                        pnPublicBetas.Visible = false;
                        pnPrivateBetas.Visible = false;

                        if (flashTimer == null)
                        {
                            flashTimer = new System.Windows.Forms.Timer();
                            flashTimer.Interval = 750;
                            flashTimer.Tick += FlashTimer_Tick;
                        }
                        if (flashTimer.Enabled == false)
                            flashTimer.Start();

                        // This screen also runs the flash timer, marked as a device-screen use.
                        showingFlashScreen = false;

                        pbMainImage.Visible = true;

                        pnChooseOSFile.Visible = false;

                        cmdProxy.Text = myCatalog != null && myCatalog.HaveConnection ? Properties.Resources.strOffline : Properties.Resources.strProxySettings;
                        llReleaseNotes.Visible = false;
                        cmdAdvanced.Visible = false;
                        lblTetherRequired.Visible = false;
                    }
                    break;
                // Download of new RenteRo software for the connected product. Only the info text,
                // progress bar, main button and link change, so the panels, picture and other
                // buttons stay as the previous screen left them.
                case UIState.RenteRoDownloading:
                    {
                        cmdMainButton.Visible = false;
                        // GetProductString(devInfo) fills the placeholder in the resource text, so
                        // devInfo has to be set before this state is entered.
                        lblInfo1.Text = string.Format(Properties.Resources.strDownloadingNewRenteRo, GetProductString(devInfo));
                        lblInfo2.Text = string.Empty;
                        lblInfo2.TextAlign = ContentAlignment.TopCenter;
                        lblInfo2.Location = new Point((pnInfo.Width / 2) - (lblInfo2.Width / 2), lblInfo2.Location.Y);
                        // progBar is shown and centred, but progBrainUpdate is left as it was.
                        progBar.Visible = true;
                        progBar.Location = new Point((pnInfo.Width / 2) - (progBar.Width / 2), progBar.Location.Y);
                        llReleaseNotes.Visible = false;
                        

                        stateStartTime = DateTime.Now;
                        // A two-second minimum, one less than the other downloads, paired with the
                        // entry time just recorded.
                        minStateTimeSec = 2;
                    }
                    break;
                // Update-available screen for a connected device. V1 and V2 share the case and
                // differ only in the second info line.
                case UIState.V1NeedsUpdate: case UIState.V2NeedsUpdate:
                    {
                        cmdInfoButton.Visible = false;
                        cmdContinue.Visible = false;

                        pnMainPanel.Visible = true;
                        pnAdvanced.Visible = false;
                        pnAdvancedInfo.Visible = false;
                        // panel1 is shown by every device screen, and the main panel moves down to
                        // make room for it.
                        panel1.Visible = true;

                        pbMainImage.Visible = false;

                        // Short layout: the panel starts at 54 instead of 7 and is 290 high
                        // instead of 337. Its bottom therefore stays at 344 while its top drops by
                        // 47 to clear panel1.
                        pnMainPanel.Location = new Point(getpointScaled(7), getpointScaled(54));
                        pnMainPanel.Size = new Size(pnMainPanel.Size.Width, getpointScaled(290));
                        pnMainPanel.BackgroundImage = new Bitmap(Properties.Resources._624x416_blue_bg);
                        lblScreen.Visible = true;
                        // lblScreen is shown, but this case sets no text for it, so it keeps the
                        // previous screen's text.
                        pbMainImage.Image = GetIQBrainImageForState();
                        lblScreen.Size = new Size(lblScreen.Width, getpointScaled(64));
                        // In the shorter panel the main button sits at scaled y 229 instead of
                        // 292, moving up by 63 while still centred.
                        cmdMainButton.Location = new Point((pnMainPanel.Width / 2) - cmdMainButton.Width / 2, getpointScaled(229));
                        cmdMainButton.Visible = true;
                        cmdMainButton.Text = Properties.Resources.strUpdate;

                        pnInfo.Size = new Size(pnInfo.Size.Width, getpointScaled(225 - 22));
                        pnInfo.Location = new Point(getpointScaled(7), getpointScaled(350));
                        // getVersionString() fills the placeholder in the first line.
                        lblInfo1.Text = string.Format(Properties.Resources.strDeviceUpdateAvail1, getVersionString());
                        // V2NeedsUpdate gets the _V2 variant of the second line; V1NeedsUpdate
                        // gets the plain one.
                        lblInfo2.Text = state == UIState.V2NeedsUpdate ? Properties.Resources.strDeviceUpdateAvail2_V2 : Properties.Resources.strDeviceUpdateAvail2;
                        lblInfo2.TextAlign = ContentAlignment.TopCenter;
                        lblInfo2.Location = new Point((pnInfo.Width / 2) - (lblInfo2.Width / 2), lblInfo2.Location.Y);
                        progBar.Visible = false;
                        progBrainUpdate.Visible = false;

                        cmdTextUI.Visible = false;
                        cmdGraphicalUI.Visible = false;
                        pbLeftScreenShot.Visible = false;
                        pbRightScreenShot.Visible = false;

                        pbMainImage.Visible = true;
                        pnPublicBetas.Visible = false;
                        pnPrivateBetas.Visible = false;

                        pbMainImage.Visible = true;

                        pnChooseOSFile.Visible = false;

                        cmdProxy.Text = myCatalog != null && myCatalog.HaveConnection ? Properties.Resources.strOffline : Properties.Resources.strProxySettings;
                        // Restores the release-notes text in case the waiting screen left the link
                        // showing the website label.
                        llReleaseNotes.Text = Properties.Resources.strReleaseNotes;
                        llReleaseNotes.Visible = true;
                        // Centred with the link's current width, using the same half-width formula
                        // as the labels.
                        llReleaseNotes.Location = new Point((pnInfo.Width / 2) - (llReleaseNotes.Width / 2), llReleaseNotes.Location.Y);
                        
                        // The chained assignment gives all three controls the same result. A
                        // device with MajorVersion 1 hides the robot-name box, label and picture,
                        // and MajorVersion 2 or higher shows them. devInfo is read without a null
                        // check here and in every device case below, so it has to be set before
                        // any of them is entered.
                        txtRobotname.Visible = lblRobotBrainName.Visible = pbBotName.Visible = devInfo.MajorVersion > 1;
                    }
                    break;
                // Update in progress on the device: no main button, the brain progress bar shown
                // from empty, and lblScreen carrying the updating message.
                case UIState.V1Updating: case UIState.V2Updating:
                    {
                        cmdInfoButton.Visible = false;

                        cmdContinue.Visible = false;

                        pnMainPanel.Visible = true;
                        pnAdvanced.Visible = false;
                        pnAdvancedInfo.Visible = false;
                        panel1.Visible = true;
                        
                        pnMainPanel.Location = new Point(getpointScaled(7), getpointScaled(54));
                        pnMainPanel.Size = new Size(pnMainPanel.Size.Width, getpointScaled(290));
                        pnMainPanel.BackgroundImage = new Bitmap(Properties.Resources._624x416_blue_bg);
                        lblScreen.Visible = true;
                        lblScreen.Text = Properties.Resources.strUpdateingRenteRo;
                        // The updating message gets a height of 50, while the other device screens
                        // give lblScreen 64.
                        lblScreen.Size = new Size(lblScreen.Width, getpointScaled(50));
                        pbMainImage.Image = GetIQBrainImageForState();
                        cmdMainButton.Location = new Point((pnMainPanel.Width / 2) - cmdMainButton.Width / 2, getpointScaled(229));
                        // The button is hidden, but its position and Update label are still set.
                        cmdMainButton.Visible = false;

                        pnInfo.Size = new Size(pnInfo.Size.Width, getpointScaled(225 - 22));
                        pnInfo.Location = new Point(getpointScaled(7), getpointScaled(350));
                        cmdMainButton.Text = Properties.Resources.strUpdate;
                        lblInfo1.Text = Properties.Resources.strUpdatingDevices;
                        lblInfo2.Text = string.Empty;
                        lblInfo2.TextAlign = ContentAlignment.TopCenter;
                        lblInfo2.Location = new Point((pnInfo.Width / 2) - (lblInfo2.Width / 2), lblInfo2.Location.Y);
                        progBar.Visible = false;
                        progBrainUpdate.Visible = true;
                        // Reset to 0 on entry, so each update starts its bar from empty rather
                        // than where a previous update left it.
                        progBrainUpdate.Value = 0;

                        cmdTextUI.Visible = false;
                        cmdGraphicalUI.Visible = false;
                        pbLeftScreenShot.Visible = false;
                        pbRightScreenShot.Visible = false;

                        pbMainImage.Visible = true;
                        pnPublicBetas.Visible = false;
                        pnPrivateBetas.Visible = false;

                        pnChooseOSFile.Visible = false;

                        cmdProxy.Text = myCatalog != null && myCatalog.HaveConnection ? Properties.Resources.strOffline : Properties.Resources.strProxySettings;
                        llReleaseNotes.Visible = false;
                        txtRobotname.Visible = lblRobotBrainName.Visible = pbBotName.Visible = devInfo.MajorVersion > 1;
                    }
                    break;
                // Device lost power during an update. lblScreen is hidden and emptied, and only
                // the press-check instruction remains.
                case UIState.V1LostPower: case UIState.V2LostPower:
                    {
                        cmdInfoButton.Visible = false;

                        cmdContinue.Visible = false;

                        pnMainPanel.Visible = true;
                        pnAdvanced.Visible = false;
                        pnAdvancedInfo.Visible = false;
                        panel1.Visible = true;

                        pnMainPanel.Location = new Point(getpointScaled(7), getpointScaled(54));
                        pnMainPanel.Size = new Size(pnMainPanel.Size.Width, getpointScaled(290));
                        pnMainPanel.BackgroundImage = new Bitmap(Properties.Resources._624x416_blue_bg);
                        lblScreen.Visible = false;
                        lblScreen.Text = string.Empty;
                        pbMainImage.Image = GetIQBrainImageForState();
                        cmdMainButton.Location = new Point((pnMainPanel.Width / 2) - cmdMainButton.Width / 2, getpointScaled(229));
                        cmdMainButton.Visible = false;
                        cmdMainButton.Text = Properties.Resources.strUpdate;

                        pnInfo.Size = new Size(pnInfo.Size.Width, getpointScaled(225 - 22));
                        pnInfo.Location = new Point(getpointScaled(7), getpointScaled(350));
                        // Inserts the check-mark character into the resource text's placeholder.
                        lblInfo1.Text = string.Format(Properties.Resources.strPressCheck,"✔"); 
                        lblInfo2.Text = string.Empty;
                        lblInfo2.TextAlign = ContentAlignment.TopCenter;
                        lblInfo2.Location = new Point((pnInfo.Width / 2) - (lblInfo2.Width / 2), lblInfo2.Location.Y);
                        progBar.Visible = false;
                        progBrainUpdate.Visible = false;

                        cmdTextUI.Visible = false;
                        cmdGraphicalUI.Visible = false;
                        pbLeftScreenShot.Visible = false;
                        pbRightScreenShot.Visible = false;

                        pbMainImage.Visible = true;
                        pnPublicBetas.Visible = false;
                        pnPrivateBetas.Visible = false;

                        pnChooseOSFile.Visible = false;

                        cmdProxy.Text = myCatalog != null && myCatalog.HaveConnection ? Properties.Resources.strOffline : Properties.Resources.strProxySettings;
                        llReleaseNotes.Visible = false;
                        
                        txtRobotname.Visible = lblRobotBrainName.Visible = pbBotName.Visible = devInfo.MajorVersion > 1;
                    }
                    break;
                // Up-to-date screen. lblScreen shows the device version, and the main button
                // offers a different action for each generation.
                case UIState.V1UpToDate: case UIState.V2UpToDate:
                    {
                        cmdInfoButton.Visible = false;

                        cmdContinue.Visible = false;

                        pnMainPanel.Visible = true;
                        pnAdvanced.Visible = false;
                        pnAdvancedInfo.Visible = false;
                        panel1.Visible = true;

                        pbMainImage.Visible = false;

                        pnMainPanel.Location = new Point(getpointScaled(7), getpointScaled(54));
                        pnMainPanel.Size = new Size(pnMainPanel.Size.Width, getpointScaled(290));
                        pnMainPanel.BackgroundImage = new Bitmap(Properties.Resources._624x416_blue_bg);
                        lblScreen.Visible = true;
                        // getDeviceVersionString() fills the version placeholder; the advanced
                        // up-to-date screen uses the same format.
                        lblScreen.Text = string.Format(Properties.Resources.strVexVersion, getDeviceVersionString());
                        lblScreen.Size = new Size(lblScreen.Width, getpointScaled(64));
                        pbMainImage.Image = GetIQBrainImageForState();
                        cmdMainButton.Location = new Point((pnMainPanel.Width / 2) - cmdMainButton.Width / 2, getpointScaled(229));
                        cmdMainButton.Visible = true;

                        pnInfo.Size = new Size(pnInfo.Size.Width, getpointScaled(225 - 22));
                        pnInfo.Location = new Point(getpointScaled(7), getpointScaled(350));
                        // V2UpToDate labels the button with strChangeUI and V1UpToDate with
                        // strRefreshSensors, so the same button's label depends on the state it
                        // was shown in.
                        cmdMainButton.Text = state == UIState.V2UpToDate ? Properties.Resources.strChangeUI : Properties.Resources.strRefreshSensors;
                        lblInfo1.Text = Properties.Resources.strUpToDate;
                        lblInfo2.Text = string.Empty;
                        lblInfo2.TextAlign = ContentAlignment.TopCenter;
                        lblInfo2.Location = new Point((pnInfo.Width / 2) - (lblInfo2.Width / 2), lblInfo2.Location.Y);
                        progBar.Visible = false;
                        progBrainUpdate.Visible = false;

                        cmdTextUI.Visible = false;
                        cmdGraphicalUI.Visible = false;
                        pbLeftScreenShot.Visible = false;
                        pbRightScreenShot.Visible = false;

                        pbMainImage.Visible = true;
                        pnPublicBetas.Visible = false;
                        pnPrivateBetas.Visible = false;

                        pbMainImage.Visible = true;

                        pnChooseOSFile.Visible = false;

                        cmdProxy.Text = myCatalog != null && myCatalog.HaveConnection ? Properties.Resources.strOffline : Properties.Resources.strProxySettings;
                        llReleaseNotes.Visible = false;
                        
                        txtRobotname.Visible = lblRobotBrainName.Visible = pbBotName.Visible = devInfo.MajorVersion > 1;
                    }
                    break;
                // Battery-too-low screen: the main button is hidden, and the Advanced button is
                // both disabled and hidden.
                case UIState.V1BattTooLow: case UIState.V2BattTooLow:
                    {
                        cmdInfoButton.Visible = false;

                        cmdContinue.Visible = false;

                        pnAdvanced.Visible = false;
                        // This is the only place in the method that changes cmdAdvanced.Enabled,
                        // and no case here sets it back to true.
                        cmdAdvanced.Enabled = false;
                        pnAdvancedInfo.Visible = false;
                        panel1.Visible = true;

                        pbMainImage.Visible = false;

                        pnMainPanel.Visible = true;

                        pnMainPanel.Location = new Point(getpointScaled(7), getpointScaled(54));
                        pnMainPanel.Size = new Size(pnMainPanel.Size.Width, getpointScaled(290));
                        pnMainPanel.BackgroundImage = new Bitmap(Properties.Resources._624x416_blue_bg);
                        // lblScreen is shown with its height set but no new text, so it displays
                        // whatever the previous screen put in it.
                        lblScreen.Visible = true;
                        lblScreen.Size = new Size(lblScreen.Width, getpointScaled(64));
                        pbMainImage.Image = GetIQBrainImageForState();
                        cmdMainButton.Location = new Point((pnMainPanel.Width / 2) - cmdMainButton.Width / 2, getpointScaled(229));
                        cmdMainButton.Visible = false;
                        // The label is set while the button stays hidden.
                        cmdMainButton.Text = Properties.Resources.strChangeUI;

                        pnInfo.Size = new Size(pnInfo.Size.Width, getpointScaled(225 - 22));
                        pnInfo.Location = new Point(getpointScaled(7), getpointScaled(350));
                        lblInfo1.Text = Properties.Resources.strBattTooLow1;
                        lblInfo2.Text = Properties.Resources.strBattTooLow2;
                        lblInfo2.TextAlign = ContentAlignment.TopCenter;
                        lblInfo2.Location = new Point((pnInfo.Width / 2) - (lblInfo2.Width / 2), lblInfo2.Location.Y);
                        progBar.Visible = false;
                        progBrainUpdate.Visible = false;

                        cmdTextUI.Visible = false;
                        cmdGraphicalUI.Visible = false;
                        pbLeftScreenShot.Visible = false;
                        pbRightScreenShot.Visible = false;
                        pnPublicBetas.Visible = false;
                        pnPrivateBetas.Visible = false;
                        pbMainImage.Visible = true;
                        pnChooseOSFile.Visible = false;

                        cmdProxy.Text = myCatalog != null && myCatalog.HaveConnection ? Properties.Resources.strOffline : Properties.Resources.strProxySettings;
                        llReleaseNotes.Visible = false;
                        cmdAdvanced.Visible = false;

                        txtRobotname.Visible = lblRobotBrainName.Visible = pbBotName.Visible = devInfo.MajorVersion > 1;
                    }
                    break;
                // Advanced beta-release list. The main panel is hidden, the beta grid is filled
                // for the device's product code, and both beta panels and pnAdvancedInfo are shown
                // over the info area.
                case UIState.V1AdvShowBetaReleases: case UIState.V2AdvShowBetaReleases:
                    {
                        cmdInfoButton.Visible = false;

                        panel1.Visible = true;
                        pnMainPanel.Visible = false;

                        // In the advanced layout the info panel starts at 401 and is 127 + 25 =
                        // 152 high, ending at 553 like the 350 + 203 panel of the other screens.
                        // It is placed before pnAdvancedInfo copies its position.
                        pnInfo.Size = new Size(pnInfo.Size.Width, getpointScaled(127 + 25));
                        pnInfo.Location = new Point(getpointScaled(7), getpointScaled(401));
                        // The product code is derived from the device's product ID and hardware
                        // version and is passed to fillPublicBetaGrid before the panels are shown.
                        fillPublicBetaGrid(VEXProducts.GetProdCode(devInfo.ProductID, devInfo.HarwareVersion));
                        pnPublicBetas.Visible = true;
                        pnPrivateBetas.Visible = true;
                        pnChooseOSFile.Visible = false;
                        // The advanced panel takes the short layout's top of 54 with a height of
                        // 340, ending at 394, seven units above pnInfo at 401. This case sets its
                        // size and place but leaves its visibility as it was.
                        pnAdvanced.Location = new Point(getpointScaled(7), getpointScaled(54));
                        pnAdvanced.Size = new Size(pnAdvanced.Size.Width, getpointScaled(340));
                        // Copies pnInfo's position, just set above, so pnAdvancedInfo sits exactly
                        // over the info panel.
                        pnAdvancedInfo.Location = new Point(pnInfo.Location.X, pnInfo.Location.Y);
                        pnAdvancedInfo.Visible = true;
                        progAdvBrainUpdate.Visible = false;
                        // cmdAdvanced moves to scaled 9,43, the position every advanced case gives
                        // it.
                        cmdAdvanced.Location = new Point(getpointScaled(9), getpointScaled(43));
                        // cmdProxy is made visible by each advanced case, and no case in this
                        // method hides it.
                        cmdProxy.Visible = true;
                        pnInfo.Size = new Size(pnInfo.Size.Width, getpointScaled(127+25));
                        pnInfo.Location = new Point(getpointScaled(7), getpointScaled(401));

                        cmdProxy.Text = myCatalog != null && myCatalog.HaveConnection ? Properties.Resources.strOffline : Properties.Resources.strProxySettings;
                        llReleaseNotes.Visible = false;
                        // The advanced update button is hidden, since a list is being browsed
                        // rather than an update offered.
                        cmdAdvMainButton.Visible = false;
                        txtRobotname.Visible = lblRobotBrainName.Visible = pbBotName.Visible = devInfo.MajorVersion > 1;
                        // lblAdvancedScreen is shown, but this case sets no text for it.
                        lblAdvancedScreen.Visible = true;
                    }
                    break;
                // File-choice variant of the beta screen. The public list stays, the private list
                // is hidden, and the choose-file panel is shown instead.
                case UIState.V1AdvShowFileChose: case UIState.V2AdvShowFileChose:
                    {
                        cmdInfoButton.Visible = false;

                        panel1.Visible = true;
                        pnMainPanel.Visible = false;

                        pnInfo.Size = new Size(pnInfo.Size.Width, getpointScaled(127 + 25));
                        pnInfo.Location = new Point(getpointScaled(7), getpointScaled(401));
                        fillPublicBetaGrid(VEXProducts.GetProdCode(devInfo.ProductID, devInfo.HarwareVersion));
                        pnPublicBetas.Visible = true;
                        pnPrivateBetas.Visible = false;
                        pnChooseOSFile.Visible = true;
                        pnAdvanced.Location = new Point(getpointScaled(7), getpointScaled(54));
                        pnAdvanced.Size = new Size(pnAdvanced.Size.Width, getpointScaled(340));
                        pnAdvancedInfo.Location = new Point(pnInfo.Location.X, pnInfo.Location.Y);
                        pnAdvancedInfo.Visible = true;
                        progAdvBrainUpdate.Visible = false;
                        cmdAdvanced.Location = new Point(getpointScaled(9), getpointScaled(43));
                        cmdProxy.Visible = true;
                        pnInfo.Size = new Size(pnInfo.Size.Width, getpointScaled(127 + 25));
                        pnInfo.Location = new Point(getpointScaled(7), getpointScaled(401));

                        cmdProxy.Text = myCatalog != null && myCatalog.HaveConnection ? Properties.Resources.strOffline : Properties.Resources.strProxySettings;
                        llReleaseNotes.Visible = false;
                        cmdAdvMainButton.Visible = false;
                        txtRobotname.Visible = lblRobotBrainName.Visible = pbBotName.Visible = devInfo.MajorVersion > 1;
                        lblAdvancedScreen.Visible = true;
                    }
                    break;
                // Interface choice for a V2 device: two screenshots and two buttons replace the
                // main picture and the main button.
                case UIState.V2SelectUI:
                    {
                        cmdInfoButton.Visible = false;

                        pnAdvanced.Visible = false;
                        pnAdvancedInfo.Visible = false;
                        panel1.Visible = true;
                        pnMainPanel.Visible = true;

                        pnMainPanel.Location = new Point(getpointScaled(7), getpointScaled(54));
                        pnMainPanel.Size = new Size(pnMainPanel.Size.Width, getpointScaled(290));
                        pnMainPanel.BackgroundImage = new Bitmap(Properties.Resources._624x416_blue_bg);
                        lblScreen.Visible = false;
                        // The version text is written into lblScreen even though the label stays
                        // hidden on this screen.
                        lblScreen.Text = string.Format(Properties.Resources.strVexVersion, getDeviceVersionString());
                        pbMainImage.Visible = false;
                        // Unlike the other short-layout screens, the hidden main button is placed
                        // at a fixed scaled x of 157 instead of being centred.
                        cmdMainButton.Location = new Point(getpointScaled(157), getpointScaled(229));
                        cmdMainButton.Visible = false;

                        pnInfo.Size = new Size(pnInfo.Size.Width, getpointScaled(225 - 22));
                        pnInfo.Location = new Point(getpointScaled(7), getpointScaled(350));
                        lblInfo1.Text = Properties.Resources.strChoosInterface1;
                        // The two lines are joined with a newline and aligned middle-left. This is
                        // the only case that does not give lblInfo2 TopCenter.
                        lblInfo2.Text = Properties.Resources.strChoosInterface2a + "\n" + Properties.Resources.strChoosInterface2b;
                        lblInfo2.TextAlign = ContentAlignment.MiddleLeft;
                        lblInfo2.Location = new Point((pnInfo.Width / 2) - (lblInfo2.Width / 2), lblInfo2.Location.Y);
                        progBar.Visible = false;
                        progBrainUpdate.Visible = false;
                        // Only this case shows the screenshots and the two interface buttons.
                        pbLeftScreenShot.Visible = true;
                        pbRightScreenShot.Visible = true;
                        cmdTextUI.Visible = true;
                        cmdGraphicalUI.Visible = true;
                        pnPublicBetas.Visible = false;
                        pnPrivateBetas.Visible = false;

                        pnChooseOSFile.Visible = false;

                        llReleaseNotes.Visible = false;

                        txtRobotname.Visible = lblRobotBrainName.Visible = pbBotName.Visible = devInfo.MajorVersion > 1;
                    }
                    break;
                // Advanced update-available screen. When currentMajor is 0, it reports that no
                // firmware is present instead of offering an update.
                case UIState.V1AdvNeedsUpdate: case UIState.V2AdvNeedsUpdate:
                    {
                        cmdInfoButton.Visible = false;

                        panel1.Visible = true;
                        pnMainPanel.Visible = false;
                        // pnAdvancedInfo is shown only by the two beta screens, so it is hidden
                        // here.
                        pnAdvancedInfo.Visible = false;
                        pnAdvanced.Location = new Point(getpointScaled(7), getpointScaled(54));
                        pnAdvanced.Size = new Size(pnAdvanced.Size.Width, getpointScaled(340));
                        pnAdvanced.Visible = true;

                        // currentMajor 0 selects the no-firmware text and hides both the update
                        // button and the release-notes link. Any other value shows the
                        // version-bearing message, an Update button and the link.
                        if (currentMajor == 0)
                        {
                            lblInfo1.Text = Properties.Resources.strNoFirmware;
                            lblInfo2.Text = Properties.Resources.strNoFirmware2;
                            cmdAdvMainButton.Visible = false;
                            llReleaseNotes.Visible = false;
                        }
                        else
                        {
                            lblInfo1.Text = string.Format(Properties.Resources.strDeviceUpdateAvail1, getVersionString());
                            // The same V1/V2 choice of second line as on the simple
                            // update-available screen.
                            lblInfo2.Text = state == UIState.V2AdvNeedsUpdate ? Properties.Resources.strDeviceUpdateAvail2_V2 : Properties.Resources.strDeviceUpdateAvail2;
                            cmdAdvMainButton.Visible = true;
                            cmdAdvMainButton.Text = Properties.Resources.strUpdate;
                            llReleaseNotes.Text = Properties.Resources.strReleaseNotes;
                            llReleaseNotes.Visible = true;
                        }
                        lblInfo2.TextAlign = ContentAlignment.TopCenter;
                        lblInfo2.Location = new Point((pnInfo.Width / 2) - (lblInfo2.Width / 2), lblInfo2.Location.Y);

                        // The advanced progress bar stays hidden until the update screen shows it.
                        progAdvBrainUpdate.Visible = false;
                        cmdAdvanced.Location = new Point(getpointScaled(9), getpointScaled(43));
                        cmdProxy.Visible = true;
                        pnInfo.Size = new Size(pnInfo.Size.Width, getpointScaled(127 + 25));
                        pnInfo.Location = new Point(getpointScaled(7), getpointScaled(401));

                        progBar.Visible = false;
                        cmdProxy.Text = myCatalog != null && myCatalog.HaveConnection ? Properties.Resources.strOffline : Properties.Resources.strProxySettings;
                        // Centred whether or not the link is visible, using the same formula as
                        // the simple update screen.
                        llReleaseNotes.Location = new Point((pnInfo.Width / 2) - (llReleaseNotes.Width / 2), llReleaseNotes.Location.Y);
                        txtRobotname.Visible = lblRobotBrainName.Visible = pbBotName.Visible = devInfo.MajorVersion > 1;
                        lblAdvancedScreen.Visible = true;
                    }
                    break;
                // Advanced update in progress. progAdvBrainUpdate is shown from 0, and
                // lblAdvancedScreen carries the updating text.
                case UIState.V1AdvUpdating: case UIState.V2AdvUpdating:
                    {
                        cmdInfoButton.Visible = false;

                        panel1.Visible = true;
                        pnAdvancedInfo.Visible = false;
                        pnAdvanced.Location = new Point(getpointScaled(7), getpointScaled(54));
                        pnAdvanced.Size = new Size(pnAdvanced.Size.Width, getpointScaled(340));
                        lblInfo1.Text = Properties.Resources.strUpdatingDevices;
                        lblInfo2.Text = string.Empty;
                        lblInfo2.TextAlign = ContentAlignment.TopCenter;
                        lblInfo2.Location = new Point((pnInfo.Width / 2) - (lblInfo2.Width / 2), lblInfo2.Location.Y);
                        progBar.Visible = false;
                        progAdvBrainUpdate.Visible = true;
                        // Reset on entry so the bar starts empty for each advanced update.
                        progAdvBrainUpdate.Value = 0;
                        cmdAdvanced.Location = new Point(getpointScaled(9), getpointScaled(43));
                        cmdProxy.Visible = true; cmdAdvMainButton.Visible = false;
                        cmdProxy.Text = myCatalog != null && myCatalog.HaveConnection ? Properties.Resources.strOffline : Properties.Resources.strProxySettings;
                        llReleaseNotes.Visible = false;
                        txtRobotname.Visible = lblRobotBrainName.Visible = pbBotName.Visible = devInfo.MajorVersion > 1;
                        lblAdvancedScreen.Visible = true;
                        lblAdvancedScreen.Text = Properties.Resources.strUpdateingRenteRo;
                        pnInfo.Size = new Size(pnInfo.Size.Width, getpointScaled(127+25));
                        pnInfo.Location = new Point(getpointScaled(7), getpointScaled(401));
                        // The advanced panel is shown and the main panel hidden at the end of the
                        // case, after everything inside them is set.
                        pnAdvanced.Visible = true;
                        pnMainPanel.Visible = false;

                    }
                    break;
                // Advanced lost-power screen: the press-check instruction above the no-connection
                // second line, with lblAdvancedScreen hidden.
                case UIState.V1AdvLostPower: case UIState.V2AdvLostPower:
                    {
                        cmdInfoButton.Visible = false;

                        panel1.Visible = true;
                        pnMainPanel.Visible = false;
                        pnAdvancedInfo.Visible = false;
                        pnAdvanced.Location = new Point(getpointScaled(7), getpointScaled(54));
                        pnAdvanced.Size = new Size(pnAdvanced.Size.Width, getpointScaled(340));
                        pnAdvanced.Visible = true;
                        progAdvBrainUpdate.Visible = false;
                        pnInfo.Size = new Size(pnInfo.Size.Width, getpointScaled(127 + 25));
                        pnInfo.Location = new Point(getpointScaled(7), getpointScaled(401));
                        lblInfo1.Text = string.Format(Properties.Resources.strPressCheck, "✔");
                        // Same literal-escape replacement as on the waiting screen, so the second
                        // line breaks where the resource marks it.
                        lblInfo2.Text = Properties.Resources.strNoConnectLn2.Replace("\\r\\n", "\r\n");
                        lblInfo2.TextAlign = ContentAlignment.TopCenter;
                        lblInfo2.Location = new Point((pnInfo.Width / 2) - (lblInfo2.Width / 2), lblInfo2.Location.Y);
                        cmdAdvanced.Location = new Point(getpointScaled(9), getpointScaled(43));
                        cmdProxy.Visible = true; cmdAdvMainButton.Visible = false;
                        progBar.Visible = false;

                        cmdProxy.Text = myCatalog != null && myCatalog.HaveConnection ? Properties.Resources.strOffline : Properties.Resources.strProxySettings;
                        llReleaseNotes.Visible = false;
                        txtRobotname.Visible = lblRobotBrainName.Visible = pbBotName.Visible = devInfo.MajorVersion > 1;
                        lblAdvancedScreen.Visible = false;
                       
                    }
                    break;
                // Advanced up-to-date screen. cmdInfoButton offers a sensor refresh in the info
                // panel, and V2 devices also get the change-interface button unless no firmware is
                // present.
                case UIState.V1AdvUpToDate: case UIState.V2AdvUpToDate:
                    {
                        panel1.Visible = true;
                        pnAdvancedInfo.Visible = false;
                        pnAdvanced.Location = new Point(getpointScaled(7), getpointScaled(54));
                        pnAdvanced.Size = new Size(pnAdvanced.Size.Width, getpointScaled(340));
                        pnAdvanced.Visible = true;
                        progAdvBrainUpdate.Visible = false;
                        pnInfo.Size = new Size(pnInfo.Size.Width, getpointScaled(127 + 25));
                        pnInfo.Location = new Point(getpointScaled(7), getpointScaled(401));
                        // Bottom-centre of pnInfo, shifted 5 further left, with that 5 not scaled.
                        // A 610-wide panel and a 100-wide button give 305 - 50 - 5 = 250. pnInfo
                        // is sized just above, so the height used here is the 152-unit advanced
                        // one.
                        cmdInfoButton.Location = new Point((pnInfo.Width / 2) - (cmdInfoButton.Width / 2)-5, pnInfo.Size.Height - cmdInfoButton.Height - getpointScaled(10));
                        cmdInfoButton.Text = Properties.Resources.strRefreshSensors;
                        cmdInfoButton.Visible = true;
                        cmdAdvanced.Location = new Point(getpointScaled(9), getpointScaled(43));
                        cmdProxy.Visible = true;
                        // The generation choice comes first and the firmware check second. With
                        // currentMajor 0, the check below therefore hides cmdAdvMainButton even
                        // for V2AdvUpToDate.
                        if (state == UIState.V2AdvUpToDate)
                        {
                            cmdAdvMainButton.Visible = true;
                            cmdAdvMainButton.Text = Properties.Resources.strChangeUI;
                        }
                        else
                            cmdAdvMainButton.Visible = false;

                        if (currentMajor == 0)
                        {
                            lblInfo1.Text = Properties.Resources.strNoFirmware;
                            lblInfo2.Text = Properties.Resources.strNoFirmware2;
                            cmdAdvMainButton.Visible = false;
                        }
                        else
                        {
                            lblInfo1.Text = Properties.Resources.strUpToDate;
                            // Both up-to-date lines are set here, unlike the simple up-to-date
                            // screen, which clears the second.
                            lblInfo2.Text = Properties.Resources.strUpToDate2;
                        }
                        lblInfo2.TextAlign = ContentAlignment.TopCenter;
                        lblInfo2.Location = new Point((pnInfo.Width / 2) - (lblInfo2.Width / 2), lblInfo2.Location.Y);
                        progBar.Visible = false;
                        cmdProxy.Text = myCatalog != null && myCatalog.HaveConnection ? Properties.Resources.strOffline : Properties.Resources.strProxySettings;
                        llReleaseNotes.Visible = false;
                        txtRobotname.Visible = lblRobotBrainName.Visible = pbBotName.Visible = devInfo.MajorVersion > 1;
                        lblAdvancedScreen.Visible = true;
                        // Puts the device version into lblAdvancedScreen with the same format as
                        // the simple up-to-date screen.
                        lblAdvancedScreen.Text = string.Format(Properties.Resources.strVexVersion, getDeviceVersionString());
                        pnMainPanel.Visible = false;
                    }
                    break;
            }
            // DoEvents processes pending window messages so the changes above are painted before
            // the method returns. Handlers for any queued input can also run at this point.
            System.Windows.Forms.Application.DoEvents();
            // make sure to clean up any used memory
            GC.Collect();
        }
    }
}
