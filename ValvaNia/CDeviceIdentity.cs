/*
 * Holds what is known about one connected device: its type, manufacturer, name, serial and PCB
 * numbers, software and program version strings, CPU variant, boot loader state and serial port
 * settings. Both constructors fill every field, and SoftVersion turns the dotted software version
 * string into a comparable integer.
 */
using System;

namespace ValvaNia
{
    public class CDeviceIdentity
    {
        /// <summary>
        /// A new identity starts as an unknown device with empty strings, on COM1 at 4800 baud.
        /// </summary>
        public CDeviceIdentity()
        {
            m_bIsM16C65 = false;
            m_bBootloaderActive = false;
            m_devType = EDeviceType.DEV_UNKNOWN;
            m_manType = EManufacturerType.MAN_UNKNOWN;
            m_strName = "";
            m_strSerNo = "";
            m_strPCBNumber = "";
            m_strSoftVersion = "";
            m_strProgVersion = "";
            m_strConnectedViaPort = "COM1";
            m_uiBaudrate_Baud = 4800;
            m_bIsReceiverBoardIdxB = false;
        }

        /// <summary>
        /// Copies all twelve fields from rhs, so rhs must not be null.
        /// </summary>
        public CDeviceIdentity(CDeviceIdentity rhs)
        {
            m_bIsM16C65 = rhs.m_bIsM16C65;
            m_bBootloaderActive = rhs.m_bBootloaderActive;
            m_devType = rhs.m_devType;
            m_manType = rhs.m_manType;
            m_strName = rhs.m_strName;
            m_strSerNo = rhs.m_strSerNo;
            m_strPCBNumber = rhs.m_strPCBNumber;
            m_strSoftVersion = rhs.m_strSoftVersion;
            m_strProgVersion = rhs.m_strProgVersion;
            m_strConnectedViaPort = rhs.m_strConnectedViaPort;
            m_uiBaudrate_Baud = rhs.m_uiBaudrate_Baud;
            m_bIsReceiverBoardIdxB = rhs.m_bIsReceiverBoardIdxB;
        }

        /// <summary>
        /// Builds major * 100 + minor from "major.minor", so "2.15" gives 215, and "2.5" and "2.05"
        /// both give 205.
        /// </summary>
        public int SoftVersion
        {
            get
            {
                int liSoftVersion = 0;
                try
                {
                    string[] strVersions = m_strSoftVersion.Split('.');

                    // A string without exactly one dot, such as "" or "1.2.3", leaves the result
                    // at 0.
                    if (strVersions.GetLength(0) == 2)
                    {
                        liSoftVersion = int.Parse(strVersions[0]);
                        liSoftVersion *= 100;
                        liSoftVersion += int.Parse(strVersions[1]);
                    }

                }
                catch (Exception ex)
                {
                    // A failed parse returns the value built so far, so "x.1" gives 0 but "3.x"
                    // gives 300.
                    string strMessage = ex.Message;
                }
                return liSoftVersion;
            }
        }

        public bool m_bBootloaderActive = false;
        public bool m_bIsM16C65 = false;  // true, if M16C/65 CPU, false, if M16C/62 CPU
        public EDeviceType m_devType = EDeviceType.DEV_UNKNOWN;
        public EManufacturerType m_manType = EManufacturerType.MAN_UNKNOWN;
        public string m_strName = "";
        public string m_strSerNo = "";
        public string m_strPCBNumber = "";
        public string m_strSoftVersion = "";
        public string m_strProgVersion = "";
        public string m_strConnectedViaPort = "COM1";
        public UInt32 m_uiBaudrate_Baud = 4800;
        public bool m_bIsReceiverBoardIdxB = false;  // true = idx 'B', false = idx 'L'
    }
}
