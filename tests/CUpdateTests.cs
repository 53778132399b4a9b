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
            using (new TestPackage("pHotoFlex.mot", TestPackage.Image("1.01"), "pHotoFlex_P.mot", TestPackage.Image("1.02"),
                                   "pHotoFlex_T.mot", TestPackage.Image("1.03"), "Turb750.mot", TestPackage.Image("1.04"),
                                   "Photo_S6_S12.mot", TestPackage.Image("1.05", true), "pHotoFlexEEP.mot", TestPackage.Image("2.01"),
                                   "pHotoFlexEEP_v01.mot", TestPackage.Image("2.02"), "pHotoFlexEEP_PT.mot", TestPackage.Image("2.03")))
            {
                Assert.Equal(new[] { "1.01", "2.01" }, Versions(EDeviceType.DEV_PHOTOFLEX, true, false));
                Assert.Equal(new[] { "1.01", "2.02" }, Versions(EDeviceType.DEV_PHOTOFLEX_TURB, true, true));
                Assert.Equal(new[] { "1.02", "2.03" }, Versions(EDeviceType.DEV_PHOTOFLEX, false, true));
                Assert.Equal(new[] { "1.03", "2.03" }, Versions(EDeviceType.DEV_PHOTOFLEX_TURB, false, false));
                Assert.Equal(new[] { "1.03", "" }, Versions(EDeviceType.DEV_TURB_430_IR, false, false));
                Assert.Equal(new[] { "1.01", "" }, Versions(EDeviceType.DEV_TURB_430_T, true, false));
                Assert.Equal(new[] { "1.04", "" }, Versions(EDeviceType.DEV_TURB_750_T, true, false));
                Assert.Equal(new[] { "1.05", "" }, Versions(EDeviceType.DEV_PHOTOLAB, true, false));
                Assert.Null(Versions(EDeviceType.DEV_UNKNOWN, true, false));

                int nVersion = 0;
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
            using (new TestPackage("ProgDevice.ini", TestPackage.Ini("1")))
            {
                Assert.True(new CUpdate().GetManufacturerFromPackage(ref manType));
                Assert.Equal(EManufacturerType.MAN_CHEMETRICS, manType);
            }
            using (new TestPackage("ProgDevice.ini", "[common]\r\nmanufacturer = 7\r\n"))
            {
                Assert.True(new CUpdate().GetManufacturerFromPackage(ref manType));
                Assert.Equal(EManufacturerType.MAN_UNKNOWN, manType);
            }
        }
    }
}
