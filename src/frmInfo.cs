using System.Windows.Forms;

namespace elriLix
{
    /// <summary>
    /// Shows a text read-only: release notes and the system report.
    /// </summary>
    public partial class frmInfo : Form
    {
        public frmInfo(string text)
        {
            InitializeComponent();
            txtInfo.Text = text;
            txtInfo.Select(0, 0);
        }
    }
}
