/*
 * Lets the user choose automatic proxy detection or a manual proxy URI, both kept in the
 * application's Settings. Load fills the captions from resources and the controls from the saved
 * settings, and the URI box is enabled only while automatic proxy is off. Save stores both values,
 * persists them and closes the form.
 */
using System;
using System.Windows.Forms;
using elriLix.Properties;

namespace elriLix
{
    public partial class frmProxySettings : Form
    {
        public frmProxySettings()
        {
            InitializeComponent();
        }

        private void frmProxySettings_Load(object sender, EventArgs e)
        {
            cmdCancel.Text = Resources.strfrmProxyCancelButton;
            cmdSave.Text = Resources.strfrmProxySaveButton;
            lblProxyURI.Text = Resources.strfrmProxyURI;
            chkAutoProxy.Text = Resources.strfrmAutoProxy;
            this.Text = Properties.Resources.strProxySettings;

            txtProxyURI.Text = elriLix.Properties.Settings.Default.ProxyURI;
            chkAutoProxy.Checked = elriLix.Properties.Settings.Default.AutoProxy;
            txtProxyURI.Enabled = !chkAutoProxy.Checked;
        }

        private void chkAutoProxy_CheckedChanged(object sender, EventArgs e)
        {
            txtProxyURI.Enabled = !chkAutoProxy.Checked;
        }

        private void cmdSave_Click(object sender, EventArgs e)
        {
            // The URI text is stored even when automatic proxy is on, so it is kept for later use.
            elriLix.Properties.Settings.Default.AutoProxy = chkAutoProxy.Checked;
            elriLix.Properties.Settings.Default.ProxyURI = txtProxyURI.Text;
            elriLix.Properties.Settings.Default.Save();
            this.Close();
            this.DialogResult = System.Windows.Forms.DialogResult.OK;
        }
    }
}
