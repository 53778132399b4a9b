/*
 * Drives a serial-connected instrument through detection, identification, bootloader start,
 * firmware programming, EEPROM writing, clock setting and manufacturer setting. Text commands go
 * out through CSerialCom and the answers are checked by CProtocol, while firmware work goes
 * through CWTWM16Updater, which is opened by COM port number instead of by name. Every public
 * method opens its own port or updater and closes or deinitialises it on every return after a
 * successful open, then pauses, so the methods can be called one after another on one instance.
 * DEVIdentify needs the port and baud rate already stored in the CDeviceIdentity it receives; the
 * board number it reads first sets the device type, and that type chooses between the PhotoLab and
 * the other query sequence. Most private Extract methods split an answer at '#', check a reply tag
 * in the first part and trim CR, LF and '>' from both ends of the second part.
 */
using System;
using WTWM16Updater;
using System.Threading;
using QUALARELLibDateTime;
using QUALARELSimpleSerial;

namespace ValvaNia
{
    public class CConnection
    {
        /// <summary>
        /// Base settling time in milliseconds, used after opening a port or the updater and between
        /// command phases; DEVDetect waits twice this value, 2000 ms, after a readable first
        /// answer.
        /// </summary>
        private const int m_nWaitTimeOpenPort_ms = 1000;
        /// <summary>
        /// One serial channel shared by all the text-command methods; since each public method
        /// opens and closes it itself, only one port is open at a time through this object.
        /// </summary>
        private CSerialCom m_serCOM = new CSerialCom();
        private CProtocol m_prot = new CProtocol();
        /// <summary>
        /// Bootloader-side channel; its Init takes a plain port number, so the methods that use it
        /// parse that number out of the port name first.
        /// </summary>
        private CWTWM16Updater m_updater = new CWTWM16Updater();

        /// <summary>
        /// Returns true when the device on strPortName answers the ECHO_ON command with '!' or
        /// '&gt;'.
        /// </summary>
        public bool DEVDetect(string strPortName, uint uiBaudrate_Baud)
        {
            // PROMPT and ECHO_ON hold the same command strings that the other methods write inline
            // as A.1000 and A.1001.
            string PROMPT = "A.1000";
            string ECHO_ON = "A.1001";
            string strAnswer = "";
            bool bFound = false;

            // The port is closed before opening, so a handle left open by an earlier call does not
            // make OpenPort fail; it is closed again at the end whatever the outcome.
            m_serCOM.ClosePort();
            Thread.Sleep(250);
            if (!m_serCOM.OpenPort(strPortName, uiBaudrate_Baud))
                return false;

            Thread.Sleep(m_nWaitTimeOpenPort_ms);

            // The first PROMPT exchange never decides the result; an answer carrying '!', '?' or
            // INVALID only adds an extra 2000 ms wait before the echo command is sent.
            if (m_serCOM.SendAndReceive(ref strAnswer, PROMPT))
            {
                if (m_prot.IsAnswerReadable(strAnswer))
                    Thread.Sleep(2*m_nWaitTimeOpenPort_ms);
            }
            // Only this second answer sets bFound; a failed send, or an answer with neither '!'
            // nor '>', leaves it false.
            if (m_serCOM.SendAndReceive(ref strAnswer, ECHO_ON))
            {
                if (m_prot.IsAnswerOK(strAnswer) || m_prot.IsAnswerPrompt(strAnswer))
                {
                    bFound = true;
                    // After a positive answer, PROMPT is sent once more between two base waits,
                    // and its answer does not change the result.
                    Thread.Sleep(m_nWaitTimeOpenPort_ms);
                    m_serCOM.SendAndReceive(ref strAnswer, PROMPT);
                    Thread.Sleep(m_nWaitTimeOpenPort_ms);
                }
            }
            m_serCOM.ClosePort();
            Thread.Sleep(250);
            return bFound;
        }
        /// <summary>
        /// Fills detectedDevice from the board number, the type-specific queries and the version
        /// reads. On failure nErrCode names the failing step: -21 open, -22 echo command not
        /// answered, -23 echo answer without '!' or '&gt;', with the raw answer copied to
        /// strErrMsg, -24 board query not answered, -25 board number not recognised, -26 PhotoLab
        /// sequence, -27 the sequence for any other type. strErrMsg stays empty for every code
        /// except -23.
        /// </summary>
        public bool DEVIdentify(ref CDeviceIdentity detectedDevice, ref int nErrCode, ref string strErrMsg)
        {
            string strAnswer = "";
            nErrCode = 0;
            strErrMsg = "";

            // reopen com port like in detect 
            if (!m_serCOM.OpenPort(detectedDevice.m_strConnectedViaPort, detectedDevice.m_uiBaudrate_Baud))
            {
                nErrCode = -21;
                return false;
            }

            // DEVDetect closed the port at its end, so the echo command is repeated here before
            // any query is made.
            Thread.Sleep(m_nWaitTimeOpenPort_ms);
            //foreward echo to avoid problems with moed identification 
            if (!m_serCOM.SendAndReceive(ref strAnswer, "A.1001"))
            {
                // Sent without checking its answer, so the device receives the closing command
                // before the port is closed.
                m_serCOM.SendAndReceive(ref strAnswer, "A.1000");       //0x0D with Photolab!
                m_serCOM.ClosePort();
                Thread.Sleep(250);
                nErrCode = -22;
                return false;
            }
            // The echo answer counts as good when it holds '!' or '>'; DEVDetect,
            // DEVStartBootloader and DEVSetDateTime apply the same test.
            if (!m_prot.IsAnswerOK(strAnswer) && !m_prot.IsAnswerPrompt(strAnswer))
            {
                m_serCOM.ClosePort();
                Thread.Sleep(250);
                strErrMsg = strAnswer;
                nErrCode = -23;
                return false;
            }

            Thread.Sleep(m_nWaitTimeOpenPort_ms);
            // The A.4103 answer carries the board number; ExtractPCBNumber sets the device type
            // from it, and that type picks the branch below.
            if (!m_serCOM.SendAndReceive(ref strAnswer, "A.4103"))
            {
                m_serCOM.SendAndReceive(ref strAnswer, "A.1000");   //0x0D with Photolab!
                m_serCOM.ClosePort();
                Thread.Sleep(250);
                nErrCode = -24;
                return false;
            }
            if (!ExtractPCBNumber(ref detectedDevice, strAnswer))
            {
                m_serCOM.SendAndReceive(ref strAnswer, "A.1000");   //0x0D with Photolab!
                m_serCOM.ClosePort();
                Thread.Sleep(250);
                nErrCode = -25;
                return false;   
            }

            // Every type other than PhotoLab goes through IdentifyPHotoFlex, including the TURB
            // types that ExtractPCBNumber sets directly.
            if (detectedDevice.m_devType == EDeviceType.DEV_PHOTOLAB)
            {
                if (!IdentifyPhotoLab(ref detectedDevice))
                {
                    m_serCOM.ClosePort();
                    Thread.Sleep(250);
                    nErrCode = -26;
                    return false;
                }
            }
            else
            {
                if (!IdentifyPHotoFlex(ref detectedDevice))
                {
                    m_serCOM.ClosePort();
                    Thread.Sleep(250);
                    nErrCode = -27;
                    return false;
                }
            }
            m_serCOM.ClosePort();
            Thread.Sleep(250);
            return true;
        }

