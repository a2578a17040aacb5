/*
 * Holds the main form's shared state and its startup. The constructor records the display scale,
 * and Load builds the per-user data folders, starts logging, hooks up the web catalog and asks it
 * to refresh, with the UI first shown in the WebSearch state. The fields are shared across the
 * form's partial class, and state decides what UpdateUI shows. Right-click menus on the screen
 * labels switch between the basic and advanced views. The port image menu remembers which device
 * it was opened on, so its update and bootload items act on that device.
 */
using System;
using System.Drawing;
using System.IO;
using System.IO.Compression;
using System.IO.Ports;
using System.Net.Sockets;
using System.Resources;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using elriLix.Properties;
namespace elriLix
{
    public partial class frmMiniMainForm : Form
    {
        const string HOST = "content.example";

        /// <summary>
        /// Set by Program only when the admin token was given.
        /// </summary>
        public bool Token;

        /// <summary>
        /// Current screen state read by UpdateUI; Load sets it to WebSearch before the first
        /// UpdateUI call.
        /// </summary>
        UIState state;
        VEXIQCDCLibWrapper.DeviceInfo devInfo;
        VEXIQCDCLibWrapper.DeviceCheckReturn foundOtherDevice;
        WebCatalogManager myCatalog;
        System.Windows.Forms.Timer flashTimer, deviceTimer, statusTimer, retryTimer;
        string vexDataRenteRoCatalogPublicFolder, vexDataRenteRoCatalogPublicBetaFolder, vexDataRenteRoCatalogPrivateFolder;
        string vexDataRenteRoLogFolder, vexUtilSetupFolder, vexUtilHelpFolder, logFileName;
        string currentFWFile = string.Empty, currentSysFolder = string.Empty, botName = string.Empty;
        int currentMajor, currentMinor, currentBuild, currentBeta;
        bool advancedMode, updating, updateOverride, formClosing, showingFlashScreen, statusFlashToggle;
        bool connectedToDevice, betaFilesPresent, showProgress, downloadDone, doTest;
        int dldPort, downloadProg, minStateTimeSec;
        DateTime stateStartTime;
        CancellationTokenSource downloadTaskCancelToken;
        MyWebClient myClient;
        Exception myException;
        string setupFile, currentDownloadFile;
        ContextMenu menuAdv;
        VEXIQCDCLibWrapper.DeviceObject portMenuDevice;
        Task deviceTask;
        readonly object taskLock = new object();
        /// <summary>
        /// Stays 1 until the constructor replaces it with the display's DPI relative to 96.
        /// </summary>
        float scaleFactor = 1;

        public frmMiniMainForm()
        {
            InitializeComponent();
            using (Graphics g = CreateGraphics())
            {
                // Ratio against the 96 DPI baseline; for example, 144 DPI gives 1.5. The using
                // block disposes the Graphics right after.
                scaleFactor = g.DpiX / 96f;
            }
        }

        private void frmMiniMainForm_Load(object sender, EventArgs e)
        {
            // All data lives under the per-user local application data folder, and the Public,
            // PublicBeta, Private and Logs subfolders are built from it.
            string dataFolder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "RenteRo Utility");
            vexDataRenteRoCatalogPublicFolder = Path.Combine(dataFolder, "Public/");
            vexDataRenteRoCatalogPublicBetaFolder = Path.Combine(dataFolder, "PublicBeta/");
            vexDataRenteRoCatalogPrivateFolder = Path.Combine(dataFolder, "Private/");
            vexDataRenteRoLogFolder = Path.Combine(dataFolder, "Logs/");
            vexUtilSetupFolder = VEXDirectorys.GetFolderForSetup(dataFolder);
            vexUtilHelpFolder = VEXDirectorys.GetHelpFolderPath(dataFolder);
            // Every product in the product list gets its own public, public beta and private
            // catalog folder. CreateDirectory leaves existing folders as they are, so this runs
            // safely again at every start.
            foreach (ProductCode product in VEXProducts.VEXProductList)
            {
                Directory.CreateDirectory(VEXDirectorys.GetPublicFolderForProduct(vexDataRenteRoCatalogPublicFolder, product));
                Directory.CreateDirectory(VEXDirectorys.GetPublicFolderForProduct(vexDataRenteRoCatalogPublicBetaFolder, product));
                Directory.CreateDirectory(VEXDirectorys.GetPrivateFolderForProduct(vexDataRenteRoCatalogPrivateFolder, product));
            }
            Directory.CreateDirectory(vexDataRenteRoLogFolder);
            Directory.CreateDirectory(vexUtilSetupFolder);
            Directory.CreateDirectory(vexUtilHelpFolder);
            // The log is set up before the first LogInfo call, so the startup marker goes into
            // this run's log file at debug level.
            logFileName = GetLogFilename();
            VEXIQCDCLibWrapper.SetupLog(logFileName, VEXIQCDCLibWrapper.LogLevels.logDEBUG);
            VEXIQCDCLibWrapper.LogInfo("RenteRo Util Start**************************************************");

