/*
 * Handles the clicks, key presses, link clicks, context menu and closing of the mini main form,
 * mostly by changing the shared state field and then calling UpdateUI. Handlers share fields held
 * elsewhere in the class: state, devInfo, currentFWFile, updating, formClosing, the download
 * cancel token and the web client. The advanced button and the brain picture's right-click menu
 * lead to a sensor reset, a firmware update or the V2 selection screen. Closing asks for
 * confirmation while a download token exists and cancels pending work.
 */
using System;
using System.Windows.Forms;
using System.Diagnostics;
using System.Security.Principal;
using System.IO;
using System.Drawing;
using elriLix;

namespace elriLix
{
	public partial class frmMiniMainForm : Form
	{
		#region Event Handlers

		private void cmdAdvMainButton_Click(object sender, EventArgs e)
		{
			// The button is disabled while the chosen action runs so a second click can't start
			// another one, and it is re-enabled at the end.
			cmdAdvMainButton.Enabled = false;

			// The button text is checked before the state, so when it reads the refresh-sensors
			// string the port images are cleared and the sensors reset whatever the state is.
			if (cmdAdvMainButton.Text == Properties.Resources.strRefreshSensors)
			{
				hideDevices();
				VEXIQCDCLibWrapper.ResetSensors();
			}
			else if (state == UIState.V1AdvNeedsUpdate)
			{
				StartUpdate(false);
			}
			else if (state == UIState.V2AdvNeedsUpdate || state == UIState.V2AdvUpToDate)
			{
				// The firmware file is checked against the hardware version before the selection
				// screen opens.
				bool isV2 = devInfo.HarwareVersion == 2;

				// isV2 is true only when the hardware version is exactly 2. A failed check shows a
				// message and logs the file, and the state is left unchanged.
				if (!ValidateFWFile(isV2, currentFWFile))
				{
					MessageBox.Show("RenteRo file does not contain firmware for this device. Please contact support.");
					VEXIQCDCLibWrapper.LogError(string.Format("Could not install file: {0} Error: {1}", currentFWFile, "File does not exist."));
				}
				else
				{
					// UpdateUI must follow the state change so the screen shows the selection UI.
					state = UIState.V2SelectUI;
					UpdateUI();
				}
			}

			cmdAdvMainButton.Enabled = true;
		}

		private void txtRobotname_KeyPress(object sender, KeyPressEventArgs e)
		{
			//$ % & ' ; [ \ ] ^ { | }
			switch (e.KeyChar)
			{
				// Marking these keys handled stops them from being typed into the robot name, and
				// every other key passes through.
				case '$':
				case '%':
				case '&':
				case '\'':
				case ';': // semicolon
					case '[':
				case '\\': // backslash
					case ']':
				case '^':
				case '{':
				case '|': // vertical bar
					case '}':
					e.Handled = true;
					break;
			}
		}

		private void llReleaseNotes_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
		{
			// if there is no file, then re-direct to the web page
			if (llReleaseNotes.Text == Properties.Resources.strVEXEDRUpdateWebsite)
			{
				Process.Start(Properties.Resources.strVEXEDRUpdateWebsite);
			}
			else
			{

				// The notes for the current firmware file open in a modal dialog centred on this
				// form. A null or empty result is only logged.
				string notes = getInfoforCurrentFWFile(currentFWFile);
				if (!String.IsNullOrEmpty(notes))
				{
					frmInfo f = new frmInfo(notes);
					f.StartPosition = FormStartPosition.CenterParent;
					f.ShowDialog();
				}
				else
				{
					VEXIQCDCLibWrapper.LogError(string.Format("Error showing release notes."));
				}
			}
		}

		private void frmMiniMainForm_FormClosing(object sender, FormClosingEventArgs e)
		{
			// A non-null cancel token is treated as a download in progress. Any answer but Yes
			// keeps the form open and resets formClosing, while Yes signals the token to cancel.
			formClosing = true;
			if (downloadTaskCancelToken != null)
			{
				if (MessageBox.Show(this, Properties.Resources.strClosingAreYouSure, Properties.Resources.strWarning, MessageBoxButtons.YesNo) != System.Windows.Forms.DialogResult.Yes)
				{
					e.Cancel = true;
					formClosing = false;
				}
				else
				{
					downloadTaskCancelToken.Cancel();
				}
			}

			if (myClient != null && myClient.IsBusy)
			{
				// A busy web client is asked to cancel its pending asynchronous operation.
				myClient.CancelAsync();
			}
		}

		private void hideDevices()
		{
			foreach (PictureBox pic in portImages)
			{
				pic.Image = null;
			}
		}

