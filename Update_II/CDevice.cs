/*
 * Keeps the identity of the one device being worked with and forwards device commands to
 * Program.g_curConnection, supplying the port, baud rate, type and bootloader flag stored in that
 * identity. The port and baud rate can be set directly, and TunnelDEVIdentify lets the connection
 * fill in the identity. The programming, EEP writer, date-time and manufacturer calls return false
 * without contacting the connection while the stored type is DEV_UNKNOWN. Identification therefore
 * has to recognise the type before those calls do anything.
 */
using System;

using ValvaNia;

namespace Update_II
{
    class CDevice
    {
        //=======================================================================
        public CDeviceIdentity Identity
        //=======================================================================
        {
            get{ return m_curDevice; }
        }
        /// <summary>
        /// Starts as a new CDeviceIdentity; it is passed by reference to the connection during
        /// identify, so the connection may overwrite its fields or replace it.
        /// </summary>
        CDeviceIdentity m_curDevice = new CDeviceIdentity();

        //=======================================================================
        public string ConnectedCOMPort
        //=======================================================================
        {
            // Write-only; the stored port is what all the guarded calls below use.
            set{ m_curDevice.m_strConnectedViaPort = value; }
        }

        //=======================================================================
        public uint Baudrate
        //=======================================================================
        {
            set{ m_curDevice.m_uiBaudrate_Baud = value; }
        }

        //=======================================================================
        public EDeviceType DevType
        //=======================================================================
        {
            set { m_curDevice.m_devType = value; }
            get { return m_curDevice.m_devType; }
        }

        //=======================================================================
        public bool TunnelDEVDetect(string strCOMPort, uint uiBaudrate_Baud)
        //=======================================================================
        {
            // Detection takes its port and baud rate from the arguments and neither reads nor
            // changes the stored identity.
            return Program.g_curConnection.DEVDetect(strCOMPort, uiBaudrate_Baud);
        }

        //=======================================================================
        public bool TunnelDEVIdentify(ref int nErrCode, ref string strErrMsg)
        //=======================================================================
        {
            bool bReturn = Program.g_curConnection.DEVIdentify(ref m_curDevice, ref nErrCode, ref strErrMsg);

            // Port and baud rate are written to the application settings whenever the type was
            // recognised, even if the identify call itself returned false; an unknown type leaves
            // the previous settings untouched.
            if (m_curDevice.m_devType != EDeviceType.DEV_UNKNOWN)
            {
                Properties.Settings.Default.strLastCOMPort    = m_curDevice.m_strConnectedViaPort;
                Properties.Settings.Default.uiLastBaudrate_Baud = m_curDevice.m_uiBaudrate_Baud;
            }
            
            return bReturn;
        }

        //=======================================================================
        public bool TunnelDEVIsBootloaderActive(string strCOMPort)
        //=======================================================================
        {
            // Like detection, these bootloader queries use the given port rather than the stored
            // one and ignore the stored type.
            return Program.g_curConnection.DEVIsBootloaderActive(strCOMPort);
        }

        //=======================================================================
        public bool TunnelDEVGetBootloaderCPU(ref bool bIsM16C65, string strCOMPort)
        //=======================================================================
        {
            // bIsM16C65 is passed by reference for the connection to set.
            return Program.g_curConnection.DEVGetBootloaderCPU(ref bIsM16C65, strCOMPort);
        }

        //=======================================================================
        public bool TunnelDEVProgram(string strProgFilePath, bool bDelay, delUpdateProgress fp)
        //=======================================================================
        {
            bool bReturn = false;

            if (m_curDevice.m_devType != EDeviceType.DEV_UNKNOWN)
            {
                // The bootloader flag comes from the stored identity, not from the caller, and fp
                // is handed on unchanged for progress reports.
                bReturn = Program.g_curConnection.DEVProgram(m_curDevice.m_strConnectedViaPort, 
                    m_curDevice.m_uiBaudrate_Baud, strProgFilePath, m_curDevice.m_bBootloaderActive, bDelay, fp);
            }

            return bReturn;
        }

        //=======================================================================
        public bool TunnelDEVStartEEPWriter()
        //=======================================================================
        {
            bool bReturn = false;

            if (m_curDevice.m_devType != EDeviceType.DEV_UNKNOWN)
            {
                bReturn = Program.g_curConnection.DEVStartEEPWriter(m_curDevice.m_strConnectedViaPort,
                                                                    m_curDevice.m_uiBaudrate_Baud);
            }

            return bReturn;
        }

        //=======================================================================
        public bool TunnelDEVSetDateTime(System.DateTime setDateTime)
        //=======================================================================
        {
            string strSoftVers    = "";
            string strProgVers    = "";
            bool  bReturn        = false;

            if (m_curDevice.m_devType != EDeviceType.DEV_UNKNOWN)
            {
                bReturn = Program.g_curConnection.DEVSetDateTime(ref strSoftVers, ref strProgVers, m_curDevice.m_devType,
                    m_curDevice.m_strConnectedViaPort, m_curDevice.m_uiBaudrate_Baud, setDateTime);

                if (bReturn == true)
                {
                    // The versions reported by the device replace the stored ones only after a
                    // successful call; on failure the identity keeps its earlier versions.
                    m_curDevice.m_strSoftVersion = strSoftVers;
                    m_curDevice.m_strProgVersion = strProgVers;
                }
            }

            return bReturn;
        }

        //=======================================================================
        public bool TunnelDEVSetManufacturer(EManufacturerType manType)
        //=======================================================================
        {
            bool bReturn = false;

            if (m_curDevice.m_devType != EDeviceType.DEV_UNKNOWN)
            {
                // manType is passed as given; nothing here checks it against MAN_UNKNOWN.
                bReturn = Program.g_curConnection.DEVSetManufacturer(m_curDevice.m_strConnectedViaPort,
                                                                     m_curDevice.m_uiBaudrate_Baud,
                                                                     manType);
            }

            return bReturn;
        }
    }
}
