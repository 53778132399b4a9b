// Stand-in for the instrument itself (hardware): a console program that listens on this
// machine's TCP port 50000+n, which COMn reaches through the serial stand-in, and answers the
// firmware commands and, in bootloader mode, the bootloader lines. It serves one connection at a
// time, keeps its state between connections and prints each command and answer. Tests start the
// same class in process.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace DeviceStandIn
{
    public class CDeviceStandIn
    {
        private Dictionary<string, string> m_dicOptions = new Dictionary<string, string>
        {
            { "port", "1" }, { "pcb", "027290" }, { "name", "Photometer" }, { "serial", "12345678" },
            { "soft", "1.05" }, { "prog", "1.00" }, { "board", "031000" }, { "manufacturer", "0" },
            { "turbidity", "32767" }, { "photometry", "32767" }, { "cpu", "M16C65" },
            { "bootloader", "false" }, { "photolab", "false" }
        };
        private Dictionary<uint, byte> m_dicFlash = new Dictionary<uint, byte>();
        private string m_strLastFlashed = "";
        private TextWriter m_twLog;
        private TcpListener m_listener;

        /// <summary>
        /// Options as on the command line, for example "--port", "2", "--bootloader".
        /// </summary>
        public CDeviceStandIn(string[] astrArgs, TextWriter twLog)
        {
            for (int i = 0; i < astrArgs.Length; i++)
            {
                string strKey = astrArgs[i].TrimStart('-');
                bool bFlag = (strKey == "bootloader") || (strKey == "photolab");
                m_dicOptions[strKey] = bFlag ? "true" : astrArgs[++i];
            }
            m_twLog = twLog;
        }

        public static void Main(string[] astrArgs)
        {
            new CDeviceStandIn(astrArgs, Console.Out).Start();
            Thread.Sleep(Timeout.Infinite);
        }

        public void Start()
        {
            m_listener = new TcpListener(IPAddress.Loopback, 50000 + int.Parse(m_dicOptions["port"]));
            m_listener.Start();
            Log("listening for COM" + m_dicOptions["port"]);
            Thread thread = new Thread(Serve);
            thread.IsBackground = true;
            thread.Start();
        }

        public void Stop()
        {
            m_listener.Stop();
        }

        private void Serve()
        {
            try
            {
                while (true)
                {
                    using (TcpClient client = m_listener.AcceptTcpClient())
                    {
                        NetworkStream stream = client.GetStream();
                        StreamReader reader = new StreamReader(stream, Encoding.ASCII);
                        string strLine;

                        while ((strLine = reader.ReadLine()) != null)
                        {
                            Log("<< " + strLine);
                            string strAnswer = Answer(strLine);
                            Log(">> " + strAnswer.Replace("\r\n", " "));
                            byte[] abAnswer = Encoding.ASCII.GetBytes(strAnswer);
                            stream.Write(abAnswer, 0, abAnswer.Length);
                        }
                    }
                }
            }
            catch (Exception)
            {
                // The listener was stopped.
            }
        }

        private string Answer(string strLine)
        {
            if (m_dicOptions["bootloader"] == "true")
                return AnswerBootloader(strLine) + "\r\n";

            bool bPhotoLab = m_dicOptions["photolab"] == "true";
            string strSoft = bPhotoLab ? "SOFTWARE VERSION: " + m_dicOptions["soft"] : "I.331#" + m_dicOptions["soft"];
            string strAnswer = "?";

            try
            {
                switch (strLine)
                {
                    case "A.1001": strAnswer = "!"; break;
                    case "A.1000": strAnswer = bPhotoLab ? "" : "!"; break;
                    case "A.4103": strAnswer = (bPhotoLab ? "I.303B" : "I.303#") + m_dicOptions["pcb"]; break;
                    case "A.6206": strAnswer = "I.211#1,2,3,4,5,6," + m_dicOptions["turbidity"]; break;
                    case "A.6200": strAnswer = "I.211#1,2,3,4,5,6," + m_dicOptions["photometry"]; break;
                    case "A.4107": strAnswer = "I.307#" + m_dicOptions["name"]; break;
                    case "A.4102": strAnswer = "I.302#" + m_dicOptions["serial"]; break;
                    case "A.4123": strAnswer = "I.323#" + m_dicOptions["board"]; break;
                    case "A.4131": strAnswer = strSoft; break;
                    case "A.1200": strAnswer = "!"; m_dicOptions["bootloader"] = "true"; break;
                    case "U.551": strAnswer = "I.651#" + m_dicOptions["prog"]; break;
                    case "U.593": strAnswer = "I.593#1," + m_dicOptions["manufacturer"]; break;
                    case "U.401": strAnswer = "!"; break;
                    case "U.400": strAnswer = "!"; break;
                    case "U.402":
                        Thread.Sleep(1000);
                        m_dicOptions["prog"] = m_strLastFlashed;
                        strAnswer = "I.920";
                        break;
                    default:
                        if (strLine.StartsWith("A.1600#"))
                        {
                            ulong n = ulong.Parse(strLine.Substring(7));
                            SetClock(new DateTime(2000 + (int)(n >> 26), (int)(n >> 22) & 15, (int)(n >> 17) & 31,
                                                  (int)(n >> 12) & 31, (int)(n >> 6) & 63, (int)n & 63));
                            strAnswer = "!";
                        }
                        else if (strLine.StartsWith("U.360#1,"))
                        {
                            m_dicOptions["manufacturer"] = strLine.Substring(8);
                            strAnswer = "!";
                        }
                        else if (bPhotoLab && strLine.StartsWith("%!?SET_DATE_TIME "))
                        {
                            SetClock(DateTime.ParseExact(strLine.Substring(17), "dd.MM.yy,HH:mm:ss", CultureInfo.InvariantCulture));
                            strAnswer = "0";
                        }
                        else if (bPhotoLab && strLine == "%!?GET_SOFTWARE")
                            strAnswer = strSoft;
                        else if (bPhotoLab && (strLine == "S" || strLine == "CLOC"))
                            strAnswer = "";
                        else if (bPhotoLab && strLine == "MAID")
                            strAnswer = m_dicOptions["name"];
                        break;
                }
            }
            catch (Exception)
            {
                strAnswer = "?";
            }
            return strAnswer + "\r\n>";
        }

        private string AnswerBootloader(string strLine)
        {
            if (strLine == "BTL?")
                return "BTL";
            if (strLine == "CPU?")
                return m_dicOptions["cpu"];
            if (strLine == "CLEAR")
            {
                m_dicFlash.Clear();
                return "OK";
            }
            if (strLine == "VALID")
            {
                // The firmware starts and reports the version text at 0C0000 of the stored image.
                StringBuilder sbVersion = new StringBuilder();
                byte bData;
                for (uint a = 0x0C0000; m_dicFlash.TryGetValue(a, out bData) && bData != 0x00 && bData != 0xFF; a++)
                    sbVersion.Append((char)bData);
                m_strLastFlashed = sbVersion.ToString();
                m_dicOptions["soft"] = m_strLastFlashed;
                m_dicOptions["bootloader"] = "false";
                Log("firmware " + m_strLastFlashed + " started");
                return "OK";
            }
            if (strLine.StartsWith("S1") || strLine.StartsWith("S2") || strLine.StartsWith("S3"))
            {
                // Count, address (2, 3 or 4 bytes), data, checksum.
                try
                {
                    int nAddressLength = strLine[1] - '0' + 1;
                    int nCount = Convert.ToInt32(strLine.Substring(2, 2), 16);
                    uint uiAddress = Convert.ToUInt32(strLine.Substring(4, 2 * nAddressLength), 16);
                    for (int i = nAddressLength; i < nCount - 1; i++)
                        m_dicFlash[uiAddress + (uint)(i - nAddressLength)] = Convert.ToByte(strLine.Substring(4 + 2 * i, 2), 16);
                    return "OK";
                }
                catch (Exception)
                {
                    return "?";
                }
            }
            return "?";
        }

        private void SetClock(DateTime dtClock)
        {
            Log("clock := " + dtClock.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture));
        }

        private void Log(string strText)
        {
            lock (m_twLog)
                m_twLog.WriteLine("COM" + m_dicOptions["port"] + " " + strText);
        }
    }
}