		private void pbAdvBrain_MouseClick(object sender, MouseEventArgs e)
		{
			// No menu appears while an update is running.
			if (updating)
				return;
			if (e.Button == MouseButtons.Right)
			{
				// A new menu is built on each right-click. The refresh-sensors item is added only
				// when the device's major version is above 1, so the menu has four or five items.
				menuAdv = new ContextMenu();
				if (devInfo.MajorVersion > 1)
				{
					MenuItem refreshSensors = new MenuItem();
					refreshSensors.Text = Properties.Resources.strRefreshSensors;
					refreshSensors.Click += new EventHandler(RefreshSensors_Click);
					menuAdv.MenuItems.Add(refreshSensors);
				}

				MenuItem sysDiagnostic = new MenuItem();
				sysDiagnostic.Text = Properties.Resources.strSysReport;
				sysDiagnostic.Click += new EventHandler((el, s) => { ShowSysDiagnostics(); });
				menuAdv.MenuItems.Add(sysDiagnostic);

				MenuItem privateBeta = new MenuItem();
				privateBeta.Text = Properties.Resources.strPrivateBeta;
				privateBeta.Click += new EventHandler(ShowPrivateBetas_Click);
				menuAdv.MenuItems.Add(privateBeta);

				MenuItem showBetaFiles = new MenuItem();
				showBetaFiles.Text = Properties.Resources.strChooseFile;
				showBetaFiles.Click += new EventHandler(ShowBetaFiles_Click);
				menuAdv.MenuItems.Add(showBetaFiles);

				MenuItem SaveLog = new MenuItem();
				SaveLog.Text = Properties.Resources.strSaveLogFile;
				SaveLog.Click += new EventHandler(SaveLogFile_Click);
				menuAdv.MenuItems.Add(SaveLog);

				menuAdv.Show(sender as Control, e.Location);
			}
		}

		private void SaveLogFile_Click(object sender, EventArgs e)
		{
			SaveFileDialog f = new SaveFileDialog();
			f.Filter = "Log File|*.log";
			f.FileName = "BrivoLix.log";
			f.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Desktop);
			f.Title = Properties.Resources.strSaveLogFile;
			if (f.ShowDialog() != DialogResult.OK)
				return;
			if (!String.IsNullOrEmpty(f.FileName))
			{
				// When the log file does not exist, nothing is copied and no message is shown. An
				// existing destination file is overwritten.
				if (System.IO.File.Exists(logFileName))
				{
					try
					{
						System.IO.File.Copy(logFileName, f.FileName, true);
					}
					catch (Exception ex)
					{
						VEXIQCDCLibWrapper.LogError(string.Format("Error saving Log File: {0} to {1}. Error: {2}", logFileName, f.FileName, ex));
						MessageBox.Show(string.Format(Properties.Resources.strSaveLogFileError, logFileName, f.FileName));
					}

				}
			}
		}

		private void cmdAdvCancel_Click(object sender, EventArgs e)
		{
			// Cancel rebuilds the state from the connected device.
			SetStateFromDevice();
		}

		private void frmMiniMainForm_Shown(object sender, EventArgs e)
		{
			// Only the height is set, scaled from 720. For example, a scaleFactor of 1.5 gives
			// 1080 pixels.
			Size = new Size(Size.Width, (int)(720d * scaleFactor));
		}

		private void cmdContinue_Click(object sender, EventArgs e)
		{
			state = UIState.ConnectDevice;
			UpdateUI();
		}

		private void pbBrainIcon_Click(object sender, EventArgs e)
		{
			// The admin form opens only when Token is true and Ctrl and Shift are both held during
			// the click.
			if (Token)
			{
				// check for CTL-Shift to show admin UI
				if (ModifierKeys.HasFlag(Keys.Control) && ModifierKeys.HasFlag(Keys.Shift))
				{
					frmAdmin f = new frmAdmin();
					bool bStopped = false;
					// The device timer is paused while the modal admin dialog is open, and it is
					// restarted only if this handler stopped it.
					if (deviceTimer != null && deviceTimer.Enabled == true)
					{
						deviceTimer.Stop();
						bStopped = true;
					}

					f.StartPosition = FormStartPosition.CenterParent;
					f.ShowDialog(this);

					if (bStopped)
					{
						// restart if stopped
						deviceTimer.Start();
					}
				}
			}
		}

		private void cmdInfoButton_Click(object sender, EventArgs e)
		{
			// In DownloadError the button returns to ConnectDevice. In any other state it clears
			// the port images and resets the sensors.
			if (state == UIState.DownloadError)
			{
				state = UIState.ConnectDevice;
				UpdateUI();
			}
			else
			{
				hideDevices();
				VEXIQCDCLibWrapper.ResetSensors();
			}
		}

		private void llHelp_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
		{
			// find the help file
			string helpFile = GetVEXUtilHelpFilePath();
			// A null or empty path and a failed launch show the same message, but only the failure
			// is logged.
			if (!String.IsNullOrEmpty(helpFile))
			{
				try
				{
					Process.Start(helpFile);
				}
				catch (Exception ex)
				{
					VEXIQCDCLibWrapper.LogError(string.Format("ERROR showing help file: {0} ERROR: {1}", helpFile, ex.ToString()));
					MessageBox.Show(this, Properties.Resources.strHelpFileNotAvail);
				}
			}
			else
			{
				MessageBox.Show(this, Properties.Resources.strHelpFileNotAvail);
			}
		}
		#endregion

		#region Misc Methods
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			// The components are disposed only when disposing is true, and base disposal always
			// runs.
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}
		#endregion
	}
}
