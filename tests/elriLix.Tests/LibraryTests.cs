/*
 * Calls the program's lower layers directly, with no window: package parsing, password encryption,
 * help-folder parsing, and the brain library. The brain library reads and writes the device file
 * that Harness.Brain fills. The brain tests check both the return values and the lines left in
 * that file, which they read back with Harness.BrainValue.
 */
using System;
using System.IO;
using System.Linq;
using Xunit;

namespace elriLix.Tests
{
    /// <summary>The parts the jobs rest on: packages, stored password, help folder, the brain's library.</summary>
    public class LibraryTests
    {
        [Fact]
        public void ParseZipReadsVersionAndFirmwareFiles()
        {
            string dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
            RENTEROFileManager m = new RENTEROFileManager();
            Assert.True(m.ParseZip(Harness.Package(dir, "IQ_2_1_3_4", "2_1_3", "1_7_2")));
            Assert.Equal(new[] { 2, 1, 3, 4 }, new[] { m.SystemMajorVersion, m.SystemMinorVersion, m.SystemBuildVersion, m.SystemBetaVersion });
            string file;
            int major, minor, build;
            // With false the GUI file is chosen, not the menu file that the package also holds.
            Assert.True(m.GetBrainV2Info(false, out file, out major, out minor, out build));
            Assert.Equal("IQ2Brain-4900-0-GUI-REV2_1_3.bin", file);
            Assert.True(m.GetBrainV1Info(out file, out major, out minor, out build));
            Assert.True(m.GetDeviceInfo(VEXIQCDCLibWrapper.DeviceID.IQ_MOTOR, out file, out major, out minor, out build));
            Assert.Equal(new[] { 1, 7, 2 }, new[] { major, minor, build });
            // The package holds no gyro file, so this lookup fails.
            Assert.False(m.GetDeviceInfo(VEXIQCDCLibWrapper.DeviceID.IQ_GYRO, out file, out major, out minor, out build));

            // A dot release has three numbers and no beta; a name without a version is refused.
            Assert.True(m.ParseZip(Harness.Package(dir, "IQ_2_0_9", "2_0_9")));
            Assert.Equal(new[] { 2, 0, 9, 0 }, new[] { m.SystemMajorVersion, m.SystemMinorVersion, m.SystemBuildVersion, m.SystemBetaVersion });
            Assert.False(m.ParseZip(Harness.Package(dir, "IQ_latest")));
        }

        [Fact]
        public void StoredPasswordRoundTripsWithTokenOne()
        {
            // The key must be 24 characters long. The non-ASCII password checks that encryption
            // and decryption keep such characters.
            string key = VEXIQCDCLibWrapper.GetToken((int)WinVEXUtilityToken.UPGRADE_PASS);
            Assert.Equal(24, key.Length);
            string stored = Encryption.Encrypt("pässword", key);
            Assert.NotEqual("pässword", stored);
            Assert.Equal("pässword", Encryption.Decrypt(stored, key));
            // The admin token is never the password key, and a start argument cannot know it.
            Assert.NotEqual(key, VEXIQCDCLibWrapper.GetToken(0));
            Assert.Equal("pässword", Encryption.Decrypt(Encryption.Encrypt("pässword", Encryption.DefaultKey), Encryption.DefaultKey));
        }

        [Fact]
        public void HelpFolderListsIdAndVersion()
        {
            string dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
            Assert.Null(VEXHelpFiles.ParseFolder(dir));
            Directory.CreateDirectory(dir);
            File.WriteAllText(Path.Combine(dir, "0_3_Help.html"), "help");
            File.WriteAllText(Path.Combine(dir, "readme.txt"), "not a help file");
            // Single proves that readme.txt is not listed.
            HelpFileEntry entry = VEXHelpFiles.ParseFolder(dir).Single();
            Assert.Equal(HelpFileIDs.RenteRoUtil_Help, entry.ID);
            Assert.Equal(3, entry.Version);
            Assert.Equal(VEXDirectorys.PUBLIC_URI + "Help/0_3_Help.html", entry.FileURI.AbsoluteUri);
        }

        [Fact]
        public void RobotNameMapsGAndJOnTheBrain()
        {
            Harness.Brain(Harness.V2Brain);
            // On the brain each lowercase g is stored as $, the semicolon as a space and lowercase
            // j as an apostrophe, while capital J stays. Reading the name back turns $ and the
            // apostrophe into g and j, so the semicolon is not restored.
            Assert.True(VEXIQCDCLibWrapper.SetTheRobotname("Big Jaguar;j"));
            Assert.Equal("Bi$ Ja$uar '", Harness.BrainValue("name"));
            Assert.Equal("Big Jaguar j", VEXIQCDCLibWrapper.GetTheRobotName());
        }

        [Fact]
        public void SensorListAndDeviceFlagsComeFromTheBrain()
        {
            Harness.Brain(Harness.V2Brain.Replace("flags=1", "flags=7"), "port2=7,0,1,0,1\n");
            var sensors = VEXIQCDCLibWrapper.GetSensorList();
            // Twelve entries come back though the file lists only two ports, and the third reads
            // as empty.
            Assert.Equal(12, sensors.Count);
            Assert.Equal(VEXIQCDCLibWrapper.DeviceID.IQ_MOTOR, sensors[0].Type);
            Assert.Equal(6, sensors[0].Version);
            Assert.Equal(VEXIQCDCLibWrapper.DeviceMode.BOOT, sensors[1].Mode);
            Assert.True(sensors[1].Update);
            Assert.Equal(VEXIQCDCLibWrapper.DeviceID.IQ_EMPTY, sensors[2].Type);
            Assert.Equal(1, VEXIQCDCLibWrapper.GetSensorsToUpdateCount());

            VEXIQCDCLibWrapper.DeviceInfo info;
            // A battery fault is reported only while DoBattCheck is on, as the second GetDevices
            // call shows.
            Properties.Settings.Default.DoBattCheck = true;
            Assert.Equal(VEXIQCDCLibWrapper.DeviceCheckReturn.DEV_CHECK_FOUND_DEV, VEXIQCDCLibWrapper.GetDevices(out info));
            Assert.True(info.IsGUI && info.BatteryFault && info.RadioConnection && !info.ErrorFlag);
            Assert.Equal(new[] { 2, 1, 3, 0, 2 }, new[] { info.MajorVersion, info.MinorVersion, info.BuildVersion, info.BetaVersion, info.HarwareVersion });
            Properties.Settings.Default.DoBattCheck = false;
            VEXIQCDCLibWrapper.GetDevices(out info);
            Assert.False(info.BatteryFault);
            // Put back so that later tests see the setting as it was.
            Properties.Settings.Default.DoBattCheck = true;
        }
    }
}