            SetupLinks();
            myCatalog = new WebCatalogManager();
            // The handler is attached before UpdateCatalog is called, so a catalog update raised
            // by that call reaches it.
            myCatalog.OnCatalogUpdate += MyCatalog_OnCatalogUpdate;
            deviceTimer = new System.Windows.Forms.Timer();
            // Once started, it ticks every 1000 ms, that is once a second.
            deviceTimer.Interval = 1000;
            deviceTimer.Tick += DeviceTimer_Tick;
            // The UI is drawn in the WebSearch state before the catalog refresh is requested.
            state = UIState.WebSearch;
            UpdateUI();
            myCatalog.UpdateCatalog();
        }

        private void buildContextMenu()
        {
            // Each of the two screen labels gets its own menu and item; the lambdas capture that
            // iteration's viewItem.
            foreach (Label screen in new Label[] { lblScreen, lblAdvancedScreen })
            {
                MenuItem viewItem = new MenuItem(Resources.strAdvanced);
                viewItem.Click += (s, e) =>
                {
                    // Flips between the basic and advanced views, then works out the state again
                    // from the device so the screen matches the new mode.
                    SetAdvancedMode(!advancedMode);
                    SetStateFromDevice();
                };
                screen.ContextMenu = new ContextMenu(new MenuItem[] { viewItem });
                // The caption is set each time the menu opens, naming the mode that a click will
                // switch to.
                screen.ContextMenu.Popup += (s, e) => { viewItem.Text = advancedMode ? Resources.strBasic : Resources.strAdvanced; };
            }
        }

        private void RefreshSensors_Click(object sender, EventArgs e)
        {
            hideDevices();
            VEXIQCDCLibWrapper.ResetSensors();
        }

        /// <summary>
        /// Keeps the device of the port image the menu opened on; the menu's source is gone by the
        /// time an item is clicked.
        /// </summary>
        private void cmsPortmMenus_Opening(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // as gives null when the source control's Tag is not a DeviceObject; the item handlers
            // then do nothing.
            portMenuDevice = cmsPortmMenus.SourceControl.Tag as VEXIQCDCLibWrapper.DeviceObject;
        }

        private void miUpdateDevice_Click(object sender, EventArgs e)
        {
            // Read once into a local, so the null check and the call see the same device.
            VEXIQCDCLibWrapper.DeviceObject dev = portMenuDevice;
            if (dev != null)
            {
                updateDeviceOnPort(dev.Port, dev.Type);
            }
        }

        private void miBootload_Click(object sender, EventArgs e)
        {
            VEXIQCDCLibWrapper.DeviceObject dev = portMenuDevice;
            // The && skips the prompt when no device was stored; only a Yes answer starts
            // bootloading that port.
            if (dev != null && MessageBox.Show(this, string.Format(Resources.strAreYouSureBootPrompt, GetIQDeviceTypeName(dev.Type)), Resources.strWarning, MessageBoxButtons.YesNo) == DialogResult.Yes)
            {
                forceDeviceToBootload(dev.Port);
            }
        }
        // State for UI
        enum UIState
        {
            WebSearch,
            NoWeb,
            DocumentsDownloading,
            UtilNeedsUpdate,
            UtilUpdateDownloading,
            UtilUpdateDownloadingError,
            ConnectErrorMultDevs,
            ConnectErrorReplug,
            DownloadError,
            ConnectDevice,
            //Normal View
            RenteRoDownloading,
            V1NeedsUpdate,
            V1Updating,
            V1LostPower,
            V1UpToDate,
            V1BattTooLow,
            V2NeedsUpdate,
            V2SelectUI,
            V2Updating,
            V2LostPower,
            V2UpToDate,
            V2BattTooLow,
            // Advanced View
            V1AdvShowBetaReleases,
            V2AdvShowBetaReleases,
            V1AdvShowFileChose,
            V2AdvShowFileChose,
            V1AdvNeedsUpdate,
            V2AdvNeedsUpdate,
            V1AdvUpdating,
            V2AdvUpdating,
            V1AdvLostPower,
            V2AdvLostPower,
            V1AdvUpToDate,
            V2AdvUpToDate
        }
    }
}
