/*
 * Sends single commands to the device from a fixed form and shows whether each worked. Every
 * handler calls one VEXIQCDCLibWrapper method, reduces its outcome to a bool, and hands it with a
 * label to ShowResult, which shows "label: OK" or "label: Failed" and logs it.
 */
using System;
using System.Windows.Forms;

namespace elriLix
{
    /// <summary>
    /// Device commands that no other screen reaches. Each shows the call's result.
    /// </summary>
    public partial class frmAdmin : Form
    {
        public frmAdmin()
        {
            InitializeComponent();
        }

        private void ShowResult(string command, bool result)
        {
            lblResult.Text = string.Format("{0}: {1}", command, result ? "OK" : "Failed");
            VEXIQCDCLibWrapper.LogInfo(string.Format("Admin command {0}", lblResult.Text));
        }

        private void cmdButton_Click(object sender, EventArgs e)
        {
            // Shared by the four brain buttons; each button's Tag holds its BrainButtons value,
            // set in the designer.
            VEXIQCDCLibWrapper.BrainButtons button = (VEXIQCDCLibWrapper.BrainButtons)((Button)sender).Tag;
            ShowResult(button.ToString(), VEXIQCDCLibWrapper.SendButton(button));
        }

        private void cmdQRCode_Click(object sender, EventArgs e)
        {
            // Only a zero return counts as OK.
            ShowResult(cmdQRCode.Text, VEXIQCDCLibWrapper.SetRobotQRCode() == 0);
        }

        private void cmdTimeout_Click(object sender, EventArgs e)
        {
            ShowResult(cmdTimeout.Text, VEXIQCDCLibWrapper.SetIdleShutdownTimeout((int)numTimeout.Value));
        }

        private void cmdUserProg_Click(object sender, EventArgs e)
        {
            OpenFileDialog o = new OpenFileDialog();
            // Cancelling sends nothing and keeps the previous result.
            if (o.ShowDialog(this) == DialogResult.OK)
            {
                ShowResult(cmdUserProg.Text, VEXIQCDCLibWrapper.DownloadUserProg(o.FileName));
            }
        }
    }
}
