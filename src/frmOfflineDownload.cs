/*
 * Downloads every IQ catalog release, and its public betas, that is not yet in the local public
 * folders. Showing the form ticks IQ and runs the download at once on the UI thread, with
 * Application.DoEvents letting it repaint, while updateProg moves the progress bar. While
 * Downloading is true, the form refuses to close. On success the button becomes a Close button. On
 * an error the status shows the error text and the button is enabled again so the user can try
 * again.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using elriLix.Properties;
using System.Reflection;
using System.IO.Compression;

namespace elriLix
{
    public partial class frmOfflineDownload : Form
    {
        const String HOST = "content.example";
        private WebCatalogManager myCatalog;

        /// <summary>
        /// True only while cmdDownload_Click runs the IQ download; FormClosing reads it.
        /// </summary>
        public Boolean Downloading { get; private set; }

        String vexDataRenteRoCatalogPublicFolder = String.Empty;
        String vexDataRenteRoCatalogPublicBetaFolder = String.Empty;

        public frmOfflineDownload(String pubReleaseFolder, String pubBetaFolder, WebCatalogManager manager)
        {
            InitializeComponent();
            this.vexDataRenteRoCatalogPublicFolder = pubReleaseFolder;
            this.vexDataRenteRoCatalogPublicBetaFolder = pubBetaFolder;
            this.myCatalog = manager;
            this.Downloading = false;
        }

        private void frmOfflineDownload_Load(object sender, EventArgs e)
        {
            chkEDR.Text = Resources.strEDR;
            chkIQ.Text = Resources.strIQ;
            this.Text = Resources.strfrmDownloadTitle;
            // Stays disabled until a product is ticked, when product_CheckedChanged enables it.
            cmdDownload.Enabled = false;

            cmdDownload.Text = Resources.strfrmDownloadButton;

            gbProducts.Text = Resources.strProducts;
        }

        private void product_CheckedChanged(object sender, EventArgs e)
        {
            cmdDownload.Enabled = chkEDR.Checked || chkIQ.Checked;
        }

        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);

            // Ticking IQ raises CheckedChanged, which enables the button before the download
            // starts.
            chkIQ.Checked = true;

            cmdDownload_Click(cmdDownload, new EventArgs());
        }

        private void cmdDownload_Click(object sender, EventArgs e)
        {
            // After a finished run the button's text is the Close string, so the same button then
            // closes the form.
            if (cmdDownload.Text == Resources.strClose)
            {
                this.Close();
                return;
            }
            progBar.Value = 0;
            // With IQ unticked, nothing is downloaded and the form goes straight to the done
            // state.
            if (chkIQ.Checked)
            {
                lblStatus.Text = Resources.strDownloadingOfflineModeIQ;
                Downloading = true;
                cmdDownload.Enabled = false;
                try
                {
                    // Betas are always included here. The returned flag is not used, so finding
                    // nothing missing ends the same way as a full download.
                    CheckForPublicUpdates(ProductCode.IQ, true);
                }
                catch (Exception ex)
                {
                    VEXIQCDCLibWrapper.LogError(String.Format("Error downloading offline files. Error: {0}", ex));
                    lblStatus.Text = Resources.strDownloadError;
                    // Leaves the button text unchanged, so a further click tries again; the
                    // finally block still clears Downloading and enables the button.
                    return;
                }
                finally
                {
                    Downloading = false;
                    cmdDownload.Enabled = true;
                }
            }
            // Set to full at the end, because the step increments in CheckForPublicUpdates can
            // stop short of 100.
            progBar.Value = 100;

            lblStatus.Text = Resources.strDownloadingOfflineModeDone;
            cmdDownload.Text = Resources.strClose;
        }

        private void updateProg(int prog, bool increment = false)
        {
            // Passes the update to the UI thread when called from another thread. With increment,
            // prog is added to the current value; otherwise it replaces the value.
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new MethodInvoker(() =>
                {
                    progBar.Value = (increment ? progBar.Value + prog : prog);
                }));
            }
            else
            {
                progBar.Value = (increment ? progBar.Value + prog : prog);
            }
        }

        /// <summary>
        /// Returns false when nothing is missing. An entry counts as present when a .rentero file
        /// with its name is in the folder; its info file is not checked.
        /// </summary>
        private Boolean CheckForPublicUpdates(ProductCode prod, bool beta)
        {
            String publicFolder = VEXDirectorys.GetPublicFolderForProduct(vexDataRenteRoCatalogPublicFolder, prod);
            String beta_publicFolder = VEXDirectorys.GetPublicFolderForProduct(vexDataRenteRoCatalogPublicBetaFolder, prod);

            // Only file names are compared: a catalog entry counts as missing when no .rentero
            // file in the folder has the last path segment of its FileURI as its name.
            var releases = Directory.GetFiles(publicFolder, "*.rentero");
            var fileNames = releases.Select(path => Path.GetFileName(path)).ToArray();
            var filesToDownload = myCatalog.PublicReleases[prod].Where(x => !fileNames.Contains(Path.GetFileName(x.FileURI.LocalPath)));

            var publicBetas = Directory.GetFiles(beta_publicFolder, "*.rentero");
            var betafileNames = publicBetas.Select(path => Path.GetFileName(path)).ToArray();
            var filesToDownload_Betas = myCatalog.PublicBetas[prod].Where(x => !betafileNames.Contains(Path.GetFileName(x.FileURI.LocalPath)));

            // With beta false only releases count; with beta true, either list having entries is
            // enough to go on.
            if (!beta && filesToDownload.Count() == 0) { return false; }
            if (beta && filesToDownload_Betas.Count() == 0 && filesToDownload.Count() == 0) { return false; }

            if (this.InvokeRequired)
            {
                this.BeginInvoke(new MethodInvoker(() =>
                {
                    progBar.Value = 0;
                }));
            }
            else
            {
                progBar.Value = 0;
            }

            // Progress bar management
            int progDivider = (filesToDownload.Count() + (beta ? filesToDownload_Betas.Count() : 0)) * 2;
            Application.DoEvents();

            foreach (WebCatalogEntry file in filesToDownload)
            {
                VEXIQCDCLibWrapper.LogInfo(String.Format("Getting File: {0} from web.", file.FileURI.AbsoluteUri));
                updateProg(100 / progDivider, true);
                // Each entry's file and info file go into the same folder, named after the last
                // path segment of their URI.
                VEXDownloader.quickDownload(file.FileURI.AbsoluteUri, Path.Combine(publicFolder, Path.GetFileName(file.FileURI.LocalPath)), "", "");
                // Pauses a quarter second after each download, blocking the calling thread.
                Thread.Sleep(250);

                // Download info file
                updateProg(100 / progDivider, true);
                VEXDownloader.quickDownload(file.InfoURI.AbsoluteUri, Path.Combine(publicFolder, Path.GetFileName(file.InfoURI.LocalPath)), "", "");
                Thread.Sleep(250);
            }

            if (beta)
            {
                // Same two downloads per entry as above, but into the public beta folder.
                foreach (WebCatalogEntry file in filesToDownload_Betas)
                {
                    VEXIQCDCLibWrapper.LogInfo(String.Format("Getting Beta File: {0} from web.", file.FileURI.AbsoluteUri));
                    updateProg(100 / progDivider, true);
                    VEXDownloader.quickDownload(file.FileURI.AbsoluteUri, Path.Combine(beta_publicFolder, Path.GetFileName(file.FileURI.LocalPath)), "", "");
                    Thread.Sleep(250);

                    // Download info file
                    updateProg(100 / progDivider, true);
                    VEXDownloader.quickDownload(file.InfoURI.AbsoluteUri, Path.Combine(beta_publicFolder, Path.GetFileName(file.InfoURI.LocalPath)), "", "");
                    Thread.Sleep(250);
                }
            }
            return true;
        }

        private void frmOfflineDownload_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Refuses any close, including one by the user, while a download is in progress.
            e.Cancel = this.Downloading;
        }
    }
}
