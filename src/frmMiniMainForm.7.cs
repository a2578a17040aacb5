using CodeProject.Win32Interop;
using System.IO.Compression;
using System.IO.Ports;
using System.Net.Sockets;
using System.Resources;
using System.Windows.Forms;
using VEX_EDR;
using VEX_IQ;
using elriLix.Properties;
namespace elriLix
{
    public partial class frmMiniMainForm : Form
    {
        // State for UI
        enum UIState
        {
            /// <summary>
            /// The states up to ConnectDevice apply before a device is in use. Each V1 state below
            /// has a V2 counterpart with the same suffix.
            /// </summary>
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
            /// <summary>
            /// Normal-view V1 states; their V2 twins follow in the same order, so keep the two
            /// lists matched when adding a state.
            /// </summary>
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
