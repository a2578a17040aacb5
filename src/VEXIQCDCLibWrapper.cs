/*
 * Wraps the native VEXIQCDCLib library in static methods for device detection, firmware and radio
 * downloads, status and device-table queries, robot naming and logging. Most public methods
 * forward to one private extern and either turn its integer status into a bool, where 0 means
 * success, or cast it to one of the nested enums. Methods that read variable-length data allocate
 * an unmanaged buffer, let the native call fill it and report a length, copy the bytes into a
 * managed array, unpack them at fixed offsets, and free the buffer. The class keeps no state of
 * its own, so any call order the library needs is not enforced here.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;

namespace elriLix {
    /// <summary>
    /// Static-only façade: every public member is static and delegates to the DllImport
    /// declarations below, so it is never instantiated for its behaviour.
    /// </summary>
    public class VEXIQCDCLibWrapper {
        #region enums

         
        /// <summary>
        /// Native error numbers 101–106; VEXErrorValues below reuses the same numbers under public
        /// names, which is what lets download results be cast straight to that enum.
        /// </summary>
        private enum VEXErrors {
            VEX_ERROR_BAD_SYS_FILE_PATH = 101,
            VEX_ERROR_COULD_NOT_OPEN_FW_FILE = 102,
            VEX_ERROR_NO_DEVICE_FOUND = 103,
            VEX_ERROR_DFU_CONFIG_FAILED = 104,
            VEX_ERROR_DFU_DOWNLOAD_FAILED = 105,
            VEX_ERROR_COMS_FAILED = 106
        };

        /// <summary>
        /// Product code returned through GetDevices' prodID out parameter and cast into
        /// DeviceInfo.ProductID; VEX_IQ is 1, so VEX_V5 is 2.
        /// </summary>
        public enum VEX_ProductIDs {
            VEX_IQ = 1,
            VEX_V5
        };

        /// <summary>
        /// Values are sent to and read from the native download routine as plain ints, so the
        /// explicit numbers (1–14, then 30–33, then 80–81) must match the library; the gaps mean a
        /// cast from an unlisted int yields an unnamed value.
        /// </summary>
        public enum DownloadState {
            DLD_STATE_CONNECTING = 1,
            DLD_STATE_FORCE_DFU,
            DLD_STATE_DLD_FONTS,
            DLD_STATE_DLD_STRINGS,
            DLD_STATE_DLD_ICONS,
            DLD_STATE_DLD_RAM_PROG,
            DLD_STATE_DLD_DEV_FW,
            DLD_STATE_SET_QR,
            DLD_STATE_SET_SYS_VER,
            DLD_V1_SETUP_SYS,
            DLD_V1_DEVICES,
            DLD_V1_SMARTRADIO,
            DLD_V1_CONTROLLER,
            DLD_V1_CONT_SRADIO,

            DLD_STATE_RESET =  30,
            DLD_V2_DEVICE_UPDATE = 31,
            DLD_STATE_COMPLETE =  32,
            DLD_STATE_FAILED = 33,

            DLD_STATE_DLD_MENU_FW = 80,
            DLD_STATE_DLD_GUI_FW = 81
        };

        /// <summary>
        /// GetDevices casts the native status straight to this enum, so 0 means no device and 1
        /// means a device in DFU mode (also used to set DeviceInfo.IsInDFUMode).
        /// </summary>
        public enum DeviceCheckReturn {
            DEV_CHECK_NO_DEV = 0,
            DEV_CHECK_FOUND_DFU,
            DEV_CHECK_FOUND_DEV,
            DEV_CHECK_TIMEOUT,
            DEV_FOUND_NO_CONNECT,
            DEV_FOUND_MULTIPLE,
            DEV_FOUND_CORTEX,
            DEV_FOUND_CORTEX_CONTR,
            DEV_FOUND_VEXNET

        };

        /// <summary>
        /// Result type for the download wrappers; 0 is success and the 101–112 range covers
        /// failures, matching VEXErrors for 101–106.
        /// </summary>
        public enum VEXErrorValues {
            DownloadComplete = 0,
            ConnectFailed = 103,
            BadSystemFile = 101,
            CouldNotOpenSystemFile = 102,
            DFUConfigFailed = 104,
            DFUDownloadFailed = 105,
            ComunicationFailed = 106,
            WrongVersion = 107,
            DeviceNotInstalled = 108,
            DeviceDownloadFailed = 109,
            FirmwareFileNotFound =110,
            LogFileError = 111,
            BadParamError = 112
        };

       #endregion

        #region Interface to Dll
       
        /// <summary>
        /// Status the native calls return on success; every bool wrapper compares against this
        /// value.
        /// </summary>
        const int VEX_ALL_GOOD = 0;          

        #region Device Functions
        /// <summary>
        /// Fills a caller-owned buffer of maxLen bytes with a UTF-8, zero-terminated string and
        /// reports its length in outLen; the public GetToken overload owns the buffer.
        /// </summary>
        [DllImport("VEXIQCDCLib")]
        private static extern int GetToken(int tokenID, IntPtr strToken, int maxLen, out int outLen);

        [DllImport("VEXIQCDCLib")]
        private static extern int SendButtonPress(int button);


        [DllImport("VEXIQCDCLib")]
        private static extern int ClearSysError();

        [DllImport("VEXIQCDCLib")]
        private static extern int GetDownloadPort();

        [DllImport("VEXIQCDCLib")]
        private static extern int ResetDevices();

        [DllImport("VEXIQCDCLib")]
        private static extern int GetCurrentErrorCode(out int errorCode);

        [DllImport("VEXIQCDCLib")]
        private static extern int ForcePortIntoBootload(int port);

        [DllImport("VEXIQCDCLib")]
        private static extern int SetShutdownTimeout(int timeoutMinutes);

        [DllImport("VEXIQCDCLib")]
        private static extern int SetDownloadMode(bool enable);

        /// <summary>
        /// The radio type comes back as a raw byte that GetRadioInfo maps to RadioType; remote
        /// selects which radio is queried.
        /// </summary>
        [DllImport("VEXIQCDCLib")]
        private static extern int GetRadioVersion(out byte type, out int minor, out int beta, out bool needUpdate, bool remote);

        [DllImport("VEXIQCDCLib")]
        private static extern int GetControllerVersion(out int minor, out int beta, out bool needUpdate);

        [DllImport("VEXIQCDCLib")]
        private static extern int CheckControllerRadioNeedUpdate(out bool cntrNeedsUpdate, out bool brainRadioNeedsUpdate, out bool cntrRadioNeedsUdpate);

        /// <summary>
        /// Writes the device table into the caller's buffer and its byte count into outLen;
        /// GetSensorList decodes it as 8-byte records.
        /// </summary>
        [DllImport("VEXIQCDCLib")]
        private static extern int GetDeviceTable(IntPtr  data, out int outLen);

        [DllImport("VEXIQCDCLib")]
        private static extern int GetBrainStatus(IntPtr data, out int outLen);

        [DllImport("VEXIQCDCLib")]
        private static extern int GetBrainInfo(IntPtr data, out int outLen);

        [DllImport("VEXIQCDCLib")]
        private static extern int SetQRCode();


        [DllImport("VEXIQCDCLib")]
        private static extern int GetSensorNeedsUpdateCount();

        [DllImport("VEXIQCDCLib")]
        private static extern int SetLogFolder(string logDir, int logLevel);

        [DllImport("VEXIQCDCLib")]
        private static extern int WriteLog(string logstr, int level);

        #endregion

        #region smartDevice download functions


        /// <summary>
        /// The default startState is DLD_STATE_CONNECTING, so a full upgrade starts from the first
        /// stage unless a later one is given.
        /// </summary>
        [DllImport("VEXIQCDCLib")]
        private static extern int DoFullUpgrade(string systemFolderPath, bool GUIVersion,  bool force, int startState = (int)DownloadState.DLD_STATE_CONNECTING);



        [DllImport("VEXIQCDCLib")]
        private static extern int PrintVersion();

        [DllImport("VEXIQCDCLib")]
        private static extern int GetProgress();

        [DllImport("VEXIQCDCLib")]
        private static extern int GetDownloadState();

        [DllImport("VEXIQCDCLib")]
        private static extern IntPtr GetProgressString();

        [DllImport("VEXIQCDCLib")]
        private static extern int DownloadUserProgram(string userProgramFilePath);

        [DllImport("VEXIQCDCLib")]
        private static extern int DownloadSmartRadio(string systemFolderPath, bool controllerRadio, bool force);

        [DllImport("VEXIQCDCLib")]
        private static extern int DownloadV1Device(string systemFolderPath, int devType, int port);

        /// <summary>
        /// Native overload matched by the public GetDevices(out DeviceInfo), which unpacks flags
        /// and prodID.
        /// </summary>
        [DllImport("VEXIQCDCLib")]
        private static extern int GetDevices(out int devID, out int major, out int minor, out int build,
                                          out int beta, out int hardwareVer, out int ProdID, out byte flags);

        [DllImport("VEXIQCDCLib")]
        private static extern int GetRobotName(IntPtr botName, int maxLen, out int outLen);        

        /// <summary>
        /// Takes raw bytes plus an explicit length, so the caller must encode the name and no
        /// terminator is added on the managed side.
        /// </summary>
        [DllImport("VEXIQCDCLib")]
        private static extern int SetRobotName(byte[] robotName, int byteLen);

        [DllImport("VEXIQCDCLib")]
        private static extern int GetSysFileVersion(string sysFolderPath, out int major, out int minor, out int build, out int beta);

        [DllImport("VEXIQCDCLib")]
        private static extern int GetFirmwareInfo(string sysFolderPath, int fwID, out int major, out int minor, out int beta);
        #endregion
        
        #endregion
        #region Interface Functions and Structures
        public enum IQ_Languages {
            LANG_ID_DEUTSCHE = 0,
            LANG_ID_SPANISH,
            LANG_ID_ENGLISH,
            LANG_ID_FRENCH,
            LANG_ID_PORTUGUES,
            LANG_ID_RUSSIAN,
            LANG_ID_ARABIC,  
            LANG_ID_CHINESE,
            LANG_ID_JAPANESE,
            LANG_ID_KOREAN,
            LANG_ID_HEBREW,
            LANG_INVALID = 0xff
        };

        #region enums
        /// <summary>
        /// Device type codes used in the device table, brain info and DownloadV1Device; the BL_
        /// values from 161 up name ROM and RAM bootloader variants of each sensor type.
        /// </summary>
        public enum DeviceID
        {
            IQ_EMPTY,
            IQ_OLD_MOT,
            IQ_MOTOR,
            IQ_LED,
            IQ_RGB,
            IQ_BUMPER,
            IQ_GYRO,
            IQ_SONAR,
            IQ_SMARTRADIO,
            IQ_CONTROLLER,
            RADIO_2_4 = 13,
            RADIO_900 = 18,
            BL_MOTOR_ROM = 161,
            BL_MOTOR_RAM = 162,
            BL_SONAR_ROM = 163,
            BL_SONAR_RAM = 164,
            BL_GYRO_ROM  = 165,
            BL_GYRO_RAM  = 166,
            BL_LED_ROM   = 167,
            BL_LED_RAM   = 168,
            BL_RGB_ROM   = 169,
            BL_RGB_RAM   = 170,
        };

        /// <summary>
        /// Port 1–12 are the sensor ports; 13–15 and 99 address the radio, controller, controller
        /// radio and brain, and PutDeviceInBootload accepts only up to DEV_PORT12.
        /// </summary>
        public enum DevicePorts 
        {
            DEV_PORT1 = 1,
            DEV_PORT2,
            DEV_PORT3,
            DEV_PORT4,
            DEV_PORT5,
            DEV_PORT6,
            DEV_PORT7,
            DEV_PORT8,
            DEV_PORT9,
            DEV_PORT10,
            DEV_PORT11,
            DEV_PORT12,
            DEV_PORT_RADIO = 13,
            DEV_PORT_CONT,
            DEV_PORT_CONT_RADIO,
            DEV_PORT_BRAIN = 99
       };
        

        /// <summary>
        /// Cast from a device-table byte, so 0–3 map to BOOT, RAM, RAM_BOOT and TEST in that order.
        /// </summary>
        public enum DeviceMode { BOOT, RAM, RAM_BOOT, TEST };
        #endregion

#region defines
        /// <summary>
        /// Radio chip identifiers as plain integers; DEV_CC2500 shares the value 13 with
        /// DeviceID.RADIO_2_4 and DEV_CC110L shares 18 with RADIO_900.
        /// </summary>
        private const int DEV_UNKNOWN = 0;
        private const int DEV_CC1100  = 11;
        private const int DEV_CC1101 = 12;
        private const int DEV_CC2500 = 13;
        private const int DEV_CC430x = 14;
        private const int DEV_CC1120 = 15;
        private const int DEV_CC1125 = 16;
        private const int DEV_CC2520 = 17;
        private const int DEV_CC110L = 18;
        private const int DEV_CC2541BT = 19;
#endregion

        #region structures
        /// <summary>
        /// Filled by GetQueryInfo from the first 9 bytes of the native brain-info record, one byte
        /// per field in declaration order.
        /// </summary>
        public struct BrainQueryInfoData {
            public byte JoyMajorVersion;
            public byte JoyMinorVersion;
            public byte BrainMajorVersion;
            public byte BrainMinorVersion;
            public byte DeviceUpateTotal;
            public VEXIQCDCLibWrapper.DeviceID DeviceUpdateType;
            public byte BootMajorVersion;
            public byte BootMinorVersion;
            public byte BrainStatus;
        };
        /// <summary>
        /// Filled by GetStatusInfo from up to 20 bytes of the native status record in declaration
        /// order; fields past byte 12 stay 0 when the record is shorter.
        /// </summary>
        public struct BrainStatusInfo {
            public byte JoyMajorVersion;
            public byte JoyMinorVersion;
            public byte SysStatus;
            public byte SysStatus4;
            public byte SysStatus3;
            public byte lostlinkCntr;
            public byte DeviceStatusMask1;
            public byte DeviceStatusMask2;
            public byte DeviceUpdateTotal;
            public byte SysStatus2;
            public byte radioId;
            public byte PacketNo;
            public byte SysStatus5;
            public byte ProgramState;
            public byte NumSRConnections;
            public byte SR_JS_RSSI;
            public byte autoSlot;
            public byte SRUserBufferFill;
            public byte Spare2;
            public byte Spare3;

        };

        /// <summary>
        /// A class rather than a struct, so entries in the list from GetSensorList are references
        /// and can be changed in place.
        /// </summary>
        public class DeviceObject {
            public byte Status;
            public byte Port;
            public byte Address;
            public byte Version;
            public DeviceMode Mode;
            public DeviceID Type;
            public bool Update;
            public byte BetaVersion;
        };

        /// <summary>
        /// Combines the integer out values of the native GetDevices call with booleans decoded from
        /// its flags byte and its return status.
        /// </summary>
        public struct DeviceInfo {
            public int DeviceID;
            public int MajorVersion;
            public int MinorVersion;
            public int BuildVersion;
            public int BetaVersion;
            public int HarwareVersion;
            public VEX_ProductIDs ProductID;
            public bool IsGUI;
            public bool IsInDFUMode;
            public bool BatteryFault;
            public bool RadioConnection;
            public bool ErrorFlag;
        };

        #endregion

        /// <summary>
        /// Sent as an int to SendButtonPress, so X is 1 and Down is 4.
        /// </summary>
        public enum BrainButtons {
            X = 1,
            Check,
            Up,
            Down
        }
        public enum ErrorCodes {
            SYS_ERR_NONE = 0,
            SYS_ERR_LCD_TIMEOUT = 1, 
            SYS_ERR_BUTTON = 2,     
            SYS_ERR_TIMER = 3,
            SYS_ERR_LCD_STATE_MACHINE = 4,
            SYS_ERR_BTN_HNDLR = 5,
            SYS_ERR_BTN_Q_OVERFLOW = 6, 
            SYS_ERR_BAD_WIDGET_MSG = 7,
            SYS_ERR_I2C_ERROR = 8,
            SYS_ERR_CATALOG_CORRUPT = 9,  
            SYS_ERR_USER_PROG = 10,      
            SYS_ERR_BASE = 11,
            SYS_ERR_SSN_ERROR = 12,   
            SYS_ERR_MISSING_DEV = 13,
            SYS_ERR_DEV_UPT = 14,
            SYS_ERR_CHANNEL = 15,
            SYS_ERR_JOYVERSION = 16,
            SYS_ERR_5 = 17,
            SYS_ERR_6 = 18,
            SYS_ERR_7 = 19,
            SYS_ERR_8 = 20,
            SYS_ERR_9 = 21,
            SYS_ERR_10 = 22, 
            SYS_ERR_11 = 23,
            SYS_ERR_12 = 24, 
            SYS_ERR_13 = 25,     
            SYS_ERR_14 = 26, 
            SYS_ERR_15 = 27,
            SYS_ERR_BLUETOOTH_VER = 28,
            SYS_ERR_BLUETOOTH_BOOTLOAD = 29,
            SYS_ERR_BT_REMOTE_VER = 30,
            SYS_ERR_PG_DLD_TIMEOUT = 31
        };

        /// <summary>
        /// The same numbering as DevicePorts 1–12, without the radio, controller and brain entries.
        /// </summary>
        public enum DevicePortNumbers {
            DEV_PORT1 = 1,
            DEV_PORT2,
            DEV_PORT3,
            DEV_PORT4,
            DEV_PORT5,
            DEV_PORT6,
            DEV_PORT7,
            DEV_PORT8,
            DEV_PORT9,
            DEV_PORT10,
            DEV_PORT11,
            DEV_PORT12
        }

        /// <summary>
        /// Passed as an int to SetLogFolder and WriteLog; logOFF is 100, well above the debug
        /// levels 0–7.
        /// </summary>
        public enum LogLevels {
            logERROR = 0,
            logWARNING,
            logINFO,
            logDEBUG,
            logDEBUG1,
            logDEBUG2,
            logDEBUG3,
            logDEBUG4,
            logOFF = 100

        }

        /// <summary>
        /// The int value is the fwID given to GetFirmwareInfo, numbered from 1.
        /// </summary>
        public enum SystemFiles {
            RENTERO_SYS_V2_GUI_BRAIN_FW = 1,
            RENTERO_SYS_V2_MENU_BRAIN_FW,
            RENTERO_SYS_V1_BRAIN_FW,
            RENTERO_SYS_MOTOR_FW,
            RENTERO_SYS_GYRO_FW,
            RENTERO_SYS_LED_FW,
            RENTERO_SYS_RGB_FW,
            RENTERO_SYS_SONAR_FW,
            RENTERO_SYS_LARGE_FONT_FW,
            RENTERO_SYS_SMALL_FONT_FW,
            RENTERO_SYS_ICON_FW,
            RENTERO_SYS_MENU_STRINGS_FW,
            RENTERO_SYS_GUI_STRINGS_FW,
            RENTERO_SYS_SMART_RADIO_FW,
            RENTERO_SYS_CONTROLLER_FW
        };

        
        /// <summary>
        /// Result of GetRadioInfo's mapping from the native radio type byte.
        /// </summary>
        public enum RadioType
        {
            RadioUnknown = 0,
            Radio900,
            Radio_2400,
            Radio_Smart,
        };

        /// <summary>
        /// Calls the native GetDevices and unpacks its results into one DeviceInfo; the returned
        /// status is both cast to DeviceCheckReturn and used for the DFU flag.
        /// </summary>
        public static DeviceCheckReturn GetDevices(out DeviceInfo devInfo) {
            int status = 0;
            int prodID;
            byte flags = 0;
            devInfo = new DeviceInfo();
            status = GetDevices(out devInfo.DeviceID, out devInfo.MajorVersion, out devInfo.MinorVersion, out devInfo.BuildVersion,
                                out devInfo.BetaVersion, out devInfo.HarwareVersion, out prodID, out flags);
            devInfo.ProductID = (VEX_ProductIDs)prodID;
            // The flags byte carries four booleans in bits 0–3; for example flags 0x5 gives IsGUI
            // and RadioConnection true, BatteryFault and ErrorFlag false.
            devInfo.IsGUI = ( flags & 0x1)>0;
            devInfo.BatteryFault = (flags & 0x2)>0;
            devInfo.RadioConnection = (flags & 0x4)>0;
            devInfo.ErrorFlag = (flags & 0x8)>0;
            // Status 1 is DEV_CHECK_FOUND_DFU in DeviceCheckReturn.
            devInfo.IsInDFUMode = (status == 1);
            // When the DoBattCheck application setting is off, a reported battery fault is masked
            // so callers always see false.
            if (Properties.Settings.Default.DoBattCheck == false) {
                devInfo.BatteryFault = false;
            }
            return (DeviceCheckReturn)status;
        }
        /// <summary>
        /// Runs the native full upgrade and casts its status to VEXErrorValues; startState is
        /// passed as an int so the upgrade can begin at a later DownloadState stage.
        /// </summary>
        public static VEXErrorValues DoCompleteDownload(string sysFileFolder, bool installGraphicalInterface, bool force, DownloadState startState = DownloadState.DLD_STATE_CONNECTING) {
            return (VEXErrorValues) DoFullUpgrade(sysFileFolder, installGraphicalInterface, force, (int)startState);
        }
        public static DownloadState GetDldState() {
            return (DownloadState)GetDownloadState();
        }

        public static VEXErrorValues DldSmartRadio(string sysFileFolder, bool controllerRadio, bool force) {
            return (VEXErrorValues)DownloadSmartRadio(sysFileFolder, controllerRadio, force);
        }

        public static VEXErrorValues UpdateDevice(string sysFileFolder, DeviceID devID, int port) {
            return (VEXErrorValues)DownloadV1Device(sysFileFolder, (int)devID, port);
        }

        /// <summary>
        /// Reads the library's progress message as an ANSI string from the pointer it returns; the
        /// pointer is not freed here.
        /// </summary>
        public static string GetProgressText() {
            IntPtr p = GetProgressString();
            return Marshal.PtrToStringAnsi(p);
        }

        public static int GetProgressValue() {
            return GetProgress();
        }
        public static String StringFromNativeUtf8(IntPtr nativeUtf8) {
            // Counts bytes up to the first zero byte, copies exactly that many and decodes them as
            // UTF-8; for bytes 42 6F 74 00 the length is 3 and the result is "Bot".
            int len = 0;
            while (Marshal.ReadByte(nativeUtf8, len) != 0) ++len;
            byte[] buffer = new byte[len];
            Marshal.Copy(nativeUtf8, buffer, 0, buffer.Length);
            return Encoding.UTF8.GetString(buffer);
        }

        /// <summary>
        /// Reads the name into a 42-byte unmanaged buffer, then reverses the substitution
        /// SetTheRobotname applies, turning '$' back into 'g' and '\'' back into 'j'.
        /// </summary>
        public static string GetTheRobotName() {
            // The buffer is freed after decoding on every path; when the native call fails the
            // name stays empty.
            IntPtr p = Marshal.AllocHGlobal(42);
            int outLen = 0;
            int status = GetRobotName(p, 42, out outLen);
            string robotName = string.Empty;
            if (status == VEX_ALL_GOOD) {
                robotName = StringFromNativeUtf8(p);
            }
            Marshal.FreeHGlobal(p);
            StringBuilder sb = new StringBuilder();
            // Each character is checked once; only '$' and '\'' are replaced and everything else
            // is copied unchanged.
            foreach (char i in robotName) {
                switch (i) {
                    case '$':
                        sb.Append('g');
                        continue;
                    case '\'':
                        sb.Append('j');
                        continue;
                }
                sb.Append(i);
            }
            return sb.ToString();
        }

        /// <summary>
        /// Before sending a name to the device, replaces g with '$' and j with '\''. Every
        /// character in the set %&amp;[]\^{}|;'$ is turned into a space, so a literal '$' or '\''
        /// typed by the user reads back as a space, not as itself. The switch is case-sensitive, so
        /// only lowercase g and j are remapped. True means the native call returned a status of 0.
        /// </summary>
        public static bool SetTheRobotname(string robotName) {
            StringBuilder sb = new StringBuilder();
                                   
            foreach (char i in robotName) {
                switch (i) {
                    case '%':
                    case '&':
                    case '[':
                    case ']':
                    case '\\':
                    case '^':
                    case '{':
                    case '}':
                    case '|':
                    case ';':
                    case '\'':
                    case '$':
                        sb.Append(' ');
                        continue;
                    case 'g':
                        sb.Append('$');
                        continue;
                    case 'j':
                        sb.Append('\'');
                        continue;
                    }
                    sb.Append(i);
            }
            // The byte count is taken from the UTF-8 encoding rather than the character count, so
            // a name with a two-byte character like "é" sends one more byte than it has
            // characters.
            int byteLen = Encoding.UTF8.GetByteCount(sb.ToString());
            return SetRobotName(Encoding.UTF8.GetBytes(sb.ToString()), byteLen) == VEX_ALL_GOOD;
        }

        /// <summary>
        /// Reads the version of the system files in sysFolderPath; the outs are zeroed first and
        /// true means the native status was 0.
        /// </summary>
        public static bool GetSystemVersionFromFile(string sysFolderPath, out int major, out int minor, out int build, out int beta) {
            major = minor = build = beta = 0;
            return GetSysFileVersion(sysFolderPath, out major, out minor, out build, out beta) == VEX_ALL_GOOD;
        }

        /// <summary>
        /// Reads the version of one firmware file chosen by fileID, passed to the library as its
        /// integer value.
        /// </summary>
        public static bool GetFirmwareFileVersion(string sysFolderPath,SystemFiles fileID, out int major, out int minor, out int beta) {
            major = minor = beta = 0;
            return GetFirmwareInfo(sysFolderPath, (int)fileID, out major, out minor, out beta) == VEX_ALL_GOOD;

        }


        public static int GetSensorsToUpdateCount() {
            return GetSensorNeedsUpdateCount();
        }
        public static int SetRobotQRCode() {
            return SetQRCode();
        }

        public static int GetCurrentDownloadPort() {
            return GetDownloadPort();
        }
                                           
        /// <summary>
        /// Uses a 24-byte buffer; the status record needs at least 13 bytes, and bytes 13–19 are
        /// read only if present.
        /// </summary>
        public static BrainStatusInfo GetStatusInfo() {
            IntPtr p = Marshal.AllocHGlobal(24);
            int outLen = 0;
            int status = GetBrainStatus(p, out outLen);
            BrainStatusInfo info = new BrainStatusInfo();
            if (status == VEX_ALL_GOOD) {
                // The bytes are copied into a managed array before the buffer is freed, so the
                // fields are decoded from the copy.
                byte[] record = new byte[outLen];
                Marshal.Copy(p, record, 0, outLen);
                // With outLen 15, for example, bytes 0–14 fill JoyMajorVersion through
                // NumSRConnections, and SR_JS_RSSI onward stay 0; a record under 13 bytes or a
                // failed call leaves every field 0.
                if (record.Length >= 13) {
                    info.JoyMajorVersion = record[0];
                    info.JoyMinorVersion = record[1];
                    info.SysStatus = record[2];
                    info.SysStatus4 = record[3];
                    info.SysStatus3 = record[4];
                    info.lostlinkCntr = record[5];
                    info.DeviceStatusMask1 = record[6];
                    info.DeviceStatusMask2 = record[7];
                    info.DeviceUpdateTotal = record[8];
                    info.SysStatus2 = record[9];
                    info.radioId = record[10];
                    info.PacketNo = record[11];
                    info.SysStatus5 = record[12];
                    info.ProgramState = (record.Length > 13) ? record[13] : (byte)0;
                    info.NumSRConnections = (record.Length > 14) ? record[14] : (byte)0;
                    info.SR_JS_RSSI = (record.Length >15) ? record[15] : (byte)0;
                    info.autoSlot = (record.Length > 16) ? record[16] : (byte)0;
                    info.SRUserBufferFill = (record.Length > 17) ? record[17] : (byte)0;
                    info.Spare2 = (record.Length > 18) ? record[18] : (byte)0;
                    info.Spare3 = (record.Length > 19) ? record[19] : (byte)0;
                }
            }
            Marshal.FreeHGlobal(p);
            return info;
        }

        /// <summary>
        /// Same pattern as GetStatusInfo: 24-byte buffer, copy, then decode one byte per field.
        /// </summary>
        public static BrainQueryInfoData GetQueryInfo() {
            IntPtr p = Marshal.AllocHGlobal(24);
            int outLen = 0;
            int status = GetBrainInfo(p, out outLen);
            BrainQueryInfoData info = new BrainQueryInfoData();
            if (status == VEX_ALL_GOOD) {
                byte[] record = new byte[outLen];
                Marshal.Copy(p, record, 0, outLen);
                // Fewer than 9 bytes leaves the whole struct at its defaults; byte 5 is cast to
                // DeviceID.
                if (record.Length >=9) {
                    info.JoyMajorVersion = record[0];                   
                    info.JoyMinorVersion = record[1];
                    info.BrainMajorVersion = record[2];
                    info.BrainMinorVersion = record[3];
                    info.DeviceUpateTotal = record[4];
                    info.DeviceUpdateType = (DeviceID)record[5];
                    info.BootMajorVersion = record[6];
                    info.BootMinorVersion = record[7];
                    info.BrainStatus = record[8];
                }
            }
            Marshal.FreeHGlobal(p);
            return info;
        }
        /// <summary>
        /// Allocates 104 bytes, room for 13 records of 8 bytes, and returns an empty list when the
        /// native call fails.
        /// </summary>
        public static List<DeviceObject> GetSensorList() {
            IntPtr p = Marshal.AllocHGlobal(104);
            int outLen = 0;
            int status = GetDeviceTable(p, out outLen);
            List<DeviceObject> sensorList = new List<DeviceObject>();
            if (status == VEX_ALL_GOOD){
                byte[] record = new byte[outLen];
                Marshal.Copy(p, record, 0, outLen);
                sensorList = new List<DeviceObject>();
                int i = 0;             
                // Each pass consumes 8 bytes in the order Status, Port, Address, Version, Mode,
                // Type, Update, BetaVersion; outLen 16 yields two DeviceObjects.
                while (i < record.Length) {
                    DeviceObject o = new DeviceObject();
                    o.Status = record[i++];
                    o.Port = record[i++];
                    o.Address = record[i++];
                    o.Version = record[i++];
                    o.Mode = (DeviceMode)record[i++];
                    o.Type = (DeviceID)record[i++];
                    // Only a byte of exactly 1 counts as needing an update; 0, 2 or any other
                    // value gives false.
                    o.Update = (record[i++] == 1);
                    o.BetaVersion = record[i++];
                    sensorList.Add(o);
                }
            }
            Marshal.FreeHGlobal(p);
            return sensorList;
        }
                    
        /// <summary>
        /// Queries the local or remote radio and maps the native type byte to RadioType; the outs
        /// are zeroed first and type stays RadioUnknown unless the call returns 0.
        /// </summary>
        public static bool GetRadioInfo(out RadioType type, out int minor, out int beta, out bool needUpdate, bool remote) {
            type = RadioType.RadioUnknown;
            minor = 0;
            beta = 0;
            needUpdate = false;
            byte t = 0;
            int status = GetRadioVersion(out t, out minor, out beta, out needUpdate, remote);
            Console.WriteLine("c# beta: {0}", beta);
            if (status == VEX_ALL_GOOD) {
                // 8 and 19 both map to Radio_Smart, 13 to Radio_2400 and 0 to RadioUnknown; any
                // other byte is treated as Radio900.
                switch (t) {
                    case 8:
                        type = RadioType.Radio_Smart;
                        break;
                    case 0:
                        type = RadioType.RadioUnknown;
                        break;
                    case 19:
                        type = RadioType.Radio_Smart;
                        break;
                    case 13:
                        type = RadioType.Radio_2400;
                        break;
                    default:
                        type = RadioType.Radio900;
                        break;
                }
            }
            return (status == VEX_ALL_GOOD);
        }

        public static bool GetControllerInfo( out int minor, out int beta, out bool needUpdate) {
            minor = 0;
            beta = 0;
            needUpdate = false;
            int status = GetControllerVersion( out minor, out beta, out needUpdate);
            return (status == VEX_ALL_GOOD);
        }

        public static bool SetDeviceDownloadMode(bool enable) {
            return (SetDownloadMode(enable) == VEX_ALL_GOOD);
        }

        public static bool ResetSensors() {
            return (ResetDevices() == VEX_ALL_GOOD);
        }

        public static bool SetIdleShutdownTimeout(int minutes) {
            return (SetShutdownTimeout(minutes) == VEX_ALL_GOOD);
        }

        /// <summary>
        /// Rejects ports outside 1–12 without calling the library, so the radio, controller and
        /// brain ports cannot be forced into bootload through this method.
        /// </summary>
        public static bool PutDeviceInBootload(int port) {
            if (port <= 0 || port > (int)DevicePorts.DEV_PORT12) return false; 
            return (ForcePortIntoBootload(port) == VEX_ALL_GOOD);
        }

        public static bool ClearSystemError() {
            return (ClearSysError() == VEX_ALL_GOOD);
        }

        public static bool SendButton(BrainButtons button) {
            return (SendButtonPress((int) button) == VEX_ALL_GOOD);
        }




        /// <summary>
        /// Returns whatever code the native call wrote, cast to ErrorCodes; the call's own status
        /// is not checked.
        /// </summary>
        public static ErrorCodes GetErrorCode() {
            int code = 0;
            GetCurrentErrorCode(out code);
            return (ErrorCodes)code;
        }

        public static bool DownloadUserProg(string filePath) {
            return (DownloadUserProgram(filePath) == VEX_ALL_GOOD);
        }

        public static bool SetupLog(string logFolder, LogLevels level) {
            return (SetLogFolder(logFolder, (int)level) == VEX_ALL_GOOD);
        }
        /// <summary>
        /// Every message goes to the native log with the ":::APP LOG::: " prefix at the given
        /// level, and to the console as well.
        /// </summary>
        private static void Log(string log, LogLevels level) {
            WriteLog(":::APP LOG::: "+log, (int)level);
            Console.WriteLine(log);
        }

        /// <summary>
        /// Fetches a string token by ID through the same 42-byte buffer pattern as GetTheRobotName,
        /// without any character substitution; a failed call returns an empty string.
        /// </summary>
        public static string GetToken(int tokenID) {
            IntPtr p = Marshal.AllocHGlobal(42);
            int outLen = 0;
            int status = GetToken(tokenID, p, 42, out outLen);
            string robotName = string.Empty;
            if (status == 0) {
                robotName = StringFromNativeUtf8(p);
            }
            Marshal.FreeHGlobal(p);
            return robotName;
        }

        /// <summary>
        /// Convenience wrappers that fix the level passed to Log.
        /// </summary>
        public static void LogDebug(string log) { Log(log, LogLevels.logDEBUG); }
        public static void LogInfo(string log) { Log(log, LogLevels.logINFO); }
        public static void LogWarning(string log) { Log(log, LogLevels.logWARNING); }
        public static void LogError(string log) { Log(log, LogLevels.logERROR); }

        #endregion

    }
}