        /// <summary>
        /// Asks the updater whether the bootloader answers on the port. The name must be 'COM'
        /// followed by digits, so 'COM12' gives 12 through Substring(3). A shorter name or a
        /// non-numeric tail throws inside the try and returns false before the updater is touched.
        /// </summary>
        public bool DEVIsBootloaderActive(string strCOMPort)
        {
            string strComPort = "";
            int nPortNumber = 0;

            try
            {
                strComPort = strCOMPort.Substring(3);
                nPortNumber = Int32.Parse(strComPort);
            }
            catch (Exception ex)
            {
                string strEx = ex.ToString();
                return false;
            }

            if (!m_updater.Init(nPortNumber))
            {
                return false;
            }
            Thread.Sleep(m_nWaitTimeOpenPort_ms);
            // Deinit also runs on this failure path, so the updater is released whichever way the
            // check ends.
            if (!m_updater.IsBTLActive())
            {
                m_updater.Deinit();
                Thread.Sleep(250);
                return false;
            }
            Thread.Sleep(250);
            m_updater.Deinit();
            Thread.Sleep(250);
            return true;
        }

        /// <summary>
        /// Reads the CPU name from the bootloader. bIsM16C65 is reset to false first and set only
        /// when the name is exactly M16C65, so a different or empty name still returns true, with
        /// bIsM16C65 false.
        /// </summary>
        public bool DEVGetBootloaderCPU(ref bool bIsM16C65, string strCOMPort)
        {
            string strComPort = "";
            int nPortNumber = 0;

            bIsM16C65 = false;
            try
            {
                strComPort = strCOMPort.Substring(3);
                nPortNumber = Int32.Parse(strComPort);
            }
            catch (Exception ex)
            {
                string strEx = ex.ToString();
                return false;
            }

            if (!m_updater.Init(nPortNumber))
            {
                return false;
            }
            Thread.Sleep(m_nWaitTimeOpenPort_ms);
            string strcpuName = "";
            if (!m_updater.GetCPUName(ref strcpuName))
            {
                m_updater.Deinit();
                Thread.Sleep(250);
                return false;
            }
            Thread.Sleep(250);
            m_updater.Deinit();
            Thread.Sleep(250);

            if (strcpuName == "M16C65") 
                bIsM16C65 = true;
            return true;
        }


