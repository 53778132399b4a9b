using System;
using System.IO;
using System.Linq;
using QUALARELLibDateTime;
using ValvaNia;
using Xunit;

namespace Update_II.Tests
{
    public class CConnectionTests
    {
        /// <summary>
        /// Only the port is set on the fresh identity, so every field the tests assert on comes
        /// from DEVIdentify; the error message is discarded.
        /// </summary>
        private static bool Identify(TestDevice device, out CDeviceIdentity identity, out int nErrCode)
        {
            string strErrMsg = "";
            nErrCode = 0;
            identity = new CDeviceIdentity();
            identity.m_strConnectedViaPort = device.Port;
            return new CConnection().DEVIdentify(ref identity, ref nErrCode, ref strErrMsg);
        }

        [Fact]
        public void DEVDetect_FindsTheDeviceOnItsPortOnly()
        {
            using (TestDevice device = new TestDevice(11))
            {
                Assert.True(new CConnection().DEVDetect("COM11", 4800));
                Assert.False(new CConnection().DEVDetect("COM12", 4800));
            }
        }

        [Fact]
        public void DEVIdentify_ReadsAPHotoFlexOnM16C65()
        {
            CDeviceIdentity identity;
            int nErrCode;

            using (TestDevice device = new TestDevice(13))
                Assert.True(Identify(device, out identity, out nErrCode));
            Assert.Equal(EDeviceType.DEV_PHOTOFLEX, identity.m_devType);
            Assert.True(identity.m_bIsM16C65);
            Assert.False(identity.m_bIsReceiverBoardIdxB);
            Assert.Equal(new[] { "Photometer", "12345678", "027290", "1.05", "1.00" },
                         new[] { identity.m_strName, identity.m_strSerNo, identity.m_strPCBNumber, identity.m_strSoftVersion, identity.m_strProgVersion });
            // Up to software 1.80 the device can't tell its manufacturer.
            Assert.Equal(EManufacturerType.MAN_QUALAREL, identity.m_manType);
        }

        [Fact]
        public void DEVIdentify_TellsTurbidityDevicesAndReceiverBoardB()
        {
            CDeviceIdentity identity;
            int nErrCode;

            using (TestDevice device = new TestDevice(14, "--turbidity", "410", "--photometry", "520"))
                Assert.True(Identify(device, out identity, out nErrCode));
            Assert.Equal(EDeviceType.DEV_PHOTOFLEX_TURB, identity.m_devType);

            using (TestDevice device = new TestDevice(15, "--turbidity", "410", "--board", "032048"))
                Assert.True(Identify(device, out identity, out nErrCode));
            Assert.Equal(EDeviceType.DEV_TURB_430_IR, identity.m_devType);
            Assert.True(identity.m_bIsReceiverBoardIdxB);
        }

        [Fact]
        public void DEVIdentify_ReadsAPhotoLab()
        {
            CDeviceIdentity identity;
            int nErrCode;

            using (TestDevice device = new TestDevice(16, "--photolab", "--pcb", "026614", "--name", "PhotoLab S12", "--soft", "2.30"))
                Assert.True(Identify(device, out identity, out nErrCode));
            Assert.Equal(EDeviceType.DEV_PHOTOLAB, identity.m_devType);
            Assert.Equal(new[] { "PhotoLab S12", "2.30", "", "" },
                         new[] { identity.m_strName, identity.m_strSoftVersion, identity.m_strSerNo, identity.m_strProgVersion });
            Assert.Equal(EManufacturerType.MAN_UNKNOWN, identity.m_manType);
        }

        [Fact]
        public void DEVIdentify_RefusesAnUnknownPCB()
        {
            CDeviceIdentity identity;
            int nErrCode;

            using (TestDevice device = new TestDevice(17, "--pcb", "099999"))
                Assert.False(Identify(device, out identity, out nErrCode));
            Assert.Equal(-25, nErrCode);
            Assert.Equal(EDeviceType.DEV_UNKNOWN, identity.m_devType);
        }

        [Fact]
        public void DEVSetManufacturer_WritesWhatU593ThenAnswers()
        {
            CDeviceIdentity identity;
            int nErrCode;

            // Software 1.85 is past the 1.80 limit noted above, so the manufacturer stored by
            // U.360#1,<value> is read back through the I.593#1,<value> answer to U.593.
            using (TestDevice device = new TestDevice(18, "--soft", "1.85"))
            {
                Assert.True(new CConnection().DEVSetManufacturer(device.Port, 4800, EManufacturerType.MAN_YSI));
                Assert.True(Identify(device, out identity, out nErrCode));
            }
            Assert.Equal(EManufacturerType.MAN_YSI, identity.m_manType);
        }

        [Fact]
        public void DEVSetDateTime_SendsTheClockAndReadsTheVersionsBack()
        {
            string strSoftVersion = "", strProgVersion = "";
            DateTime dtNow = new DateTime(2026, 12, 14, 10, 30, 15);

            using (TestDevice device = new TestDevice(19))
            {
                Assert.True(new CConnection().DEVSetDateTime(ref strSoftVersion, ref strProgVersion, EDeviceType.DEV_PHOTOFLEX, device.Port, 4800, dtNow));
                Assert.Contains("A.1600#" + new CLibDateTime().CompressDateTime(dtNow), device.Received());
            }
            Assert.Equal("1.05", strSoftVersion);
            Assert.Equal("1.00", strProgVersion);
        }

        [Fact]
        public void DEVStartEEPWriter_WaitsForTheWriterToFinish()
        {
            using (TestDevice device = new TestDevice(20))
            {
                Assert.True(new CConnection().DEVStartEEPWriter(device.Port, 4800));
                Assert.Equal("U.402", device.Received().Last());
            }
        }

        [Fact]
        public void DEVProgram_FlashesThroughTheBootloaderFromFirmwareMode()
        {
            string strImage = Path.GetTempFileName();
            int nProgress = 0;
            CDeviceIdentity identity;
            int nErrCode;

            File.WriteAllText(strImage, TestPackage.Image("1.06"));
            try
            {
                using (TestDevice device = new TestDevice(21))
                {
                    Assert.True(new CConnection().DEVProgram(device.Port, 4800, strImage, false, false, n => nProgress = n));
                    Assert.True(Identify(device, out identity, out nErrCode));
                }
            }
            finally
            {
                File.Delete(strImage);
            }
            Assert.Equal(100, nProgress);
            Assert.Equal("1.06", identity.m_strSoftVersion);
        }

        [Fact]
        public void DEVIsBootloaderActive_AndDEVGetBootloaderCPU_AnswerOnlyInBootloaderMode()
        {
            bool bIsM16C65 = true;

            // In bootloader mode CPU? is answered with the cpu option, so M16C62 must clear
            // bIsM16C65.
            using (TestDevice device = new TestDevice(22, "--bootloader", "--cpu", "M16C62"))
            {
                Assert.True(new CConnection().DEVIsBootloaderActive(device.Port));
                Assert.True(new CConnection().DEVGetBootloaderCPU(ref bIsM16C65, device.Port));
                Assert.False(bIsM16C65);
            }
            using (TestDevice device = new TestDevice(23))
            {
                Assert.False(new CConnection().DEVIsBootloaderActive(device.Port));
                Assert.False(new CConnection().DEVGetBootloaderCPU(ref bIsM16C65, device.Port));
            }
        }
    }
}
