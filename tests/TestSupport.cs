using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.ExceptionServices;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using DeviceStandIn;
using Xunit;

// The program keeps its state in statics, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Update_II.Tests
{
    /// <summary>
    /// A package laid next to the test host's executable, where CUpdate and Form1 look for it;
    /// Dispose removes it again.
    /// </summary>
    sealed class TestPackage : IDisposable
    {
        private List<string> m_lstFiles = new List<string>();

        public TestPackage(params string[] astrNamesAndContents)
        {
            for (int i = 0; i < astrNamesAndContents.Length; i += 2)
            {
                string strFile = Path.Combine(Path.GetDirectoryName(Application.ExecutablePath), astrNamesAndContents[i]);
                File.WriteAllText(strFile, astrNamesAndContents[i + 1]);
                m_lstFiles.Add(strFile);
            }
        }

        public static string Ini(string strManufacturer)
        {
            return "[Common]\r\nProdName=\r\nManufacturer=" + strManufacturer + "\r\nIntern=false\r\nUSB=false\r\n";
        }

        /// <summary>
        /// A Motorola S-record image whose version record holds strVersion: an S2 record at
        /// 0C0000, or with bSecondMarker one at 0BFFFA that runs into 0C0000.
        /// </summary>
        public static string Image(string strVersion, bool bSecondMarker = false)
        {
            List<byte> lbData = Encoding.ASCII.GetBytes(strVersion).ToList();
            lbData.Add(0x00);
            if (bSecondMarker)
                lbData.InsertRange(0, Enumerable.Repeat((byte)0xFF, 6));
            lbData.AddRange(Enumerable.Repeat((byte)0xFF, 16 - lbData.Count));
            uint uiAddress = bSecondMarker ? 0x0BFFFAu : 0x0C0000u;
            List<byte> lbRecord = new List<byte> { (byte)(lbData.Count + 4), (byte)(uiAddress >> 16), (byte)(uiAddress >> 8), (byte)uiAddress };
            lbRecord.AddRange(lbData);
            lbRecord.Add((byte)~lbRecord.Sum(b => b));
            return "S2" + string.Concat(lbRecord.Select(b => b.ToString("X2"))) + "\r\n";
        }

        /// <summary>
        /// The name of the package file that holds this S-record line, or null.
        /// </summary>
        public string NameOf(string strLine)
        {
            string strFile = m_lstFiles.FirstOrDefault(s => File.ReadAllLines(s).Contains(strLine));
            return strFile == null ? null : Path.GetFileName(strFile);
        }

        public void Dispose()
        {
            m_lstFiles.ForEach(File.Delete);
        }
    }

    /// <summary>
    /// The device stand-in in process, on its own COM port; Log holds what it received and
    /// answered.
    /// </summary>
    sealed class TestDevice : IDisposable
    {
        public StringWriter Log = new StringWriter();
        public string Port;
        private CDeviceStandIn m_device;

        public TestDevice(int nPort, params string[] astrOptions)
        {
            Port = "COM" + nPort;
            m_device = new CDeviceStandIn(new[] { "--port", nPort.ToString() }.Concat(astrOptions).ToArray(), Log);
            m_device.Start();
        }

        public string[] Received()
        {
            lock (Log)
                return Log.ToString().Split('\n').Where(s => s.Contains(" << ")).Select(s => s.Substring(s.IndexOf(" << ") + 4).Trim()).ToArray();
        }

        public void Dispose()
        {
            m_device.Stop();
        }
    }

    static class UiThread
    {
        private static BlockingCollection<Action> s_queue = new BlockingCollection<Action>();

        /// <summary>
        /// One thread for all test bodies that touch the forms, with the synchronization context
        /// that Application.Run gives the program's single UI thread (Mono binds that context to
        /// the first thread that uses it), so that the modal progress dialogs get their
        /// completion back on it.
        /// </summary>
        static UiThread()
        {
            Thread thread = new Thread(() =>
            {
                SynchronizationContext.SetSynchronizationContext(new WindowsFormsSynchronizationContext());
                foreach (Action action in s_queue.GetConsumingEnumerable())
                    action();
            });
            thread.SetApartmentState(ApartmentState.STA);
            thread.IsBackground = true;
            thread.Start();
        }

        /// <summary>
        /// Runs a test body on the UI thread. A body that hangs, say in a message box, fails after
        /// five minutes.
        /// </summary>
        public static void Run(Action action)
        {
            Exception excCaught = null;
            ManualResetEventSlim evtDone = new ManualResetEventSlim();

            s_queue.Add(() =>
            {
                try { action(); }
                catch (Exception exc) { excCaught = exc; }
                evtDone.Set();
            });
            Assert.True(evtDone.Wait(TimeSpan.FromMinutes(5)), "The test body hung.");
            if (excCaught != null)
                ExceptionDispatchInfo.Capture(excCaught).Throw();
        }

        public static T Field<T>(object obj, string strName)
        {
            return (T)obj.GetType().GetField(strName, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(obj);
        }
    }
}