        /// <summary>
        /// Sends the echo command and expects '!' or '&gt;', then sends A.1200 with Send instead of
        /// SendAndReceive, so no answer is read. The port then stays open for a fixed 2000 ms
        /// before it is closed.
        /// </summary>
        public bool DEVStartBootloader(string strCOMPort, uint uiBaudrate_Baud)
        {
            string strAnswer = "";

            if (!m_serCOM.OpenPort(strCOMPort, uiBaudrate_Baud))
            {
                return false;
            }
            Thread.Sleep(m_nWaitTimeOpenPort_ms);

            if (!m_serCOM.SendAndReceive(ref strAnswer, "A.1001"))
            {
                m_serCOM.ClosePort();
                Thread.Sleep(250);
                return false;
            }
            if (!m_prot.IsAnswerOK(strAnswer) && !m_prot.IsAnswerPrompt(strAnswer) )
            {
                m_serCOM.ClosePort();
                Thread.Sleep(250);
                return false;
            }

            Thread.Sleep(m_nWaitTimeOpenPort_ms);
            // A failed send still closes the port, so a later DEVProgram can reopen it.
            if (!m_serCOM.Send("A.1200"))       //start bootloader
            {
                m_serCOM.ClosePort();
                Thread.Sleep(250);
                return false;
            }
            Thread.Sleep(2000);
            m_serCOM.ClosePort();
            Thread.Sleep(250);
            return true;
        }
        /// <summary>
        /// Programs strProgFilePath through the bootloader. When bBTLActive is false,
        /// DEVStartBootloader first runs over the serial port and closes it, and the updater then
        /// takes the same port by number. The updater steps run in a fixed order: IsBTLActive,
        /// Clear, ProgramDevice, MakeValid. Any failure deinitialises the updater and returns
        /// false, so MakeValid runs only after a complete program pass.
        /// </summary>
        public bool DEVProgram(string strCOMPort, uint uiBaudrate_Baud, string strProgFilePath, bool bBTLActive, bool bDelay, delUpdateProgress cbUpdProgress)
        {
            string strComPort = "";
            int nPortNumber = 0;

            if (!bBTLActive)    // be abwesenheit verpasstes startbootloader nachholen
            {
                if (!DEVStartBootloader(strCOMPort, uiBaudrate_Baud))
                {
                    return false;
                }
            }
            // The port number is parsed only after the bootloader start, so a malformed name still
            // lets DEVStartBootloader run over the serial port before this returns false.
            try
            {
                strComPort = strCOMPort.Substring(3);
                nPortNumber = Int32.Parse(strComPort);
            }
            catch (Exception ex)
            {
                string strEx = ex.ToString();
                return false;
            }

            if (!m_updater.Init(nPortNumber))
            {
                return false;
            }
            Thread.Sleep(m_nWaitTimeOpenPort_ms);
            if (!m_updater.IsBTLActive())
            {
                m_updater.Deinit();
                Thread.Sleep(250);
                return false;
            }
            if (!m_updater.Clear())
            {
                m_updater.Deinit();
                Thread.Sleep(250);
                return false;
            }
            // Wraps the caller's callback in the updater's own delegate type through its Invoke
            // method. A null cbUpdProgress throws here, outside any try, instead of returning
            // false.
            CWTWM16Updater.delUpdateProgress cbUpdaterUpdProgress= new CWTWM16Updater.delUpdateProgress(cbUpdProgress.Invoke);
            if (!m_updater.ProgramDevice(strProgFilePath, bDelay, cbUpdaterUpdProgress))
            {
                m_updater.Deinit();
                Thread.Sleep(250);
                return false;
            }
            if (!m_updater.MakeValid())
            {
                m_updater.Deinit();
                Thread.Sleep(250);
                return false;
            }
            m_updater.Deinit();
            Thread.Sleep(250);
            return true;
        }

        //COM_PORT connection MUST be established with baudrate 115200 for EEP_WRITER           
        public bool DEVStartEEPWriter(string strCOMPort, uint uiBaudrate_Baud)
        {
            string strAnswer = "";

            if (!m_serCOM.OpenPort(strCOMPort, uiBaudrate_Baud))
            {
                return false;
            }
            Thread.Sleep(m_nWaitTimeOpenPort_ms);

            if (!m_serCOM.SendAndReceive(ref strAnswer, "U.402", 240000))
            {
                m_serCOM.ClosePort();
                Thread.Sleep(250);
                return false;
            }
            if (!IsEEPWritingOK(strAnswer))
            {
                // this is done for two times to achieve service success
                // in this version eep standardization main boards for photolab after reloading only response as "eep not set"
                // even if writing was ok. Photolab is taken out of the cue in this case. It has to be started again.
                Thread.Sleep(250);
                // The retry repeats the full U.402 exchange with the same third argument; a second
                // answer without I.920 fails the call.
                if (!m_serCOM.SendAndReceive(ref strAnswer, "U.402", 240000))
                {
                    m_serCOM.ClosePort();
                    Thread.Sleep(250);
                    return false;
                }
                if (!IsEEPWritingOK(strAnswer))
                {
                    m_serCOM.ClosePort();
                    Thread.Sleep(250);
                    return false;
                }
            }
            m_serCOM.ClosePort();
            Thread.Sleep(250);
            return true;
        }

        //COM_PORT connection MUST be established with baudrate 115200 for EEP_WRITER, 
        //otherwise any other value              
        public bool DEVSetDateTime(ref string strSoftVersion, ref string strProgVersion, EDeviceType devType, string strCOMPort, uint uiBaudrate_Baud, DateTime setDateTime)
        {
            string strAnswer = "";

            strSoftVersion = "";
            strProgVersion = "";
            if (!m_serCOM.OpenPort(strCOMPort, uiBaudrate_Baud))
            {
                return false;
            }
            Thread.Sleep(m_nWaitTimeOpenPort_ms);
            // set echo off
            if (!m_serCOM.SendAndReceive(ref strAnswer, "A.1001"))
            {
                m_serCOM.ClosePort();
                Thread.Sleep(250);
                return false;
            }
            if (!m_prot.IsAnswerOK(strAnswer) && !m_prot.IsAnswerPrompt(strAnswer) )
            {
                // The closing command is sent even when the echo answer was wrong, and only then
                // is the port closed.
                m_serCOM.SendAndReceive(ref strAnswer, "A.1000");
                m_serCOM.ClosePort();
                Thread.Sleep(250);
                return false;
            }

            Thread.Sleep(m_nWaitTimeOpenPort_ms);
            // set device time (date time)
            if (!SendSetDateTime(devType, setDateTime))
            {
                m_serCOM.SendAndReceive(ref strAnswer, "A.1000");
                m_serCOM.ClosePort();
                Thread.Sleep(250);
                return false;
            }

            // read soft version
            if (!m_serCOM.SendAndReceive(ref strAnswer, "A.4131"))
            {
                m_serCOM.SendAndReceive(ref strAnswer, "A.1000");
                m_serCOM.ClosePort();
                Thread.Sleep(250);
                return false;
            }
            if (!ExtractSoftVers(ref strSoftVersion, devType, strAnswer))
            {
                m_serCOM.SendAndReceive(ref strAnswer, "A.1000");
                m_serCOM.ClosePort();
                Thread.Sleep(250);
                return false;
            }
            // close junction correctly, because echo is now off!!! 
            if (!m_serCOM.SendAndReceive(ref strAnswer, "A.1000"))
            {
                m_serCOM.ClosePort();
                Thread.Sleep(250);
                return false;
            }
            // After the closing command the answer must still hold '!' or '>'. Otherwise the
            // method fails, even though the clock and the firmware version have already been
            // handled.
            if (!m_prot.IsAnswerOK(strAnswer) && !m_prot.IsAnswerPrompt(strAnswer))
            {
                m_serCOM.ClosePort();
                Thread.Sleep(250);
                return false;
            }
            Thread.Sleep(m_nWaitTimeOpenPort_ms);

            // read prog prog version (not for PhotoLab)
            if ((devType == EDeviceType.DEV_PHOTOFLEX) || (devType == EDeviceType.DEV_PHOTOFLEX_TURB))
            {
                // Only a failed U.551 send fails the call. The parse result is not checked, so an
                // answer without I.651 or without a '.' still returns true, with strProgVersion
                // empty.
                if (!m_serCOM.SendAndReceive(ref strAnswer, "U.551"))
                {
                    m_serCOM.ClosePort();
                    Thread.Sleep(250);
                    return false;
                }
                ExtractProgVers(ref strProgVersion,strAnswer);
            }
            m_serCOM.ClosePort();
            Thread.Sleep(250);
            return true;
        }

