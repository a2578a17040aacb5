using System;
using System.Windows.Forms;
using elriLix.Properties;

namespace elriLix
{
    /// <summary>
    /// Asks for the private beta credentials. OK stores the user name and the password encrypted
    /// with token 1, which every reader uses to decrypt it.
    /// </summary>
    public partial class frmLogin : Form
    {
        public frmLogin()
        {
            InitializeComponent();
        }

        private void frmLogin_Load(object sender, EventArgs e)
        {
            this.Text = Resources.strLogin;
            lblUsername.Text = Resources.strUsername;
            lblPassword.Text = Resources.strPassword;
            cmdCancel.Text = Resources.strCancel;
            txtUsername.Text = Settings.Default.webUserName;
        }

        private void cmdOK_Click(object sender, EventArgs e)
        {
            Settings.Default.webUserName = txtUsername.Text;
            Settings.Default.webPassword = Encryption.Encrypt(txtPassword.Text, VEXIQCDCLibWrapper.GetToken((int)WinVEXUtilityToken.UPGRADE_PASS));
            Settings.Default.Save();
            this.DialogResult = DialogResult.OK;
            this.Close();
        }
    }
}
