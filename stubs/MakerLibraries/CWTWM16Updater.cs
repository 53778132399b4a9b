// Stand-in for the maker's M16C bootloader library WTWM16Updater, which can't be had here. It
// talks to the bootloader line by line through the serial stand-in at 38400 Baud: each call
// sends one line and checks the answer.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using QUALARELSimpleSerial;

namespace WTWM16Updater
{
    public class CWTWM16Updater
    {
        public delegate void delUpdateProgress(int nProgr_Pc);

        private const uint m_dwTimeOut_ms = 2000;
        private CWTWSimpleSerial m_serial = new CWTWSimpleSerial();

        public bool Init(int nPort)
        {
            return m_serial.Init(nPort, 38400, 38400);
        }

        public void Deinit()
        {
            m_serial.Close();
        }

        public bool IsBTLActive()
        {
            return Ask("BTL?") == "BTL";
        }

        public bool GetCPUName(ref string strCPUName)
        {
            strCPUName = Ask("CPU?");
            return !string.IsNullOrEmpty(strCPUName) && strCPUName != "?";
        }

        public bool Clear()
        {
            return Ask("CLEAR") == "OK";
        }

        /// <summary>
        /// Sends every S1/S2/S3 record of the file as it stands, each of which must be answered
        /// with OK, and reports the share sent in percent.
        /// </summary>
        public bool ProgramDevice(string strFilePath, bool bDelay, delUpdateProgress cbUpdProgress)
        {
            string[] astrRecords;

            try
            {
                astrRecords = File.ReadAllLines(strFilePath).Where(s => s.StartsWith("S1") || s.StartsWith("S2") || s.StartsWith("S3")).ToArray();
            }
            catch (Exception)
            {
                return false;
            }
            for (int i = 0; i < astrRecords.Length; i++)
            {
                if (Ask(astrRecords[i]) != "OK")
                    return false;
                cbUpdProgress(100 * (i + 1) / astrRecords.Length);
                if (bDelay)
                    Thread.Sleep(20);
            }
            return true;
        }

        public bool MakeValid()
        {
            return Ask("VALID") == "OK";
        }

        // Returns the first line of the answer ("?" for a command it doesn't know), or null when
        // the line could not be sent or nothing came.
        private string Ask(string strLine)
        {
            List<byte> lbAnswer = new List<byte>();

            if (!m_serial.Write(strLine + "\r\n") || !m_serial.Read(lbAnswer, m_dwTimeOut_ms))
                return null;
            return Encoding.ASCII.GetString(lbAnswer.ToArray()).Trim().Split('\r')[0];
        }
    }
}