        //COM_PORT connection MUST be established with baudrate 115200 for EEP_WRITER                 
        public bool DEVSetManufacturer(string strCOMPort, uint uiBaudrate_Baud, EManufacturerType manType)
        {
            string strAnswer = "";
            // Fixed command prefix; the switch below appends one digit.
            string strSendCmd = "U.360#1,";

            if (!m_serCOM.OpenPort(strCOMPort, uiBaudrate_Baud))
            {
                return false;
            }
            Thread.Sleep(m_nWaitTimeOpenPort_ms);
            // eep writing permission
            if (!m_serCOM.SendAndReceive(ref strAnswer, "U.401"))
            {
                m_serCOM.ClosePort();
                Thread.Sleep(250);
                return false;
            }
            // A first U.401 answer without '!' gets one retry after 250 ms. A second answer
            // without '!' sends U.400 and fails.
            if (!m_prot.IsAnswerOK(strAnswer))
            {
                Thread.Sleep(250);
                // second try, because Photolab maybe timed out
                if (!m_serCOM.SendAndReceive(ref strAnswer, "U.401"))
                {
                    m_serCOM.ClosePort();
                    Thread.Sleep(250);
                    return false;
                }
                if (!m_prot.IsAnswerOK(strAnswer))
                {
                    m_serCOM.SendAndReceive(ref strAnswer, "U.400");
                    m_serCOM.ClosePort();
                    Thread.Sleep(250);
                    return false;
                }
            }

            Thread.Sleep(250);
            // set manufacturer
            switch (manType)
            {
                case EManufacturerType.MAN_QUALAREL:
                    strSendCmd += "0";
                    break;
                case EManufacturerType.MAN_CHEMETRICS:
                    strSendCmd += "1";
                    break;
                case EManufacturerType.MAN_YSI:
                    strSendCmd += "2";
                    break;
                default: // QUALAREL Default
                    strSendCmd += "0";
                    break;
            }
            if (!m_serCOM.SendAndReceive(ref strAnswer, strSendCmd))
            {
                m_serCOM.SendAndReceive(ref strAnswer, "U.400");
                m_serCOM.ClosePort();
                Thread.Sleep(250);
                return false;
            }
            // The U.360 answer must contain '!'. Unlike the echo checks, a prompt alone is not
            // enough here.
            if (!m_prot.IsAnswerOK(strAnswer))
            {
                m_serCOM.SendAndReceive(ref strAnswer, "U.400");
                m_serCOM.ClosePort();
                Thread.Sleep(250);
                return false;
            }

            // end eep writing
            if (!m_serCOM.SendAndReceive(ref strAnswer, "U.400"))
            {
                m_serCOM.ClosePort();
                Thread.Sleep(250);
                return false;
            }
            if (!m_prot.IsAnswerOK(strAnswer))
            {
                m_serCOM.ClosePort();
                Thread.Sleep(250);
                return false;
            }
            Thread.Sleep(250);
            m_serCOM.ClosePort();
            Thread.Sleep(250);
            return true;
        }


