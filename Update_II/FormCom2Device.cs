/*
 * Runs one serial-port device operation at a time on a BackgroundWorker while a wait dialog shows
 * a progress bar. Each Async method refuses to start while m_bBusy is set, stores the command and
 * its argument in fields, picks a timer interval that paces the bar, and starts the worker.
 * bgwCom2Device_DoWork dispatches on m_devCmd to the matching Tunnel call of Program.g_curDevice.
 * On completion the form sets DialogResult to OK for result 0 or Abort otherwise, clears m_bBusy
 * and closes itself. m_strData carries input (a program file path) or output (search report,
 * identify text) read through DataStr.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.IO.Ports;
using System.Collections.Generic;

namespace Update_II
{
    public class FormCom2Device : System.Windows.Forms.Form
    {
        /// <summary>
        /// COM Command
        /// </summary>
        private enum EDeviceCommand : int
        {
            /// <summary>
            /// NONE reaches the default branch of DoWork, which returns with the failure result
            /// 255.
            /// </summary>
            NONE = 0,
            DEV_FIND_DEVICE,
            DEV_IDENTIFY_DEVICE,
            DEV_PROGRAM,
            DEV_START_EEPWRITER,
            DEV_SET_DATETIME,
            DEV_SET_MANUFACTURER
        }

        /// <summary>
        /// Set by each Async method and cleared only in RunWorkerCompleted, so a second call before
        /// the worker finishes returns false and starts nothing.
        /// </summary>
        private bool m_bBusy;
        private EDeviceCommand m_devCmd;
        private DateTime m_dtData;
        /// <summary>
        /// Shared between the UI thread and the worker: the file path for DEV_PROGRAM, the port
        /// search report or result for DEV_FIND_DEVICE, the identify text for DEV_IDENTIFY_DEVICE.
        /// </summary>
        private string m_strData = "";
        /// <summary>
        /// Passed to TunnelDEVProgram as its second argument.
        /// </summary>
        private bool m_bData;
        private ValvaNia.EManufacturerType m_manType;
        /// <summary>
        /// Reset by the Async methods, raised by timPoll_Tick, and for DEV_PROGRAM written by
        /// CallbackUpdateProgress instead.
        /// </summary>
        private int m_nProgress;
        /// <summary>
        /// Filled by reference from TunnelDEVIdentify; only AsyncDEVIdentify resets it to 0.
        /// </summary>
        private int m_nErrCode;
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Label lblDoing;
        private System.Windows.Forms.Label lblPleaseWait;
        private System.ComponentModel.BackgroundWorker bgwCom2Device;
        private System.Windows.Forms.StatusStrip sstStatusBarProgress;
        private System.Windows.Forms.ToolStripProgressBar spbProgress;
        private System.Windows.Forms.Timer timPoll;
        private System.Windows.Forms.Button cmdCancel;


        public FormCom2Device()
          : base()
        {
            InitializeComponent();

            // Initialize Dialog
            m_strData = "";
            this.ControlBox = false;
            this.ShowInTaskbar = false;
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.StartPosition = FormStartPosition.CenterParent;
            this.sstStatusBarProgress.SizingGrip = false;
            // Only AsyncDEVConnect makes the button visible, so only the port search offers
            // cancellation.
            this.cmdCancel.Visible = false;
            // Required because BackgroundWorker.CancelAsync throws InvalidOperationException when
            // cancellation support is off.
            this.bgwCom2Device.WorkerSupportsCancellation = true;
            this.UseWaitCursor = true;
            this.Text = Program.g_resMan.GetString("strMsgBoxInfo");
            this.cmdCancel.Text = Program.g_resMan.GetString("strCommonCancel");
            this.lblPleaseWait.Text = Program.g_resMan.GetString("strCommonPleaseWait") + "...";
            this.lblDoing.Text = "";
        }

        /// <summary>
        /// Write-only; the caller sets the step text shown under the please-wait line.
        /// </summary>
        public string Doing
        {
            set
            {
                this.lblDoing.Text = value;
            }
        }

        public string DataStr
        {
            get
            {
                return m_strData;
            }
        }

        public int ErrCode
        {
            get
            {
                return m_nErrCode;
            }
        }

        /// <summary>
        /// True means the search started, not that a device was found; the outcome arrives through
        /// DialogResult and DataStr after the form closes.
        /// </summary>
        public bool AsyncDEVConnect()
        {
            int nWaitTime = 0;

            if (m_bBusy)
            {
                return false;
            }

            m_bBusy = true;
            m_devCmd = EDeviceCommand.DEV_FIND_DEVICE;
            m_strData = "";
            m_nProgress = 0;
            this.spbProgress.Value = m_nProgress;

            // Timer interval is 700 ms per serial port, because each port is probed in turn. With
            // 3 ports one tick is 2100 ms, so the bar gains 1% every 2.1 s. With no port listed it
            // stays 700 ms, as the last used port is still tried.
            foreach (string strPortName in SerialPort.GetPortNames())
            {
                nWaitTime += 700;
            }

            // Math.Max keeps the interval at 700 ms when GetPortNames returns no ports.
            this.timPoll.Interval = Math.Max(nWaitTime, 700);
            this.timPoll.Start();
            this.cmdCancel.Visible = true;

            // Started last, after every field the worker reads has been set.
            this.bgwCom2Device.RunWorkerAsync();

            return true;
        }

        public bool AsyncDEVIdentify()
        {
            if (m_bBusy)
            {
                return false;
            }

            m_bBusy = true;
            m_devCmd = EDeviceCommand.DEV_IDENTIFY_DEVICE;
            m_nErrCode = 0;
            m_strData = "";
            m_nProgress = 0;
            this.spbProgress.Value = m_nProgress;
            // At 250 ms per percent the bar reaches 100 after 25 s and stays there until the
            // worker ends.
            this.timPoll.Interval = 250;
            this.timPoll.Start();

            this.bgwCom2Device.RunWorkerAsync();

            return true;
        }

        public bool AsyncDEVProgram(string strProgFilePath, bool bDelay)
        {
            if (m_bBusy)
            {
                return false;
            }

            m_bBusy = true;
            m_devCmd = EDeviceCommand.DEV_PROGRAM;
            // The path travels in m_strData, so DataStr returns this path, not a result, after
            // programming.
            m_strData = strProgFilePath;
            m_bData = bDelay;
            m_nProgress = 0;
            this.spbProgress.Value = m_nProgress;

            // For DEV_PROGRAM the tick does not increment; once a second it only copies the value
            // reported through CallbackUpdateProgress.
            this.timPoll.Interval = 1000;
            this.timPoll.Start();

            this.bgwCom2Device.RunWorkerAsync();

            return true;
        }

        public bool AsyncDEVStartEEPWriter()
        {
            if (m_bBusy)
            {
                return false;
            }

            m_bBusy = true;
            m_devCmd = EDeviceCommand.DEV_START_EEPWRITER;
            m_nProgress = 0;
            this.spbProgress.Value = m_nProgress;

            // 300 ms per percent fills the bar in 30 s.
            this.timPoll.Interval = 300;
            this.timPoll.Start();

            this.bgwCom2Device.RunWorkerAsync();

            return true;
        }

        public bool AsyncDEVSetDateTime(DateTime setDateTime)
        {
            if (m_bBusy)
            {
                return false;
            }

            m_bBusy = true;
            m_devCmd = EDeviceCommand.DEV_SET_DATETIME;
            // Copies the ticks only; the copy's Kind is Unspecified whatever the Kind of the
            // argument.
            m_dtData = new DateTime(setDateTime.Ticks);
            m_nProgress = 0;
            this.spbProgress.Value = m_nProgress;
            // 80 ms per percent fills the bar in 8 s; the manufacturer command below uses 60 ms,
            // or 6 s.
            this.timPoll.Interval = 80;
            this.timPoll.Start();

            this.bgwCom2Device.RunWorkerAsync();

            return true;
        }

        public bool AsyncDEVSetManufacturer(ValvaNia.EManufacturerType manType)
        {
            if (m_bBusy)
            {
                return false;
            }

            m_bBusy = true;
            m_devCmd = EDeviceCommand.DEV_SET_MANUFACTURER;
            m_manType = manType;
            m_nProgress = 0;
            this.spbProgress.Value = m_nProgress;
            this.timPoll.Interval = 60;
            this.timPoll.Start();

            this.bgwCom2Device.RunWorkerAsync();

            return true;
        }

        /// <summary>
        /// Passed to TunnelDEVProgram as its progress callback; the value is shown on the next
        /// timer tick, which caps it at 100.
        /// </summary>
        void CallbackUpdateProgress(int nProgr_Pc)
        {
            m_nProgress = nProgr_Pc;
        }

        private void FormCom2Device_FormClosing(object sender, System.Windows.Forms.FormClosingEventArgs e)
        {
            // Stopping the timer keeps ticks from touching the progress bar once the form is
            // closing.
            this.timPoll.Stop();
        }

        private void timPoll_Tick(object sender, System.EventArgs e)
        {
            if (m_devCmd != EDeviceCommand.DEV_PROGRAM)
            {
                m_nProgress++;
            }

            // The cap matters because ProgressBar.Value throws ArgumentOutOfRangeException above
            // its Maximum of 100.
            if (m_nProgress > 100)
            {
                m_nProgress = 100;
            }

            this.spbProgress.Value = m_nProgress;
        }

        private void cmdCancel_Click(object sender, System.EventArgs e)
        {
            if (this.bgwCom2Device.IsBusy)
            {
                // CancelAsync only raises CancellationPending; the port search loops check it, and
                // the other commands never do.
                this.bgwCom2Device.CancelAsync();
            }
        }

        private void bgwCom2Device_DoWork(object sender, System.ComponentModel.DoWorkEventArgs e)
        {
            List<uint> devBaudrates = new List<uint>();
            bool blRetVal;

            // 255 is the failure result, kept by every early return; only reaching the end of the
            // switch sets 0.
            e.Result = 255L;

            switch(m_devCmd)
            {
                case EDeviceCommand.DEV_FIND_DEVICE:
                    blRetVal = false;

                    devBaudrates.Add(4800);     // Important first for Startup!
                    devBaudrates.Add(19200);
                    devBaudrates.Add(1200);
                    devBaudrates.Add(2400);
                    devBaudrates.Add(9600);

                    // Try to use last used COM-Port/Baudrate
                    if (Program.g_curDevice.TunnelDEVDetect(Properties.Settings.Default.strLastCOMPort, Properties.Settings.Default.uiLastBaudrate_Baud))
                    {
                        // When the last saved port and baud rate answer, the full scan and the
                        // bootloader search are skipped.
                        Program.g_curDevice.ConnectedCOMPort = Properties.Settings.Default.strLastCOMPort;
                        Program.g_curDevice.Baudrate = Properties.Settings.Default.uiLastBaudrate_Baud;
                        Program.g_curDevice.Identity.m_bBootloaderActive = false;
                        blRetVal = true;
                    }
                    else
                    {
                        // Search all COM-Ports availible for connected Device
                        foreach (uint uiBaudrate in devBaudrates)
                        {
                            // The outer loop is the baud rate, so every port is tried at 4800
                            // before any port is tried at 19200.
                            foreach (string strPortName in SerialPort.GetPortNames())
                            {
                                // With cancellation pending the detect call is skipped and
                                // blRetVal stays false, so the remaining pairs are only added to
                                // the report.
                                if (!this.bgwCom2Device.CancellationPending)
                                {
                                    blRetVal = Program.g_curDevice.TunnelDEVDetect(strPortName, uiBaudrate);
                                }

                                if (blRetVal)
                                {
                                    // Device found
                                    Program.g_curDevice.ConnectedCOMPort = strPortName;
                                    break;
                                }
                                else
                                {
                                    // Device not found
                                    if (m_strData == "")
                                    {
                                        // The report lists failed port-baud pairs, e.g. ports COM1
                                        // and COM2 failing at 4800 give "COM1-4800, COM2-4800".
                                        m_strData = strPortName + "-" + uiBaudrate.ToString();
                                    }
                                    else if (m_strData.EndsWith(Environment.NewLine))
                                    {
                                        m_strData += strPortName + "-" + uiBaudrate.ToString();
                                    }
                                    else
                                    {
                                        m_strData += ", " + strPortName + "-" + uiBaudrate.ToString();
                                    }
                                }
                            }

                            if (blRetVal)
                            {
                                // The port is set inside the inner loop, the baud rate here, after
                                // that loop's break.
                                Program.g_curDevice.Baudrate = uiBaudrate;
                                Program.g_curDevice.Identity.m_bBootloaderActive = false;
                                break;
                            }
                            else
                            {
                                // One line per baud rate, so two failing rates give "COM1-4800,
                                // COM2-4800", a newline, then "COM1-19200, COM2-19200" and a
                                // newline.
                                if (m_strData != "")
                                {
                                    // >= 1 Ports called, break line
                                    m_strData += Environment.NewLine;
                                }
                            }
                        }
                    }

                    // Reached when the saved pair and every scanned pair failed, including after a
                    // cancel.
                    if(!blRetVal)
                    {
                        // >= 1 Baudrate called
                        foreach(string strPortName in SerialPort.GetPortNames())
                        {
                            if (!this.bgwCom2Device.CancellationPending)
                            {
                                // Device not discovered but maybe it's in "Bootloader-Mode", so retry to find bootloader
                                // on MCU at 38400bps
                                for (int i = 0; i < 3; i++)
                                {
                                    // Up to three tries per port with a 250 ms pause after each
                                    // failure, so a silent port costs at least 750 ms.
                                    blRetVal = Program.g_curDevice.TunnelDEVIsBootloaderActive(strPortName); // Via MCU-Bootloader on COM-Port
                                    if (blRetVal)
                                    {
                                        break;
                                    }
                                    else
                                    {
                                        // Next try
                                        System.Threading.Thread.Sleep(250);
                                    }
                                }
                            }

                            if (blRetVal)
                            {
                                // MCU-Bootloader found
                                Program.g_curDevice.ConnectedCOMPort = strPortName;
                                // A bootloader connection is recorded at 38400 regardless of the
                                // rates scanned above.
                                Program.g_curDevice.Baudrate = 38400;
                                Program.g_curDevice.Identity.m_bBootloaderActive = true;

                                // Type of target MCU?
                                if (!Program.g_curDevice.TunnelDEVGetBootloaderCPU(ref Program.g_curDevice.Identity.m_bIsM16C65, strPortName))
                                {
                                    // Error decting boot-CPU type
                                    blRetVal = false;
                                    break;
                                }

                                break;
                            }
                        }
                    }

                    // Success replaces the search report with "port-baud: +", built from the
                    // Identity fields rather than the loop variables; on failure the report stays
                    // for DataStr.
                    if (blRetVal)
                    {
                        // Save detected COM-Port/Baudrate for return
                        m_strData = Program.g_curDevice.Identity.m_strConnectedViaPort + "-" + Program.g_curDevice.Identity.m_uiBaudrate_Baud.ToString() + ": +";
                    }
                    else
                    {
                        return;
                    }

                    break;

                case EDeviceCommand.DEV_IDENTIFY_DEVICE:
                    // Fills m_nErrCode and m_strData by reference; they are read through ErrCode
                    // and DataStr.
                    if(!Program.g_curDevice.TunnelDEVIdentify(ref m_nErrCode, ref m_strData))
                    {
                        return;
                    }

                    break;

                case EDeviceCommand.DEV_PROGRAM:
                    // CallbackUpdateProgress is the only progress source for this command, since
                    // timPoll_Tick skips its increment.
                    if (!Program.g_curDevice.TunnelDEVProgram(m_strData, m_bData, this.CallbackUpdateProgress))
                    {
                        return;
                    }

                    break;

                case EDeviceCommand.DEV_START_EEPWRITER:
                    if(!Program.g_curDevice.TunnelDEVStartEEPWriter())
                    {
                        return;
                    }

                    break;

                case EDeviceCommand.DEV_SET_DATETIME:
                    if(!Program.g_curDevice.TunnelDEVSetDateTime(m_dtData))
                    {
                        return;
                    }

                    break;

                case EDeviceCommand.DEV_SET_MANUFACTURER:
                    if (!Program.g_curDevice.TunnelDEVSetManufacturer(m_manType))
                    {
                        return;
                    }

                    break;

                default:
                    return;
            }

            // Only reached when the chosen Tunnel call returned true.
            e.Result = 0L;
        }

        private void bgwCom2Device_RunWorkerCompleted(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
        {
            // Checked first because reading e.Result throws when the worker ended with an
            // exception.
            if (e.Error != null)
            {
                this.DialogResult = DialogResult.Abort;
            }
            else
            {
                // The result is a boxed long, so it is compared through its string form: 0L gives
                // "0", 255L does not.
                if (e.Result.ToString() == "0")
                {
                    // Programmed OK
                    this.DialogResult = DialogResult.OK;
                }
                else
                {
                    this.DialogResult = DialogResult.Abort;
                }
            }

            // Cleared before Close so the busy flag does not stay set if the form is reused.
            m_bBusy = false;

            this.Close();
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer setup; the timer is created with the components container, so Dispose releases
        /// it through components.Dispose.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.lblDoing = new System.Windows.Forms.Label();
            this.lblPleaseWait = new System.Windows.Forms.Label();
            this.bgwCom2Device = new System.ComponentModel.BackgroundWorker();
            this.sstStatusBarProgress = new System.Windows.Forms.StatusStrip();
            this.spbProgress = new System.Windows.Forms.ToolStripProgressBar();
            this.timPoll = new System.Windows.Forms.Timer(this.components);
            this.cmdCancel = new System.Windows.Forms.Button();
            this.sstStatusBarProgress.SuspendLayout();
            this.SuspendLayout();
            // 
            // lblDoing
            // 
            this.lblDoing.AutoSize = true;
            this.lblDoing.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblDoing.Location = new System.Drawing.Point(27, 48);
            this.lblDoing.Name = "lblDoing";
            this.lblDoing.Size = new System.Drawing.Size(58, 16);
            this.lblDoing.TabIndex = 0;
            this.lblDoing.Text = "lblDoing";
            // 
            // lblPleaseWait
            // 
            this.lblPleaseWait.AutoSize = true;
            this.lblPleaseWait.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblPleaseWait.Location = new System.Drawing.Point(27, 23);
            this.lblPleaseWait.Name = "lblPleaseWait";
            this.lblPleaseWait.Size = new System.Drawing.Size(92, 16);
            this.lblPleaseWait.TabIndex = 1;
            this.lblPleaseWait.Text = "lblPleaseWait";
            // 
            // bgwCom2Device
            // 
            this.bgwCom2Device.DoWork += new System.ComponentModel.DoWorkEventHandler(this.bgwCom2Device_DoWork);
            this.bgwCom2Device.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.bgwCom2Device_RunWorkerCompleted);
            // 
            // sstStatusBarProgress
            // 
            this.sstStatusBarProgress.AutoSize = false;
            this.sstStatusBarProgress.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.spbProgress});
            this.sstStatusBarProgress.Location = new System.Drawing.Point(0, 112);
            this.sstStatusBarProgress.Name = "sstStatusBarProgress";
            this.sstStatusBarProgress.Size = new System.Drawing.Size(295, 22);
            this.sstStatusBarProgress.TabIndex = 5;
            this.sstStatusBarProgress.Text = "sstStatusBarProgress";
            // 
            // spbProgress
            // 
            this.spbProgress.Name = "spbProgress";
            this.spbProgress.Size = new System.Drawing.Size(250, 16);
            // 
            // timPoll
            // 
            this.timPoll.Tick += new System.EventHandler(this.timPoll_Tick);
            // 
            // cmdCancel
            // 
            this.cmdCancel.Location = new System.Drawing.Point(100, 78);
            this.cmdCancel.Name = "cmdCancel";
            this.cmdCancel.Size = new System.Drawing.Size(94, 23);
            this.cmdCancel.TabIndex = 6;
            this.cmdCancel.Text = "cmdCancel";
            this.cmdCancel.UseVisualStyleBackColor = true;
            this.cmdCancel.Click += new System.EventHandler(this.cmdCancel_Click);
            // 
            // FormCom2Device
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(295, 134);
            this.Controls.Add(this.cmdCancel);
            this.Controls.Add(this.sstStatusBarProgress);
            this.Controls.Add(this.lblPleaseWait);
            this.Controls.Add(this.lblDoing);
            this.Name = "FormCom2Device";
            this.Text = "FormCom2Device";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FormCom2Device_FormClosing);
            this.sstStatusBarProgress.ResumeLayout(false);
            this.sstStatusBarProgress.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}
