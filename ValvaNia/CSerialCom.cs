/*
 * Wraps a serial link object for command and reply exchange over a numbered port. OpenPort parses
 * the port number from the name and initializes the link; the stored baud rate then also marks the
 * port as open until ClosePort clears it. Every send path runs through the list-based
 * SendAndReceive, which appends CR LF, writes, then reads a reply while a busy flag is set. The
 * string overloads turn the reply bytes into text, and Send discards the reply.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using QUALARELSimpleSerial;

namespace ValvaNia
{
    public class CSerialCom
    {
        CWTWSimpleSerial m_qualarelSimpleSerial = new CWTWSimpleSerial();
        string m_strPortName = "";
        uint m_nBaudRate_Baud = 0;
        /// <summary>
        /// Set for the length of one write and read, so an overlapping call is refused instead of
        /// interleaved.
        /// </summary>
        bool m_bBusy = false;

        public CSerialCom()
        {

        }

        /// <summary>
        /// Runs the same reset as an explicit ClosePort when the object is finalized.
        /// </summary>
        ~CSerialCom()
        {
            ClosePort();
        }

        #region INTERFACE
        public bool OpenPort(string strPortName, uint nBaudRate_Baud)
        {

            string strPort = "";
            int nPortID = 0;
            // A nonzero stored baud rate means an earlier OpenPort succeeded and ClosePort has not
            // run since.
            if (0 != m_nBaudRate_Baud)
            {
                //already open
                return false;
            }

            try
            {
                // Drops the first three characters and parses the rest, so "COM7" gives port 7; a
                // shorter name or a non-numeric tail throws, and the catch turns that into false.
                strPort = strPortName.Substring(3);
                nPortID = int.Parse(strPort);
                if (!m_qualarelSimpleSerial.Init(nPortID, nBaudRate_Baud, 38400))
                {
                    return false;
                }
                m_bBusy = false;
            }
            catch (Exception ex)
            {
                string strMsg = ex.ToString();
                return false;
            }

            // State is recorded only after Init succeeds, so a failed open leaves the object able
            // to try again.
            m_strPortName = strPortName;
            m_nBaudRate_Baud = nBaudRate_Baud;

            return true;
        }

        /// <summary>
        /// Resets all state and returns true whether or not a port was open.
        /// </summary>
        public bool ClosePort()
        {
            m_qualarelSimpleSerial.Close();

            m_bBusy = false;
            m_strPortName = "";
            m_nBaudRate_Baud = 0;
            return true;
        }

        public bool SendAndReceive(ref string strAnswer, string strSendMsg)
        {
            List<byte> lbAnswerLine = new List<byte>();
            StringBuilder sbData = new StringBuilder();

            // Uses a fixed reply timeout of 6000 ms.
            if (!SendAndReceive(lbAnswerLine, strSendMsg, 6000))
            {
                return false;
            }

            // Each byte becomes the char with the same code, for example 0x41 becomes 'A', with no
            // text decoding applied.
            foreach (byte b in lbAnswerLine)
            {
                sbData.Append((char)b);
            }
            strAnswer = sbData.ToString();

            return true;
        }

        public bool SendAndReceive(ref string strAnswer, string strSendMsg, uint dwTimeOut_ms)
        {
            List<byte> lbAnswerLine = new List<byte>();
            StringBuilder sbData = new StringBuilder();

            if (!SendAndReceive(lbAnswerLine, strSendMsg, dwTimeOut_ms))
            {
                return false;
            }

            foreach (byte b in lbAnswerLine)
            {
                sbData.Append((char)b);
            }
            strAnswer = sbData.ToString();

            return true;
        }

        public bool SendAndReceive(List<byte> lbAnswer, string strSendMsg, uint dwTimeOut_ms)
        {
            // Returns false at once while another exchange is in progress.
            if (m_bBusy)
            {
                return false;
            }
            m_bBusy = true;

            // Ends every command with CR LF.
            strSendMsg += "\r\n";

            if (!m_qualarelSimpleSerial.Write(strSendMsg))
            {
                m_bBusy = false;
                return false;
            }

            // Reserves room on the caller's list; setting Capacity below the current count throws,
            // so the list must hold at most 1024 items on entry.
            lbAnswer.Capacity = 1024;
            if (!m_qualarelSimpleSerial.Read(lbAnswer, dwTimeOut_ms))
            {
                m_bBusy = false;
                return false;
            }

            m_bBusy = false;
            return true;
        }

        public bool Send(string strSendMsg)
        {
            List<byte> lbAnswerLine = new List<byte>();

            // Still waits up to 100 ms for a reply, so Send fails if nothing arrives in that time.
            if (!SendAndReceive(lbAnswerLine, strSendMsg, 100))
            {
                return false;
            }

            return true;
        }

        #endregion

    }
}