        /// <summary>
        /// Runs the query sequence for every non-PhotoLab type on the port that DEVIdentify has
        /// already opened; it never closes the port itself. Before the closing A.1000 exchange, a
        /// failed step sends A.1000 and returns false. After that exchange, failures return without
        /// sending anything further.
        /// </summary>
        private bool IdentifyPHotoFlex(ref CDeviceIdentity device)
        {
            string strAnswer = "";

            // The two type checks are separate ifs, not else-if. Trace: board 020887 gives
            // PHOTOFLEX; if the A.6206 answer's seventh field is not 32767, the type becomes
            // PHOTOFLEX_TURB, so the A.6200 step below also runs; if that answer's seventh field
            // is 32767, the type becomes TURB_430_IR. Board types that enter as TURB_* skip both
            // steps.
            if (device.m_devType == EDeviceType.DEV_PHOTOFLEX)
            {
                if (!m_serCOM.SendAndReceive(ref strAnswer, "A.6206"))
                {
                    m_serCOM.SendAndReceive(ref strAnswer, "A.1000");
                    return false;
                }
                if (!ExtractTurbidity(ref device, strAnswer))
                {
                    m_serCOM.SendAndReceive(ref strAnswer, "A.1000");
                    return false;
                }
            }
            if (device.m_devType == EDeviceType.DEV_PHOTOFLEX_TURB)
            {
                if (!m_serCOM.SendAndReceive(ref strAnswer, "A.6200"))
                {
                    m_serCOM.SendAndReceive(ref strAnswer, "A.1000");
                    return false;
                }
                if (!ExtractPhotometry(ref device, strAnswer))
                {
                    m_serCOM.SendAndReceive(ref strAnswer, "A.1000");
                    return false;
                }
            }

            // read device name
            if (!m_serCOM.SendAndReceive(ref strAnswer, "A.4107"))
            {
                m_serCOM.SendAndReceive(ref strAnswer, "A.1000");
                return false;
            }
            if (!ExtractDevName(ref device, device.m_devType, strAnswer))
            {
                m_serCOM.SendAndReceive(ref strAnswer, "A.1000");
                return false;
            }

            // read ser number 
            if (!m_serCOM.SendAndReceive(ref strAnswer, "A.4102"))
            {
                m_serCOM.SendAndReceive(ref strAnswer, "A.1000");
                return false;
            }
            if (!ExtractSerNo(ref device, strAnswer))
            {
                m_serCOM.SendAndReceive(ref strAnswer, "A.1000");
                return false;
            }

            // read soft version
            if (!m_serCOM.SendAndReceive(ref strAnswer, "A.4131"))
            {
                m_serCOM.SendAndReceive(ref strAnswer, "A.1000");
                return false;
            }
            if (!ExtractSoftVers(ref device.m_strSoftVersion, device.m_devType, strAnswer))
            {
                m_serCOM.SendAndReceive(ref strAnswer, "A.1000");
                return false;
            }

            // read AD-board index 
            if (!m_serCOM.SendAndReceive(ref strAnswer, "A.4123"))
            {
                m_serCOM.SendAndReceive(ref strAnswer, "A.1000");
                return false;
            }
            if (!ExtractReceiverBoardIdx(ref device, strAnswer))
            {
                m_serCOM.SendAndReceive(ref strAnswer, "A.1000");
                return false;
            }

            // junktion end
            if (!m_serCOM.SendAndReceive(ref strAnswer, "A.1000"))
            {
                return false;
            }
            // Only '!' is accepted for the closing command here; an answer with only a prompt
            // fails, and nothing further is sent.
            if (!m_prot.IsAnswerOK(strAnswer))
            {
                return false;
            }
            // A 4000 ms pause separates the closing command from the U-commands that follow.
            Thread.Sleep(4000);

            // Only PHOTOFLEX and PHOTOFLEX_TURB read U.551, so a device that became TURB_430_IR
            // above, and the TURB board types, skip it.
            if ((device.m_devType == EDeviceType.DEV_PHOTOFLEX) || (device.m_devType == EDeviceType.DEV_PHOTOFLEX_TURB))
            {
                // read prog prog version 
                if (!m_serCOM.SendAndReceive(ref strAnswer, "U.551"))
                {
                    return false;
                }
                // The parse result is ignored, so a bad answer leaves m_strProgVersion as it was
                // and the method continues.
                ExtractProgVers(ref device, strAnswer);
            }

           // new command for manufacturer introduced for photoflex with SW version >1.8.0
           if (device.SoftVersion > 180)
           {
               if (!m_serCOM.SendAndReceive(ref strAnswer, "U.593"))
               {
                   return false;
               }
               // The parse result is ignored, so an unreadable U.593 answer leaves MAN_UNKNOWN and
               // the method still returns true.
               ExtractManufacturerType(ref device, strAnswer);
           }
           else
           {
               // A SoftVersion of 180 or less sets the default manufacturer without asking the
               // device.
               device.m_manType = EManufacturerType.MAN_QUALAREL;        //default
           }
           return true;
        }

