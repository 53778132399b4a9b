// Stand-in for the maker's serial line library QUALARELSimpleSerial, which can't be had here.
// This machine has no COM ports, so COMn is a TCP connection to this machine's port 50000+n,
// where the device stand-in (stubs/DeviceStandIn) listens. The baud rate is not used.
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Text;

namespace QUALARELSimpleSerial
{
    public class CWTWSimpleSerial
    {
        private const int m_nFirstPort = 50000;
        private const int m_nQuietTime_us = 50000;
        private TcpClient m_tcpClient = null;

        public bool Init(int nPortID, uint nBaudRate_Baud, int nRxBufferSize)
        {
            Close();
            try
            {
                m_tcpClient = new TcpClient();
                m_tcpClient.ReceiveBufferSize = nRxBufferSize;
                m_tcpClient.Connect(IPAddress.Loopback, m_nFirstPort + nPortID);
            }
            catch (Exception)
            {
                Close();
                return false;
            }
            return true;
        }

        public void Close()
        {
            if (m_tcpClient != null)
                m_tcpClient.Close();
            m_tcpClient = null;
        }

        public bool Write(string strData)
        {
            try
            {
                byte[] abData = Encoding.ASCII.GetBytes(strData);
                m_tcpClient.GetStream().Write(abData, 0, abData.Length);
            }
            catch (Exception)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Appends what arrives. False if nothing arrives within the timeout; otherwise reads on
        /// until the line has been quiet for 50 ms.
        /// </summary>
        public bool Read(List<byte> lbAnswer, uint dwTimeOut_ms)
        {
            byte[] abBuffer = new byte[1024];
            int nReceived = 0;

            try
            {
                Socket socket = m_tcpClient.Client;
                if (socket.Poll((int)Math.Min(dwTimeOut_ms * 1000L, int.MaxValue), SelectMode.SelectRead))
                {
                    do
                    {
                        int nCount = socket.Receive(abBuffer);
                        if (nCount == 0)
                            break;
                        for (int i = 0; i < nCount; i++)
                            lbAnswer.Add(abBuffer[i]);
                        nReceived += nCount;
                    }
                    while (socket.Poll(m_nQuietTime_us, SelectMode.SelectRead));
                }
            }
            catch (Exception)
            {
                return false;
            }
            return nReceived > 0;
        }
    }
}
