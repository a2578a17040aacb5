/*
 * Builds an in-memory catalogue of firmware images from a directory or a zip archive, then answers
 * lookups against it. Parse or ParseZip first reads a major, minor, build and optional beta system
 * version from the underscore-separated directory or archive name. parseFiles then splits each
 * file name on '-' to classify it, assign a DeviceID and PartNumber, and read a
 * REVmajor_minor_build revision. Every Get… method reads the resulting FirmwareInfo list in infos
 * and returns false, or null, until a parse has filled it. Each parse that passes its existence
 * check replaces the list.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Windows.Forms;

namespace elriLix
{
    public class RENTEROFileManager
    {
        /// <summary>
        /// These values are stored in FirmwareInfo.DeviceID for brain images, tables, fonts and RAM
        /// programs. The Get… methods look entries up by them.
        /// </summary>
        const int BRAINV1_ID = 193;
        const int BRAINV2_ID_GUI = 194;
        const int BRAINV2_ID_MENU = 195;
        const int STRING_TABLE_ID_GUI = 196;
        const int STRING_TABLE_ID_MENU = 197;
        const int ICON_TABLE_ID = 198;
        const int FONT_TABLE_ID = 199;
        const int RAM_PROG_ID = 200;
        const int FONT_TABLE_ID2 = 201;

        /// <summary>
        /// Part numbers come from the second dash group of a file name, or are assigned to table
        /// entries (the small values). getDeviceIDForPartNum maps most of them to a DeviceID.
        /// </summary>
        const int BRAINV1_PART_NUMBER = 2540;
        const int BRAINV2_PART_NUMBER = 4900;
        const int JOYSTICK_PART_NUMBER = 2530;
        const int SMART_RADIO_PART_NUMBER = 3530;
        const int MOTOR_PART_NUMBER = 2560;
        const int GYRO_PART_NUMBER = 3014;
        const int RGB_PART_NUMBER = 3012;
        const int LED_PART_NUMBER = 3010;
        const int SONAR_PART_NUMBER = 3011;
        const int STRING_TBL_PART_NUMBER_GUI = 1;
        const int STRING_TBL_PART_NUMBER_MENU = 2;
        const int ICON_TBL_PART_NUMBER = 3;
        const int FONT_TBL_PART_NUMBER = 4;
        const int RAM_PROG_PART_NUMBER = 5;
        const int FONT_TBL_PART_NUMBER2 = 6;

        /// <summary>
        /// parseDir or ParseZip creates this list, parseFiles fills it, and every Get… method reads
        /// it. It is null before the first parse.
        /// </summary>
        List<FirmwareInfo> infos;

        public string BasePath { get; private set; }
        public int SystemMajorVersion { get; private set; }
        public int SystemMinorVersion { get; private set; }
        public int SystemBuildVersion { get; private set; }
        /// <summary>
        /// Non-zero only when the name has a fourth version group that parses as an integer.
        /// Neither the constructor nor Parse's reset touches it.
        /// </summary>
        public int SystemBetaVersion { get; private set; }

        public RENTEROFileManager()
        {
            BasePath = string.Empty;
            SystemBuildVersion = 0;
            SystemMajorVersion = 0;
            SystemMinorVersion = 0;
        }

        /// <summary>
        /// Throws when the directory is missing. Otherwise it resets three version properties,
        /// records the path as BasePath and returns parseDir's result, which is false when the name
        /// or the files cannot be parsed.
        /// </summary>
        public bool Parse(string path)
        {
            if (!Directory.Exists(path))
            {
                throw new Exception(string.Format("Could not find directory path: {0}", path));
            }

            BasePath = path;
            SystemBuildVersion = 0;
            SystemMajorVersion = 0;
            SystemMinorVersion = 0;

            return parseDir(path);
        }

        /// <summary>
        /// Reads the system version from the archive's file name and lists its entries without
        /// extracting them. Each FirmwareFilePath therefore holds an entry's bare name, while Parse
        /// stores full file paths. BasePath is left unchanged.
        /// </summary>
        public bool ParseZip(string zipPath)
        {
            if (!File.Exists(zipPath))
            {
                throw new Exception(string.Format("Could not find zip path: {0}", zipPath));
            }

            infos = new List<FirmwareInfo>();
            string fileName = Path.GetFileNameWithoutExtension(zipPath);
            string[]dirName = fileName.Split(new char[] { '_'});
            // Fewer than three groups cannot hold major, minor and build, so the archive is
            // rejected before it is opened.
            if (dirName.Length < 3)
            {
                return false;
            }

            try
            {
                int major = 0;
                // Version groups are counted from the end of the name. "Pkg_1_2_3" splits to
                // Pkg,1,2,3; "Pkg" is fourth from last and is not a number, so this is a dot
                // release with major 1, minor 2 and build 3. "Pkg_1_2_3_4" has "1" in that
                // position, giving major 1, minor 2, build 3 and beta 4.
                if (dirName.Length > 3 && int.TryParse(dirName[dirName.Length - 4], out major))
                {
                    //this is a major rentero release
                    SystemMajorVersion = major;
                    SystemBetaVersion = int.Parse(dirName[dirName.Length - 1]);
                    SystemBuildVersion = int.Parse(dirName[dirName.Length - 2]);
                    SystemMinorVersion = int.Parse(dirName[dirName.Length - 3]);
                }
                else
                {
                    //This is a dot release.
                    SystemBuildVersion = int.Parse(dirName[dirName.Length - 1]);
                    SystemMinorVersion = int.Parse(dirName[dirName.Length - 2]);
                    SystemMajorVersion = int.Parse(dirName[dirName.Length - 3]);
                    SystemBetaVersion = 0;
                }
            }
            catch (Exception e)
            {
                // A non-numeric group makes int.Parse throw and the archive is rejected. Version
                // properties assigned before the failing group keep their new values.
                Console.WriteLine(e);
                return false;
            }

            List<string> firmwareFile = new List<string>();
            // entry.Name drops any folder path inside the archive, so nested entries are
            // classified by their file name alone.
            using (ZipArchive archive = System.IO.Compression.ZipFile.OpenRead(zipPath))
            {
                foreach (ZipArchiveEntry entry in archive.Entries)
                {
                    Console.WriteLine(entry.FullName);
                    firmwareFile.Add(entry.Name);
                }
            }

            return parseFiles(firmwareFile.ToArray());
        }

        /// <summary>
        /// Returns every RAM-program entry, each with the SlotNumber parsed from its name. It
        /// returns null when nothing has been parsed, but an empty list when entries exist and none
        /// is a RAM program.
        /// </summary>
        public List<FirmwareInfo> GetRAMApps()
        {
            if (infos == null || infos.Count == 0)
            {
                return null;
            }

            return infos.Where(x => x.DeviceID == RAM_PROG_ID).ToList();
        }

        /// <summary>
        /// menuVersion selects the MENU or GUI string table. The Any check guards Find, which would
        /// otherwise return a default FirmwareInfo with a null path. When several files share the
        /// DeviceID, Find returns the first in parse order.
        /// </summary>
        public bool GetStringTableInfo(bool menuVersion, out string firmwareFile)
        {
            firmwareFile = string.Empty;
            if (infos == null || infos.Count == 0)
            {
                return false;
            }
            try
            {
                if (!infos.Any(x => x.DeviceID == (menuVersion? STRING_TABLE_ID_MENU : STRING_TABLE_ID_GUI)))
                {
                    return false;
                }

                FirmwareInfo info = infos.Find(x => x.DeviceID == (menuVersion ? STRING_TABLE_ID_MENU : STRING_TABLE_ID_GUI));
                firmwareFile = info.FirmwareFilePath;
            }
            catch (Exception e)
            {
                Console.WriteLine("Error getting info for String Table");
                Console.WriteLine(e);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Uses the same lookup pattern for the icon table entry. firmwareFile is empty whenever
        /// the result is false.
        /// </summary>
        public bool GetIconTableInfo(out string firmwareFile)
        {
            firmwareFile = string.Empty;
            if (infos == null || infos.Count == 0)
            {
                return false;
            }
            try
            {
                if (!infos.Any(x => x.DeviceID == ICON_TABLE_ID))
                {
                    return false;
                }

                FirmwareInfo info = infos.Find(x => x.DeviceID == ICON_TABLE_ID);
                firmwareFile = info.FirmwareFilePath;
            }
            catch (Exception e)
            {
                Console.WriteLine("Error getting info for Icon Table");
                Console.WriteLine(e);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Finds the entry classified from a name whose first two groups are "font" and "latin".
        /// </summary>
        public bool GetFontInfo(out string firmwareFile)
        {
            firmwareFile = string.Empty;
            if (infos == null || infos.Count == 0)
            {
                return false;
            }
            try
            {
                if (!infos.Any(x => x.DeviceID == FONT_TABLE_ID))
                {
                    return false;
                }

                FirmwareInfo info = infos.Find(x => x.DeviceID == FONT_TABLE_ID);
                firmwareFile = info.FirmwareFilePath;
            }
            catch (Exception e)
            {
                Console.WriteLine("Error getting info for Font Table");
                Console.WriteLine(e);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Finds the entry classified from a "font-arabic" name, stored under FONT_TABLE_ID2.
        /// </summary>
        public bool GetFontInfo2(out string firmwareFile)
        {
            firmwareFile = string.Empty;
            if (infos == null || infos.Count == 0)
            {
                return false;
            }
            try
            {
                if (!infos.Any(x => x.DeviceID == FONT_TABLE_ID2))
                {
                    return false;
                }

                FirmwareInfo info = infos.Find(x => x.DeviceID == FONT_TABLE_ID2);
                firmwareFile = info.FirmwareFilePath;
            }
            catch (Exception e)
            {
                Console.WriteLine("Error getting info for Font Table2");
                Console.WriteLine(e);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Matches the enum's integer value against DeviceID, so it finds entries resolved by
        /// getDeviceIDForPartNum. That includes bootloaders, whose DeviceID is their bootloader
        /// PartNumber unless it equals a listed part number. On false the versions are zero and the
        /// path is empty.
        /// </summary>
        public bool GetDeviceInfo(VEXIQCDCLibWrapper.DeviceID device, out string firmwareFile, out int major, out int minor, out int build)
        {
            major = 0;
            minor = 0;
            build = 0;
            firmwareFile = string.Empty;
            if (infos == null || infos.Count == 0)
            {
                return false;
            }
            try
            {
                if (!infos.Any(x => x.DeviceID == (int)device))
                {
                    return false;
                }
                FirmwareInfo info = infos.Find(x => x.DeviceID == (int)device);
                major = info.MajorVersion;
                minor = info.MinorVersion;
                build = info.BuildVersion;
                firmwareFile = info.FirmwareFilePath;

            }
            catch (Exception e)
            {
                Console.WriteLine("Error getting info for DeviceID: {0}", device);
                Console.WriteLine(e);
                return false;
            }

            return true;

        }

        /// <summary>
        /// Finds the entry whose part-number group was 2540, which getDeviceIDForPartNum maps to
        /// BRAINV1_ID. Its versions come from the file's REV group.
        /// </summary>
        public bool GetBrainV1Info(out string firmwareFile, out int major, out int minor, out int build)
        {
            major = 0;
            minor = 0;
            build = 0;
            firmwareFile = string.Empty;
            if (infos == null || infos.Count == 0)
            {
                return false;
            }
            try
            {
                if (!infos.Any(x => x.DeviceID == BRAINV1_ID))
                {
                    return false;
                }

                FirmwareInfo info = infos.Find(x => x.DeviceID == BRAINV1_ID);
                major = info.MajorVersion;
                minor = info.MinorVersion;
                build = info.BuildVersion;
                firmwareFile = info.FirmwareFilePath;
                
            }
            catch(Exception e)
            {
                Console.WriteLine("Error getting info for BrainV1");
                Console.WriteLine(e);
                return false;
            }

            return true;
        }

        /// <summary>
        /// menuVersion picks the MENU or GUI brain entry. parseFiles sets these DeviceIDs directly
        /// from the fourth dash group, not through a part number.
        /// </summary>
        public bool GetBrainV2Info(bool menuVersion, out string firmwareFile, out int major, out int minor, out int build)
        {
            major = 0;
            minor = 0;
            build = 0;
            firmwareFile = string.Empty;
            if (infos == null || infos.Count == 0)
            {
                return false;
            }

            try
            {
                if (!infos.Any(x => x.DeviceID == (menuVersion? BRAINV2_ID_MENU : BRAINV2_ID_GUI)))
                {
                    return false;
                }

                FirmwareInfo info = infos.Find(x => x.DeviceID == (menuVersion ? BRAINV2_ID_MENU : BRAINV2_ID_GUI));
                major = info.MajorVersion;
                minor = info.MinorVersion;
                build = info.BuildVersion;
                firmwareFile = info.FirmwareFilePath;
                
            }
            catch (Exception e)
            {
                Console.WriteLine("Error getting info for BrainV2");
                Console.WriteLine(e);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Classifies each name by its dash-separated groups and appends a FirmwareInfo for each
        /// name that yields a REV version. Malformed names are written to the console and skipped.
        /// It appends to infos, which the caller must already have created, and returns true when
        /// infos holds at least one entry.
        /// </summary>
        private bool parseFiles(string[] firmwareFiles)
        {
            if (firmwareFiles == null || firmwareFiles.Length == 0)
            {
                return false;
            }

            foreach (string f in firmwareFiles)
            {
                // Only the last extension is stripped before splitting, so the revision group must
                // not contain '-'. Its parts are separated by '_' instead.
                string[] parsedFile = Path.GetFileNameWithoutExtension(f).Split(new char[] { '-' });
                FirmwareInfo info = new FirmwareInfo();
                info.DeviceID = 0;
                // Every recognised layout needs at least four groups, so shorter names are skipped
                // before any classification.
                if (parsedFile.Length < 4)
                {
                    Console.WriteLine("Found incorct format file name: {0}", f);
                    continue;
                }
                try
                {
                    // Example: "Brain-String-x-GUI-REV1_2_3" becomes the GUI string table
                    // (DeviceID 196, part 1), with its revision read from the fifth group. A
                    // "Brain" name whose second group is neither String nor Icons leaves DeviceID
                    // and PartNumber at 0.
                    if (parsedFile[0] == "Brain")
                    {
                        if (parsedFile[1] == "String")
                        {
                            if (parsedFile[3] == "GUI")
                            {
                                info.DeviceID = STRING_TABLE_ID_GUI;
                                info.PartNumber = STRING_TBL_PART_NUMBER_GUI;
                            }
                            else if (parsedFile[3] == "MENU")
                            {
                                info.DeviceID = STRING_TABLE_ID_MENU;
                                info.PartNumber = STRING_TBL_PART_NUMBER_MENU;
                            }
                        }
                        else if (parsedFile[1] == "Icons")
                        {
                            info.DeviceID = ICON_TABLE_ID;
                            info.PartNumber = ICON_TBL_PART_NUMBER;
                        }
                    }
                    else if (parsedFile[0] == "font")
                    {
                        if (parsedFile[1] == "latin")
                        {
                            info.DeviceID = FONT_TABLE_ID;
                            info.PartNumber = FONT_TBL_PART_NUMBER;
                        }
                        else if (parsedFile[1] == "arabic")
                        {
                            info.DeviceID = FONT_TABLE_ID2;
                            info.PartNumber = FONT_TBL_PART_NUMBER2;
                        }
                    }
                    else if (parsedFile[0] == "RAM")
                    {
                        // RAM names carry a numeric slot in the second group and the revision in
                        // the fourth, so "RAM-3-x-REV1_0_0" gives slot 3. A non-numeric slot
                        // throws and the file is skipped.
                        info.DeviceID = RAM_PROG_ID;
                        info.PartNumber = RAM_PROG_PART_NUMBER;
                        info.SlotNumber = int.Parse(parsedFile[1]);
                    }
                    //parse bootloaders
                    else if (parsedFile[1] == "Bootloader")
                    {
                        // Bootloaders get only a PartNumber from the DeviceID enum here; DeviceID
                        // stays 0 until it is resolved from that PartNumber below. A third group
                        // equal to ROM in any case picks the ROM value, and anything else picks
                        // the RAM value. An unknown device name throws and the file is skipped.
                        switch (parsedFile[0].ToUpper())
                        {
                            case "GYRO":
                                if (parsedFile[2].ToUpper() == "ROM")
                                {
                                    info.PartNumber = (int)VEXIQCDCLibWrapper.DeviceID.BL_GYRO_ROM;
                                }
                                else
                                {
                                    info.PartNumber = (int)VEXIQCDCLibWrapper.DeviceID.BL_GYRO_RAM;
                                }
                                break;
                            case "MOTOR":
                                if (parsedFile[2].ToUpper() == "ROM")
                                {
                                    info.PartNumber = (int)VEXIQCDCLibWrapper.DeviceID.BL_MOTOR_ROM;
                                }
                                else
                                {
                                    info.PartNumber = (int)VEXIQCDCLibWrapper.DeviceID.BL_MOTOR_RAM;
                                }
                                break;
                            case "SONAR":
                                if (parsedFile[2].ToUpper() == "ROM")
                                {
                                    info.PartNumber = (int)VEXIQCDCLibWrapper.DeviceID.BL_SONAR_ROM;
                                }
                                else
                                {
                                    info.PartNumber = (int)VEXIQCDCLibWrapper.DeviceID.BL_SONAR_RAM;
                                }
                                break;
                            case "LED":
                                if (parsedFile[2].ToUpper() == "ROM")
                                {
                                    info.PartNumber = (int)VEXIQCDCLibWrapper.DeviceID.BL_LED_ROM;
                                }
                                else
                                {
                                    info.PartNumber = (int)VEXIQCDCLibWrapper.DeviceID.BL_LED_RAM;
                                }
                                break;
                            case "RGB":
                                if (parsedFile[2].ToUpper() == "ROM")
                                {
                                    info.PartNumber = (int)VEXIQCDCLibWrapper.DeviceID.BL_RGB_ROM;
                                }
                                else
                                {
                                    info.PartNumber = (int)VEXIQCDCLibWrapper.DeviceID.BL_RGB_RAM;
                                }
                                break;
                            default:
                                throw new Exception("Bootloader file name error.");
                        }
                    }
                    else
                    {
                        // Any other name is read as a part-number file, so its second group must
                        // be an integer. "Main-4900-x-GUI-REV1_2_3" gives BRAINV2_ID_GUI with part
                        // 4900 and a fifth-group revision. "Motor-2560-x-REV1_0_4" leaves DeviceID
                        // at 0, with the revision in the fourth group.
                        if (parsedFile[3] == "GUI")
                        {
                            info.DeviceID = BRAINV2_ID_GUI;
                        }
                        else if (parsedFile[3] == "MENU")
                        {
                            info.DeviceID = BRAINV2_ID_MENU;
                        }
                        info.PartNumber = int.Parse(parsedFile[1]);
                    }
                }
                catch (Exception e)
                {
                    Console.WriteLine("Found incorct format file name: {0}", f);
                    Console.WriteLine(e);
                    continue;
                }

                // Chooses the group that holds the revision. Fonts use the third group, and RAM
                // programs or entries still at DeviceID 0 use the fourth. Other classified entries
                // use the fifth, or an empty string that then fails the REV check.
                string tempString = parsedFile[3];
                if (info.DeviceID == FONT_TABLE_ID || info.DeviceID == FONT_TABLE_ID2)
                {
                    tempString = parsedFile[2];
                }
                else if (info.DeviceID != 0 && info.DeviceID != RAM_PROG_ID)
                {
                    tempString = parsedFile.Length > 4 ? parsedFile[4] : string.Empty;
                }

                // The prefix test ignores case: "rev1_2_3" passes, and Remove strips the three
                // prefix characters, leaving "1_2_3".
                if (!tempString.ToUpper().StartsWith("REV"))
                {
                    Console.WriteLine("Found incorct format file name: {0}", f);
                    continue;
                }

                string[] version = tempString.Remove(0, 3).Split(new char[] { '_' });
                // Fewer than three '_' parts cannot give major, minor and build. Any extra parts
                // are ignored.
                if (version.Length < 3)
                {
                    Console.WriteLine("Found incorct format file name: {0}", f);
                    continue;
                }

                try
                {
                    info.MajorVersion = int.Parse(version[0]);
                    info.MinorVersion = int.Parse(version[1]);
                    info.BuildVersion = int.Parse(version[2]);
                }
                catch (Exception e)
                {
                    Console.WriteLine("Found incorct format file name: {0}", f);
                    Console.WriteLine(e);
                    continue;
                }

                // Part-number files and bootloaders still at 0 get their DeviceID from the part
                // number. For example, 2560 becomes the motor DeviceID, while an unlisted number
                // becomes the DeviceID itself.
                if (info.DeviceID == 0)
                {
                    info.DeviceID = getDeviceIDForPartNum(info.PartNumber);
                }
                // Stores f as given: a full path from parseDir, or a bare entry name from
                // ParseZip.
                info.FirmwareFilePath = f;
                infos.Add(info);
            }
            return infos.Count > 0;
        }

        /// <summary>
        /// Applies the same version parse as ParseZip to the last path component. It then parses
        /// every file directly in the directory, not in subdirectories. An empty directory returns
        /// false.
        /// </summary>
        private bool parseDir(string dir)
        {
            infos = new List<FirmwareInfo>();
            // A path ending in a separator has an empty file name, which gives a single group and
            // returns false.
            string[] dirName = Path.GetFileName(dir).Split(new char[] { '_' });
            if (dirName.Length < 3)
            {
                return false;
            }

            try
            {
                int major = 0;
                if (dirName.Length > 3 && int.TryParse(dirName[dirName.Length - 4], out major))
                {
                    //this is a major rentero release
                    SystemMajorVersion = major;
                    SystemBetaVersion = int.Parse(dirName[dirName.Length - 1]);
                    SystemBuildVersion = int.Parse(dirName[dirName.Length - 2]);
                    SystemMinorVersion = int.Parse(dirName[dirName.Length - 3]);
                }
                else
                {
                    //This is a dot release.
                    SystemBuildVersion = int.Parse(dirName[dirName.Length - 1]);
                    SystemMinorVersion = int.Parse(dirName[dirName.Length - 2]);
                    SystemMajorVersion = int.Parse(dirName[dirName.Length - 3]);
                    SystemBetaVersion = 0;
                }
            }
            catch (Exception e)
            {
                Console.WriteLine(e);
                return false;
            }

            string[] firmwareFiles = Directory.GetFiles(dir);
            if (firmwareFiles.Length == 0)
            {
                return false;
            }
            return parseFiles(firmwareFiles);
        }

        /// <summary>
        /// Maps part numbers to DeviceIDs; table part numbers 1 to 3 map back to their table IDs.
        /// Unlisted numbers pass through unchanged, so a bootloader PartNumber becomes its own
        /// DeviceID and 0 stays 0.
        /// </summary>
        private int getDeviceIDForPartNum(int partNum)
        {
            int retVal = 0;
            switch (partNum)
            {
                case BRAINV1_PART_NUMBER:
                    retVal = BRAINV1_ID;
                    break;
                case STRING_TBL_PART_NUMBER_GUI:
                    retVal = STRING_TABLE_ID_GUI;
                    break;
                case STRING_TBL_PART_NUMBER_MENU:
                    retVal = STRING_TABLE_ID_MENU;
                    break;
                case ICON_TBL_PART_NUMBER:
                    retVal = ICON_TABLE_ID;
                    break;
                case JOYSTICK_PART_NUMBER:
                    retVal = (int)VEXIQCDCLibWrapper.DeviceID.IQ_CONTROLLER;
                    break;
                case MOTOR_PART_NUMBER:
                    retVal = (int)VEXIQCDCLibWrapper.DeviceID.IQ_MOTOR;
                    break;
                case GYRO_PART_NUMBER:
                    retVal = (int)VEXIQCDCLibWrapper.DeviceID.IQ_GYRO;
                    break;
                case RGB_PART_NUMBER:
                    retVal = (int)VEXIQCDCLibWrapper.DeviceID.IQ_RGB;
                    break;
                case LED_PART_NUMBER:
                    retVal = (int)VEXIQCDCLibWrapper.DeviceID.IQ_LED;
                    break;
                case SONAR_PART_NUMBER:
                    retVal = (int)VEXIQCDCLibWrapper.DeviceID.IQ_SONAR;
                    break;
                case SMART_RADIO_PART_NUMBER:
                    retVal = (int)VEXIQCDCLibWrapper.DeviceID.IQ_SMARTRADIO;
                    break;
                default:
                    retVal = partNum;
                    break;
            }
            return retVal;
        }

        /// <summary>
        /// One catalogue entry. SlotNumber is set only for RAM programs, and FirmwareFilePath is
        /// assigned only after the revision has parsed.
        /// </summary>
        public struct FirmwareInfo
        {
            public int DeviceID;
            public int PartNumber;
            public int SlotNumber;
            public int MajorVersion;
            public int MinorVersion;
            public int BuildVersion;
            public string FirmwareFilePath;
        }
    }
}