        /// <summary>
        /// Runs the PhotoLab sequence on the open port. A.1000 must be answered with '&gt;', the
        /// firmware version comes from %!?GET_SOFTWARE, S must be answered with '&gt;', and MAID
        /// returns the name as the whole trimmed answer. After the GET_SOFTWARE step, each failure
        /// sends CLOC before returning, and a CLOC answered with '&gt;' ends a successful run.
        /// </summary>
        private bool IdentifyPhotoLab(ref CDeviceIdentity device)
        {
            string strAnswer = "";
            // junktion end does not work with photolab
            // stattdessen kommt einfach CR zurueck
            if (!m_serCOM.SendAndReceive(ref strAnswer, "A.1000"))
            {
                return false;
            }
            if (!m_prot.IsAnswerPrompt(strAnswer))
            {
                return false;
            }
            Thread.Sleep(m_nWaitTimeOpenPort_ms);

            // read soft version M16
            if (!m_serCOM.SendAndReceive(ref strAnswer, "%!?GET_SOFTWARE"))
            {
                return false;
            }
            if (!ExtractSoftVers(ref device.m_strSoftVersion, device.m_devType,strAnswer))
            {
                return false;
            }
            // op revision
            if (!m_serCOM.SendAndReceive(ref strAnswer, "S"))
            {
                m_serCOM.SendAndReceive(ref strAnswer, "CLOC");
                return false;
            }
            if (!m_prot.IsAnswerPrompt(strAnswer))
            {
                m_serCOM.SendAndReceive(ref strAnswer, "CLOC");
                return false;
            }
            // read device name
            if (!m_serCOM.SendAndReceive(ref strAnswer, "MAID"))
            {
                m_serCOM.SendAndReceive(ref strAnswer, "CLOC");
                return false;
            }
            if (!ExtractDevName(ref device, device.m_devType, strAnswer))
            {
                m_serCOM.SendAndReceive(ref strAnswer, "CLOC");
                return false;
            }
            device.m_strSerNo = "";                             // PhotoLab serial number is not readable
            device.m_strProgVersion = "";                       // PhotoLab prog version is not readable
            device.m_manType = EManufacturerType.MAN_UNKNOWN;   // PhotoLab manufacturer type is not readable

            // close junction correctly, because echo is now off!!! 
            if (!m_serCOM.SendAndReceive(ref strAnswer, "CLOC"))
            {
                return false;
            }
            if (!m_prot.IsAnswerPrompt(strAnswer))
            {
                return false;
            }
            return true;
        }
        /// <summary>
        /// Formats and sends the clock setting for devType. PhotoLab gets a text command of
        /// day.month.year,hour:minute:second, with 2000 subtracted from the year and each field
        /// zero-padded to two digits, so hour 7 is sent as 07. Every other type gets 'A.1600#'
        /// followed by the decimal value returned by CompressDateTime.
        /// </summary>
        private bool SendSetDateTime(EDeviceType devType, DateTime setDateTime)
        {
            string strAnswer = "";
            CLibDateTime libDateTime = new CLibDateTime();
            UInt64 nDateTime = 0;
            string strSendString = "A.1600#";

            // PhotoLab
            if (devType == EDeviceType.DEV_PHOTOLAB)
            {
                string strFormat = "%!?SET_DATE_TIME {0:D2}.{1:D2}.{2:D2},{3:D2}:{4:D2}:{5:D2}";
                strSendString = string.Format(strFormat, setDateTime.Day, setDateTime.Month, setDateTime.Year-2000, setDateTime.Hour, setDateTime.Minute, setDateTime.Second);

                if (!m_serCOM.SendAndReceive(ref strAnswer, strSendString))
                {
                    return false;
                }
                // The PhotoLab answer is accepted only when its first character is 0; IsAnswerOK
                // is not used on this path.
                if (!strAnswer.StartsWith("0"))
                {
                    return false;
                }
            }
            // PhotoFlex
            else
            {
                nDateTime = libDateTime.CompressDateTime(setDateTime);
                strSendString += nDateTime.ToString();

                if (!m_serCOM.SendAndReceive(ref strAnswer, strSendString))
                {
                    return false;
                }
                // The non-PhotoLab answer must contain '!'; a prompt alone fails.
                if (!m_prot.IsAnswerOK(strAnswer))
                {
                    return false;
                }
            }

            return true;   
        }
 
