using System;
using System.Linq;
using ValvaNia;
using Xunit;

namespace Update_II.Tests
{
    public class CUpdateTests
    {
        private static string[] Versions(EDeviceType devType, bool bIsM16C65, bool bIsReceiverBoardIdxB)
        {
            string strSoftware = "", strPrograms = "";
            bool bFound = new CUpdate().GetProgFileVersion(ref strSoftware, ref strPrograms, bIsM16C65, bIsReceiverBoardIdxB, devType);
            return bFound ? new[] { strSoftware, strPrograms } : null;
        }

        [Fact]
        public void GetProgFileVersion_ReadsTheImageThatFitsTypeCpuAndBoard()
        {
            // Each image carries a different version, so the returned pair shows which software
            // and EEPROM file was picked for each type, CPU flag and board-B flag.
            using (new TestPackage("pHotoFlex.mot", TestPackage.Image("1.01"), "pHotoFlex_P.mot", TestPackage.Image("1.02"),
                                   "pHotoFlex_T.mot", TestPackage.Image("1.03"), "Turb750.mot", TestPackage.Image("1.04"),
                                   "Photo_S6_S12.mot", TestPackage.Image("1.05", true), "pHotoFlexEEP.mot", TestPackage.Image("2.01"),
                                   "pHotoFlexEEP_v01.mot", TestPackage.Image("2.02"), "pHotoFlexEEP_PT.mot", TestPackage.Image("2.03")))
            {
                Assert.Equal(new[] { "1.01", "2.01" }, Versions(EDeviceType.DEV_PHOTOFLEX, true, false));
                // On M16C65 the EEPROM file depends on board B: 2.01 without it, 2.02 with it.
                // Without M16C65 the software comes from _P for a plain pHotoFlex or from _T for
                // the turbidity variant, and the EEPROM from _PT.
                Assert.Equal(new[] { "1.01", "2.02" }, Versions(EDeviceType.DEV_PHOTOFLEX_TURB, true, true));
                Assert.Equal(new[] { "1.02", "2.03" }, Versions(EDeviceType.DEV_PHOTOFLEX, false, true));
                Assert.Equal(new[] { "1.03", "2.03" }, Versions(EDeviceType.DEV_PHOTOFLEX_TURB, false, false));
                // Turbidity-only and PhotoLab types get an empty EEPROM version yet still count as
                // found.
                Assert.Equal(new[] { "1.03", "" }, Versions(EDeviceType.DEV_TURB_430_IR, false, false));
                Assert.Equal(new[] { "1.01", "" }, Versions(EDeviceType.DEV_TURB_430_T, true, false));
                Assert.Equal(new[] { "1.04", "" }, Versions(EDeviceType.DEV_TURB_750_T, true, false));
                Assert.Equal(new[] { "1.05", "" }, Versions(EDeviceType.DEV_PHOTOLAB, true, false));
                Assert.Null(Versions(EDeviceType.DEV_UNKNOWN, true, false));

                int nVersion = 0;
                // The integer overload gives the version as a number, 1.05 as 105.
                Assert.True(new CUpdate().GetProgFileVersion(ref nVersion, true, false, EDeviceType.DEV_PHOTOLAB));
                Assert.Equal(105, nVersion);
            }
            // Without the images nothing is found.
            Assert.Null(Versions(EDeviceType.DEV_PHOTOFLEX, true, false));
        }

        [Fact]
        public void GetManufacturerFromPackage_ReadsTheIniAndFailsWithoutIt()
        {
            EManufacturerType manType = EManufacturerType.MAN_YSI;

            Assert.False(new CUpdate().GetManufacturerFromPackage(ref manType));
            // The key sits in section common with spaces around the equals sign, and the value 2
            // must map to MAN_YSI.
            using (new TestPackage("ProgDevice.ini", "[common]\r\nmanufacturer = 2\r\n"))
            {
                Assert.True(new CUpdate().GetManufacturerFromPackage(ref manType));
                Assert.Equal(EManufacturerType.MAN_YSI, manType);
            }
            using (new TestPackage("ProgDevice.ini", TestPackage.Ini("7")))
            {
                // With Ini("7") the read still succeeds, but the type comes back as MAN_UNKNOWN.
                Assert.True(new CUpdate().GetManufacturerFromPackage(ref manType));
                Assert.Equal(EManufacturerType.MAN_UNKNOWN, manType);
            }
        }

        // Runs the update on the device as Form1 does and returns its steps as the device received
        // them: each image by its file name, the EEPROM writer, the manufacturer and the clock.
        private static string[] UpdateSteps(TestDevice device, TestPackage package, bool bIntern, EDeviceType devType, bool bComplete)
        {
            UiThread.Run(() =>
            {
                Program.g_curDevice.ConnectedCOMPort = device.Port;
                Program.g_curDevice.Baudrate = 4800;
                Program.g_curDevice.DevType = devType;
                Program.g_curDevice.Identity.m_bBootloaderActive = false;
                Assert.True(Program.g_curUpdate.PerformSoftwareUpdate(bIntern, devType, EManufacturerType.MAN_CHEMETRICS, true, false, false, bComplete));
            });
            // Lines the package recognises as part of one of its images become that image's file
            // name. Other lines are cut to the command before #, and only images, U.402, U.360 and
            // A.1600 are kept.
            return device.Received().Select(s => package.NameOf(s) ?? s.Split('#')[0]).Where(s => s.Contains(".mot") || s == "U.402" || s == "U.360" || s == "A.1600").ToArray();
        }

        [Fact]
        public void PerformSoftwareUpdate_FlashesEEPROMImageWriterAndSoftwareForACompletePHotoFlex()
        {
            using (TestDevice device = new TestDevice(25))
            using (TestPackage package = new TestPackage("pHotoFlexEEP.mot", TestPackage.Image("1.01"), "pHotoFlex.mot", TestPackage.Image("1.06")))
            {
                // The EEPROM image goes first, then the writer start U.402, then the software
                // image and last the clock; outside internal mode no U.360 appears.
                Assert.Equal(new[] { "pHotoFlexEEP.mot", "U.402", "pHotoFlex.mot", "A.1600" }, UpdateSteps(device, package, false, EDeviceType.DEV_PHOTOFLEX, true));
            }
        }

        [Fact]
        public void PerformSoftwareUpdate_SkipsTheEEPROMForTurb750AndWritesTheManufacturerInInternalMode()
        {
            using (TestDevice device = new TestDevice(26))
            using (TestPackage package = new TestPackage("Turb750EEP.mot", TestPackage.Image("1.01"), "Turb750.mot", TestPackage.Image("1.06")))
            {
                // Turb750EEP.mot is in the package but is not flashed. In internal mode the
                // manufacturer goes out as U.360 before the clock, with MAN_CHEMETRICS sent as 1.
                Assert.Equal(new[] { "Turb750.mot", "U.360", "A.1600" }, UpdateSteps(device, package, true, EDeviceType.DEV_TURB_750_IR, false));
                Assert.Contains("U.360#1,1", device.Received());
            }
        }
    }
}