        /// <summary>
        /// Reads the board number from an A.4103 answer and sets m_devType, m_bIsM16C65 and
        /// m_strPCBNumber; a number that is not recognised returns false and leaves device
        /// unchanged. The answer is split at '#' when it contains one, and otherwise at every 'B'.
        /// The first part must contain I.303.
        /// </summary>
        private bool ExtractPCBNumber(ref CDeviceIdentity device, string strAnswer)
        {
            string strPCBNo = "";
            char[] charsToTrim = { '\r', '\n', '>' };
            string[] token = null;
            
            
            //get response signals for following command
            if (strAnswer.Contains("#"))
                token = strAnswer.Split(new Char[] { '#' });
            else
                token = strAnswer.Split(new Char[] { 'B' });    // for lab (crazy as it is.....)

            // Fewer than two parts means the separator was missing; for example, an empty answer
            // splits into a single empty part.
            if (token.Length < 2)
                return false;

            //extract first line of response
            if (!token[0].Contains("I.303"))
            {
                return false;
            }
            try
            {
                // Trim removes CR, LF and '>' only at the ends, so '027290\r\n>' becomes '027290'.
                strPCBNo = token[1].Trim(charsToTrim);
            }
            catch (Exception ex)
            {
                string strEx = ex.Message;
                return false;
            }
            // Matching uses Contains and the first hit wins, from top to bottom, so order matters
            // only when a number holds two of these strings. m_bIsM16C65 is set false for 020887
            // and 022308, and true for every other match.
            if (strPCBNo.Contains("020887"))
            {
                device.m_bIsM16C65 = false;
                device.m_strPCBNumber = strPCBNo;
                device.m_devType = EDeviceType.DEV_PHOTOFLEX;
            }
            else if (strPCBNo.Contains("022308"))
            {
                device.m_bIsM16C65 = false;
                device.m_strPCBNumber = strPCBNo;
                device.m_devType = EDeviceType.DEV_TURB_430_T;
            }
            else if (strPCBNo.Contains("027290"))
            {
                device.m_bIsM16C65 = true;
                device.m_strPCBNumber = strPCBNo;
                device.m_devType = EDeviceType.DEV_PHOTOFLEX;
            }
            else if (strPCBNo.Contains("027291"))
            {
                device.m_bIsM16C65 = true;
                device.m_strPCBNumber = strPCBNo;
                device.m_devType = EDeviceType.DEV_TURB_430_T;
            }
            else if ((strPCBNo.Contains("026614")) || (strPCBNo.Contains("jajajajajajajaja")))
            {
                device.m_bIsM16C65 = true;
                device.m_strPCBNumber = strPCBNo;
                device.m_devType = EDeviceType.DEV_PHOTOLAB;
            }
            else if (strPCBNo.Contains("030909"))
            {
                device.m_bIsM16C65 = true;
                device.m_strPCBNumber = strPCBNo;
                device.m_devType = EDeviceType.DEV_TURB_750_IR;
            }
            else if (strPCBNo.Contains("030910"))
            {
                device.m_bIsM16C65 = true;
                device.m_strPCBNumber = strPCBNo;
                device.m_devType = EDeviceType.DEV_TURB_750_T;
            }
            else
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Decides between PHOTOFLEX and PHOTOFLEX_TURB from an A.6206 answer. After I.211 and '#',
        /// the trimmed data is split at commas and must have at least seven fields. The comparison
        /// with 32767 is an exact string match, so anything else there, even with a trailing space,
        /// gives PHOTOFLEX_TURB. A device that enters with any type other than PHOTOFLEX returns
        /// false.
        /// </summary>
        private bool ExtractTurbidity(ref CDeviceIdentity device, string strAnswer)
        {
            string strXmlData = "";
            char[] charsToTrim = { '\r', '\n', '>' };

            //get response signals for following command
            string[] token = strAnswer.Split(new Char[] { '#' });
            // Without '#' the split yields one part, and the answer is rejected before any field
            // is read.
            if (token.Length < 2)
                return false;

            //extract first line of response
            if (!token[0].Contains("I.211"))
            {
                return false;
            }
            //extract second line of response, which have xml parameters
            //and decode it
            try
            {
                strXmlData = token[1].Trim(charsToTrim);
                string[] tokenxml = strXmlData.Split(new Char[] { ',' });
                if (tokenxml.Length < 7)
                    return false;

                // if sensor number 7 is 32767 this is the wavelength and so it is photoflex turb
                if (device.m_devType == EDeviceType.DEV_PHOTOFLEX)
                {
                    if (tokenxml[6] != "32767")
                    {
                        device.m_devType = EDeviceType.DEV_PHOTOFLEX_TURB;
                    }
                }
                else
                {
                    return false;
                }
            }
            catch (Exception ex)
            {
                string strEx = ex.Message;
                return false;
            }
            return true;
        }

        /// <summary>
        /// Works like ExtractTurbidity on the A.6200 answer, but accepts only a device already set
        /// to PHOTOFLEX_TURB. It changes the type to TURB_430_IR when field index 6 is exactly
        /// 32767; otherwise the type stays PHOTOFLEX_TURB and true is returned.
        /// </summary>
        private bool ExtractPhotometry(ref CDeviceIdentity device, string strAnswer)
        {
            string strXmlData = "";
            char[] charsToTrim = { '\r', '\n', '>' };

            //get response signals for following command
            string[] token = strAnswer.Split(new Char[] { '#' });
            if (token.Length < 2)
                return false;

            //extract first line of response
            if (!token[0].Contains("I.211"))
            {
                return false;
            }
            //extract second line of response, which have xml parameters
            //and decode it
            try
            {
                strXmlData = token[1].Trim(charsToTrim);
                string[] tokenxml = strXmlData.Split(new Char[] { ',' });
                if (tokenxml.Length < 7)
                    return false;
                // if sensor number 7 is 32767 this is NOT the wavelength and so it is photoflex pohto
                if (device.m_devType == EDeviceType.DEV_PHOTOFLEX_TURB)
                {
                    if (tokenxml[6] == "32767")
                    {
                        device.m_devType = EDeviceType.DEV_TURB_430_IR;
                    }
                }
                else
                {
                    return false;
                }
            }
            catch (Exception ex)
            {
                string strEx = ex.Message;
                return false;
            }
            return true;
        }

        /// <summary>
        /// Stores the device name. For PhotoLab the whole trimmed answer is the name, with no tag
        /// check. For other types the trimmed part after '#' is used, once the first part contains
        /// I.307.
        /// </summary>
        private bool ExtractDevName(ref CDeviceIdentity device, EDeviceType devType, string strAnswer)
        {
            string strName = "";
            char[] charsToTrim = { '\r', '\n', '>' };

            // PhotoLab
            if (devType == EDeviceType.DEV_PHOTOLAB)
            {
                try
                {
                    strName = strAnswer.Trim(charsToTrim);
                    device.m_strName = strName;
                }
                catch (Exception ex)
                {
                    string strEx = ex.Message;
                    return false;
                }
                return true;     
            }
            // PhotoFlex
            else
            {
                //get response signals for following command
                string[] token = strAnswer.Split(new Char[] { '#' });
                if (token.Length < 2)
                    return false;

                //extract first line of response
                if (!token[0].Contains("I.307"))
                {
                    return false;
                }
                try
                {
                    strName = token[1].Trim(charsToTrim);
                    device.m_strName = strName;
                }
                catch (Exception ex)
                {
                    string strEx = ex.Message;
                    return false;
                }
                return true;
            }
        }

        /// <summary>
        /// Stores the trimmed text after '#' as the serial number when the first part contains
        /// I.302. The value itself is not checked, so an empty serial number is accepted.
        /// </summary>
        private bool ExtractSerNo(ref CDeviceIdentity device, string strAnswer)
        {
            string strSerNo = "";
            char[] charsToTrim = { '\r', '\n', '>' };

            //get response signals for following command
            string[] token = strAnswer.Split(new Char[] { '#' });
            if (token.Length < 2)
                return false;

            //extract first line of response
            if (!token[0].Contains("I.302"))
            {
                return false;
            }
            try
            {
                strSerNo = token[1].Trim(charsToTrim);
                device.m_strSerNo = strSerNo;
            }
            catch (Exception ex)
            {
                string strEx = ex.Message;
                return false;
            }
            return true;
        }

        /// <summary>
        /// Sets m_bIsReceiverBoardIdxB from an I.323 answer: true only when the part between the
        /// first and second '#' contains 032048, false for any other content. Text after a second
        /// '#' is not searched.
        /// </summary>
        private bool ExtractReceiverBoardIdx(ref CDeviceIdentity device, string strAnswer)
        {
            //get response signals for following command
            string[] token = strAnswer.Split(new Char[] { '#' });
            if (token.Length < 2)
                return false;

            //extract first line of response
            if (!token[0].Contains("I.323"))
            {
                return false;
            }
            //extract second line of response
            //and decode it
            try
            {
                device.m_bIsReceiverBoardIdxB = false;          //default index "A"
                if (token[1].Contains("032048"))
                    device.m_bIsReceiverBoardIdxB = true;
            }
            catch (Exception ex)
            {
                string strEx = ex.Message;
                return false;
            }
            return true;
        }

        /// <summary>
        /// Writes the firmware version into strSoftVersion, which is cleared first, so every false
        /// return leaves it empty. In both branches the trimmed text must contain a '.', so 1.8.0
        /// is accepted and 180 is not.
        /// </summary>
        private bool ExtractSoftVers(ref string strSoftVersion, EDeviceType devType, string strAnswer)
        {
            string strSoftVers = "";
            char[] charsToTrim = { '\r', '\n', '>' };

            strSoftVersion = "";
            // PhotoLab
            if (devType == EDeviceType.DEV_PHOTOLAB)
            {
                try
                {
                    // PhotoLab answers lose their first 18 characters. An answer shorter than 18
                    // throws inside the try and returns false, and an answer of exactly 18 leaves
                    // an empty string that fails the '.' test.
                    strSoftVers = strAnswer.Substring(18);
                    strSoftVers = strSoftVers.Trim(charsToTrim);
                    if (strSoftVers.Contains("."))
                    {
                        strSoftVersion = strSoftVers;
                    } 
                    else
                        return false;
                }
                catch (Exception ex)
                {
                    string strEx = ex.Message;
                    return false;
                }
            }
            // PhotoFlex
            else
            { 
                //get response signals for following command
                string[] token = strAnswer.Split(new Char[] { '#' });
                // Other types need I.331 before the first '#'.
                if (token.Length < 2)
                    return false;

                //extract first line of response
                if (!token[0].Contains("I.331"))
                {
                    return false;
                }
                try
                {
                    strSoftVers = token[1].Trim(charsToTrim);
                    if (strSoftVers.Contains("."))
                    {
                        strSoftVersion = strSoftVers;
                    }
                    else
                        return false;
                }
                catch (Exception ex)
                {
                    string strEx = ex.Message;
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Device-field form of the program-version parser. It needs I.651 before '#' and a '.' in
        /// the trimmed rest, and on failure it leaves m_strProgVersion untouched.
        /// </summary>
        private bool ExtractProgVers(ref CDeviceIdentity device, string strAnswer)
        {
            string strProgVers = "";
            char[] charsToTrim = { '\r', '\n', '>' };

            //get response signals for following command
            string[] token = strAnswer.Split(new Char[] { '#' });
            if (token.Length < 2)
                return false;

            //extract first line of response
            if (!token[0].Contains("I.651"))
            {
                return false;
            }
            try
            {
                strProgVers = token[1].Trim(charsToTrim);
                if (strProgVers.Contains("."))
                {
                    device.m_strProgVersion = strProgVers;
                }
                else
                    return false;
            }
            catch (Exception ex)
            {
                string strEx = ex.Message;
                return false;
            }
            return true;
        }

        /// <summary>
        /// String form used by DEVSetDateTime. It makes the same checks, but clears the output
        /// first, so a failure leaves it empty.
        /// </summary>
        private bool ExtractProgVers(ref string strProgVersion, string strAnswer)
        {
            string strProgVers = "";
            char[] charsToTrim = { '\r', '\n', '>' };

            strProgVersion = "";
            //get response signals for following command
            string[] token = strAnswer.Split(new Char[] { '#' });
            if (token.Length < 2)
                return false;

            //extract first line of response
            if (!token[0].Contains("I.651"))
            {
                return false;
            }
            try
            {
                strProgVers = token[1].Trim(charsToTrim);
                if (strProgVers.Contains("."))
                {
                    strProgVersion = strProgVers;
                }
                else
                    return false;
            }
            catch (Exception ex)
            {
                string strEx = ex.Message;
                return false;
            }
            return true;
        }

        /// <summary>
        /// Reads an I.593 answer whose data after '#' is comma-separated, and maps the second field
        /// to a manufacturer, so data '5,1' gives MAN_CHEMETRICS. m_manType is set to MAN_UNKNOWN
        /// before any check, so every false return leaves MAN_UNKNOWN.
        /// </summary>
        private bool ExtractManufacturerType(ref CDeviceIdentity device, string strAnswer)
        {
            string strManVers = "";
            char[] charsToTrim = { '\r', '\n', '>' };

            device.m_manType = EManufacturerType.MAN_UNKNOWN; // default
            //get response signals for following command
            string[] token = strAnswer.Split(new Char[] { '#' });
            if (token.Length < 2)
                return false;

            //extract first line of response
            if (!token[0].Contains("I.593"))
            {
                return false;
            }
            try
            {
                strManVers = token[1].Trim(charsToTrim);
                string[] subtoken = strManVers.Split(new Char[] { ',' });
                if (subtoken.Length < 2)
                    return false;

                // The comparison is exact, so '01' or ' 1' with a space is rejected and returns
                // false.
                if (subtoken[1] == "0")
                {
                    device.m_manType = EManufacturerType.MAN_QUALAREL;
                }
                else if (subtoken[1] == "1")
                {
                    device.m_manType = EManufacturerType.MAN_CHEMETRICS;
                }
                else if (subtoken[1] == "2")
                {
                    device.m_manType = EManufacturerType.MAN_YSI;
                }
                else
                {
                    return false;
                }
            }
            catch (Exception ex)
            {
                string strEx = ex.Message;
                return false;
            }
            return true;
        }

        /// <summary>
        /// The EEPROM write counts as done when I.920 appears anywhere in the answer; no '!' or
        /// prompt check is made.
        /// </summary>
        private bool IsEEPWritingOK(string strAnswer)
        {
            //get response signals for following command
            if (!strAnswer.Contains("I.920"))
            {
                return false;
            }
            return true;
        }
    }
}
