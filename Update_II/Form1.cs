/*
 * Runs a firmware update for a device connected to the PC. A single form state in m_curState is
 * changed by the start button handler and then shown by AdaptControls. cmdStartUpdate_Click
 * connects through Program.g_com2Dev. If the device sits in its bootloader, it first programs the
 * device with a type taken from the package and reconnects. It then identifies the device, checks
 * the package's manufacturer and version against Program.g_curDevice.Identity, and calls
 * Program.g_curUpdate.PerformSoftwareUpdate. After every state change AdaptControls must run: it
 * fills the labels, button and status bar, then calls UpdateTexts for localized menu texts and the
 * note.
 */
namespace Update_II
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Drawing;
    using System.IO;
    using System.Threading;
    using System.Windows.Forms;
    using System.Globalization;
    using Update_II.Properties;
    using ValvaNia;

    /// <summary>
    /// Handlers change m_curState or the UI culture and then call AdaptControls; AdaptControls and
    /// the UpdateTexts it calls are the only code that turns the state into control contents.
    /// </summary>
    public class Form1 : Form
    {
        /// <summary>
        /// States that cmdStartUpdate_Click moves through during one click; AdaptControls and
        /// UpdateTexts map each value to what the form shows, and no code compares their numeric
        /// values.
        /// </summary>
        private enum EFormState
        {
            START_UPDATE = 0,
            DEVICE_CONNECTED = 1,
            DEVICE_DETECTED = 2,
            PROGRAMMING = 3,
            UPDATE_SUCCESS = 4,
            UPDATE_FAILED = 5
        }

        /// <summary>
        /// Set to START_UPDATE by the constructor and rewritten only by cmdStartUpdate_Click;
        /// AdaptControls and UpdateTexts read it, so a new value becomes visible only when
        /// AdaptControls runs after the assignment.
        /// </summary>
        private EFormState m_curState;

        /// <summary>
        /// Internal mode has several effects. It forces the update whatever the versions, offers
        /// the device selection dialog and skips the DEV_PHOTOFLEX/DEV_PHOTOFLEX_TURB manufacturer
        /// check. It also keeps the start button enabled after a successful update.
        /// </summary>
        private bool m_bIsIntern;

        /// <summary>
        /// Read from ProgDevice.ini in Form1_Shown; in this form its only effect is which
        /// START_UPDATE note UpdateTexts shows, strNoteStartUSB or strNoteStart.
        /// </summary>
        private bool m_bUseUSB;

        /// <summary>
        /// InitializeComponent never assigns this container, so it stays null and Dispose passes
        /// straight to the base class.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.MenuStrip mstMainMenu;
        private System.Windows.Forms.ToolStripMenuItem mtsMenuLanguage;
        private System.Windows.Forms.ToolStripMenuItem mtsMenuLangEnglish;
        private System.Windows.Forms.ToolStripMenuItem mtsMenuLangGerman;
        private System.Windows.Forms.ToolStripMenuItem mtsMenuFile;
        private System.Windows.Forms.ToolStripMenuItem mtsMenuExit;
        private System.Windows.Forms.ToolStripMenuItem mtsMenuHelp;
        private System.Windows.Forms.ToolStripMenuItem mtsMenuAbout;
        private System.Windows.Forms.ToolStripMenuItem mtsMenuReadMe;
        private System.Windows.Forms.StatusStrip sstStatusBar;
        private System.Windows.Forms.GroupBox grpDevice;
        private System.Windows.Forms.Button cmdStartUpdate;
        private System.Windows.Forms.Label lblDevProgVers;
        private System.Windows.Forms.Label lblDevSoftVers;
        private System.Windows.Forms.Label lblDevPCBNo;
        private System.Windows.Forms.Label lblDevSerNo;
        private System.Windows.Forms.Label lblDevName;
        private System.Windows.Forms.Label lblNote;
        private System.Windows.Forms.ToolStripStatusLabel slbCOMPort;
        private System.Windows.Forms.ToolStripStatusLabel toolStripStatusLabel1;
        private System.Windows.Forms.ToolStripStatusLabel slbProgFile;
        private System.Windows.Forms.Label lblDevProgVersVal;
        private System.Windows.Forms.Label lblDevSerNoVal;
        private System.Windows.Forms.Label lblDevSoftVersVal;
        private System.Windows.Forms.Label lblDevPCBNoVal;
        private System.Windows.Forms.Label lblDevNameVal;

        /// <summary>
        /// InitializeComponent runs first so the menu items and status strip exist before the lines
        /// below touch them; the localized texts are filled later, when Form1_Shown calls
        /// AdaptControls.
        /// </summary>
        public Form1()
        {
            this.InitializeComponent();

            // Language Selection
            if (Settings.Default.uiLangCode == 1031)
            {
                // 1031 is the value the German menu handler stores; any other saved value,
                // including the 1033 written by the English handler, leads to the English branch.
                Thread.CurrentThread.CurrentUICulture = new CultureInfo("de");
            }
            else
            {
                Thread.CurrentThread.CurrentUICulture = new CultureInfo("en");
            }

            // With the maximize box off and a fixed dialog border the user cannot resize the
            // window, so the designer layout stays as drawn.
            MaximizeBox = false;

            FormBorderStyle = FormBorderStyle.FixedDialog;

            // --- get application information ---
            var frmAbout = new FormAbout();

            // --- Set application name ---
            Text = frmAbout.AssemblyProductName;

            // language menu texts
            mtsMenuLangEnglish.Text = "&English";
            // Both language entries get fixed names in their own language here rather than in
            // UpdateTexts, so they read the same whichever UI culture is active.
            mtsMenuLangGerman.Text = "&Deutsch";

            // The grip is hidden because the fixed border makes the window not resizable.
            sstStatusBar.SizingGrip = false;

            // set form ready for program start
            m_curState = EFormState.START_UPDATE;
        }

        /// <summary>
        /// Reads the two mode flags from ProgDevice.ini next to the executable before the first
        /// AdaptControls. Both flags are reset to false first, so a missing file or a value other
        /// than "true" leaves a mode off. Any exception ends the reading and is swallowed: a flag
        /// set before the throw keeps its value, and the remaining one stays false.
        /// </summary>
        private void Form1_Shown(object sender, EventArgs e)
        {
            m_bIsIntern = false;
            m_bUseUSB = false;

            // --- Check ProgDevice.ini ---
            try
            {
                // The path is built from the folder of the running executable, so the ini file
                // must sit beside it whatever the current working directory is.
                var objInifile = new CIni(Path.GetDirectoryName(Application.ExecutablePath) + "\\" + "ProgDevice.ini");

                // --- Check Intern ---
                string strInternMode = objInifile.getValue("Common", "Intern", true);

                // The comparison is ordinal and case-sensitive, so "True" or "1" in the file leave
                // internal mode off.
                if (strInternMode == "true")
                {
                    m_bIsIntern = true;
                }

                // Check if USB is used for firmware updates
                if (objInifile.getValue("Common", "USB", false) == "true")
                {
                    m_bUseUSB = true;
                }
            }
            catch (Exception exc)
            {
                string err = exc.Message;
            }

            // This call comes after the flags are known because UpdateTexts picks the START_UPDATE
            // note from m_bUseUSB and AdaptControls reads m_bIsIntern.
            AdaptControls();
        }

        /// <summary>
        /// Saves the user settings, among them the language code the menu handlers set, so the
        /// constructor can restore it at the next start; a failing save only shows a message box
        /// and the form still closes, as e.Cancel is never set.
        /// </summary>
        private void Form1_FormClosing(object sender, FormClosingEventArgs e)
        {
            // --- Update user settings ---
            try
            {
                // Mono saves a setting that still holds its default as empty, which would leave no
                // last COM port for the next start; assigning it marks it for saving.
                Settings.Default.strLastCOMPort = Settings.Default.strLastCOMPort;
                Settings.Default.Save();
            }
            catch (Exception exc)
            {
                MessageBox.Show(exc.Message, Program.g_resMan.GetString("strMsgBoxError"), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
        }

        /// <summary>
        /// Close raises FormClosing, so leaving through the menu also saves the settings.
        /// </summary>
        private void mtsMenuExit_Click(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Switches the current thread's UI culture and keeps the choice in Settings until
        /// Form1_FormClosing saves it; AdaptControls then moves the check mark and rereads every
        /// localized text through UpdateTexts.
        /// </summary>
        private void mtsMenuLangEnglish_Click(object sender, EventArgs e)
        {
            Thread.CurrentThread.CurrentUICulture = new CultureInfo("en");
            Settings.Default.uiLangCode = 1033;
            AdaptControls();
        }

        /// <summary>
        /// Mirror of the English handler; the stored 1031 is the value the constructor tests for
        /// German.
        /// </summary>
        private void mtsMenuLangGerman_Click(object sender, EventArgs e)
        {
            Thread.CurrentThread.CurrentUICulture = new CultureInfo("de");
            Settings.Default.uiLangCode = 1031;
            AdaptControls();
        }

        /// <summary>
        /// Process.Start with a file path hands the PDF from the readme folder beside the
        /// executable to the shell's default viewer; a missing file or viewer raises an exception
        /// that is caught here, and nothing is shown to the user.
        /// </summary>
        private void mtsMenuReadMe_Click(object sender, EventArgs e)
        {
            // --- Open ReadMe-File ---
            try
            {
                string strRead = Path.GetDirectoryName(Application.ExecutablePath) + "\\" + "readme\\ReadMe.pdf";
                Process.Start(strRead);
            }
            catch (Exception exc)
            {
                string err = exc.Message;
            }
        }

        /// <summary>
        /// The About dialog is modal, so Dispose runs only after the user closes it.
        /// </summary>
        private void mtsMenuAbout_Click(object sender, EventArgs e)
        {
            var frm = new FormAbout();
            frm.ShowDialog();
            frm.Dispose();
        }

        // Start Update Button
        private void cmdStartUpdate_Click(object sender, EventArgs e)
        {
            // Runs the whole update in this click handler, waiting on each call in turn. Order:
            // reset, connect, optional bootloader recovery, identify, optional device selection,
            // manufacturer check, version check, programming. Each failure either returns after
            // its own AdaptControls or shows a message and falls through to the AdaptControls at
            // the end.
            string strFeedBack = "";
            int iFlexVers = 0;
            int iErrCode;
            // Stays MAN_UNKNOWN unless GetManufacturerFromPackage fills it; it is passed to every
            // PerformSoftwareUpdate call.
            EManufacturerType manType = EManufacturerType.MAN_UNKNOWN;

            bool bProgramVersionOk = true;
            bool bBootloaderActive = false;

            DialogResult rstDevSel = DialogResult.None;

            // Reset device
            m_curState = EFormState.START_UPDATE;
            // The device type and bootloader flag are cleared before connecting. The bootloader
            // branch below then depends only on what this click's DEVConnect reports, and a failed
            // connect shows empty device fields.
            Program.g_curDevice.DevType = EDeviceType.DEV_UNKNOWN;
            Program.g_curDevice.Identity.m_bBootloaderActive = false;
            // Runs in START_UPDATE, so the labels are cleared before the connection attempt.
            AdaptControls();

            // On failure strFeedBack is not shown; it is used only in the wrong-device message
            // after DEVIdentify.
            bool bDevConnected = Program.g_com2Dev.DEVConnect(ref strFeedBack);

            if (bDevConnected)
            {
                // DEVICE_CONNECTED disables the start button and shows the port and baud rate from
                // Identity while the device fields stay empty.
                m_curState = EFormState.DEVICE_CONNECTED;
                AdaptControls();

                // --- Check if bootloader is active ---
                bBootloaderActive = false;
                // A device in its bootloader cannot report its type. The type is taken from the
                // package and the device is programmed first, then reconnected. Execution then
                // continues to DEVIdentify below with bBootloaderActive still true.
                if (Program.g_curDevice.Identity.m_bBootloaderActive)
                {
                    bBootloaderActive = true;

                    // get device type from .sdf file
                    EDeviceType tempDevType = EDeviceType.DEV_UNKNOWN;
                    // When no probed type has a file in the package, the update stops with
                    // strErrProgFileVersion and the state returns to START_UPDATE.
                    if (this.GetDevTypeFromFile(ref tempDevType))
                    {
                        Program.g_curDevice.DevType = tempDevType;
                        // If the package names no manufacturer, this recovery programming still
                        // goes ahead with a fixed fallback manufacturer value; only the later
                        // normal path rejects such a package.
                        if (!Program.g_curUpdate.GetManufacturerFromPackage(ref manType))
                        {
                            manType = EManufacturerType.MAN_QUALAREL;
                        }

                        m_curState = EFormState.PROGRAMMING;
                        AdaptControls();

                        // The last argument is false, so this recovery pass never requests an FPGA
                        // update; bBootloaderActive is true here.
                        if (Program.g_curUpdate.PerformSoftwareUpdate(m_bIsIntern, Program.g_curDevice.Identity.m_devType, manType, Program.g_curDevice.Identity.m_bIsM16C65, Program.g_curDevice.Identity.m_bIsReceiverBoardIdxB, bBootloaderActive, false))
                        {
                            // --- connect to device ---
                            if (Program.g_com2Dev.DEVConnect(ref strFeedBack) == false)
                            {
                                // A failed reconnect after programming ends the click as
                                // UPDATE_FAILED with the device fields reset; the return skips the
                                // final AdaptControls, so it is called here.
                                m_curState = EFormState.UPDATE_FAILED;
                                Program.g_curDevice.DevType = EDeviceType.DEV_UNKNOWN;
                                Program.g_curDevice.Identity.m_bBootloaderActive = false;
                                AdaptControls();
                                return;
                            }

                            // Leaving the bootloader branch here, bBootloaderActive stays true. So
                            // if the later package and version checks pass, the version test below
                            // starts a second programming run even when the versions are equal.
                            m_curState = EFormState.DEVICE_CONNECTED;
                            AdaptControls();
                        }
                        else
                        {
                            // Failed recovery programming: the same reset as a failed reconnect,
                            // and the state UPDATE_FAILED enables the start button for a new
                            // attempt.
                            m_curState = EFormState.UPDATE_FAILED;
                            Program.g_curDevice.DevType = EDeviceType.DEV_UNKNOWN;
                            Program.g_curDevice.Identity.m_bBootloaderActive = false;
                            AdaptControls();
                            return;
                        }
                    }
                    else
                    {
                        // The package holds no file for any of the probed types, so the bootloader
                        // device cannot be programmed; the form returns to START_UPDATE.
                        MessageBox.Show(Program.g_resMan.GetString("strErrProgFileVersion"), Program.g_resMan.GetString("strMsgBoxError"), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                        m_curState = EFormState.START_UPDATE;
                        Program.g_curDevice.DevType = EDeviceType.DEV_UNKNOWN;
                        Program.g_curDevice.Identity.m_bBootloaderActive = false;
                        AdaptControls();
                        return;
                    }
                }

                // check device type
                iErrCode = 0;
                // Every later step reads type, version, manufacturer and variant flags from
                // Program.g_curDevice.Identity, so all of them run only when identification
                // succeeds.
                if (Program.g_com2Dev.DEVIdentify(ref iErrCode, ref strFeedBack))
                {
                    rstDevSel = DialogResult.OK;
                    // The selection dialog appears only in internal mode and never for M16C65
                    // devices. Any result other than OK, such as closing the dialog, aborts back
                    // to START_UPDATE.
                    if (m_bIsIntern && !Program.g_curDevice.Identity.m_bIsM16C65)
                    {
                        var frmDevSel = new FormDevSelection(Program.g_curDevice.Identity.m_devType);
                        rstDevSel = frmDevSel.ShowDialog();
                        frmDevSel.Dispose();
                    }

                    if (rstDevSel != DialogResult.OK)
                    {
                        m_curState = EFormState.START_UPDATE;
                        Program.g_curDevice.DevType = EDeviceType.DEV_UNKNOWN;
                        Program.g_curDevice.Identity.m_bBootloaderActive = false;
                        AdaptControls();
                        return;
                    }

                    // DEVICE_DETECTED makes AdaptControls show name, PCB number, software version
                    // and, by type, serial and program version.
                    m_curState = EFormState.DEVICE_DETECTED;
                    AdaptControls();

                    // A false value at the end of these checks leads to the strErrPackageInvalid
                    // message, and no version comparison or programming takes place.
                    bProgramVersionOk = true;
                    if (Program.g_curUpdate.GetManufacturerFromPackage(ref manType))
                    {
                        // The manufacturer must match the package only for DEV_PHOTOFLEX and
                        // DEV_PHOTOFLEX_TURB outside internal mode. Other types only need the package
                        // to name some manufacturer.
                        if ((m_bIsIntern == false) && ((Program.g_curDevice.Identity.m_devType == EDeviceType.DEV_PHOTOFLEX) || (Program.g_curDevice.Identity.m_devType == EDeviceType.DEV_PHOTOFLEX_TURB)))
                        {
                            if (manType != Program.g_curDevice.Identity.m_manType)
                            {
                                // set version read from software to invalid
                                bProgramVersionOk = false;
                            }
                        }
                    }
                    else
                    {
                        // A package without a manufacturer is rejected for every device type and
                        // even in internal mode.
                        bProgramVersionOk = false;
                    }

                    if (bProgramVersionOk)
                    {
                        // Fills iFlexVers with the package's version for this exact variant
                        // (device type, M16C65 and receiver-board flags); false means the package
                        // has no matching file and ends in strErrProgFileVersion.
                        if (Program.g_curUpdate.GetProgFileVersion(ref iFlexVers, Program.g_curDevice.Identity.m_bIsM16C65, Program.g_curDevice.Identity.m_bIsReceiverBoardIdxB, Program.g_curDevice.Identity.m_devType))
                        {
                            // Programs without asking in internal mode, for a bootloader recovery,
                            // or when the device is older than the package. Example: device 105,
                            // package 110 updates at once; 110 and 110 goes to the question below;
                            // 112 and 110 only shows strErrSoftVersionLower.
                            if (m_bIsIntern || (Program.g_curDevice.Identity.SoftVersion < iFlexVers) || (bBootloaderActive))
                            {
                                m_curState = EFormState.PROGRAMMING;
                                AdaptControls();
                                bool bUpdateFPGA = true;
                                // The FPGA is skipped for Turb 750 IR and Turb 750 T, and for
                                // M16C65 Turb 430 devices. The same rule is
                                // repeated for the reinstall path and must be kept in step with
                                // it.
                                if ((Program.g_curDevice.Identity.m_devType == EDeviceType.DEV_TURB_750_IR) || (Program.g_curDevice.Identity.m_devType == EDeviceType.DEV_TURB_750_T))
                                {
                                    bUpdateFPGA = false;
                                }

                                if ((Program.g_curDevice.Identity.m_devType == EDeviceType.DEV_TURB_430_IR) || (Program.g_curDevice.Identity.m_devType == EDeviceType.DEV_TURB_430_T))
                                {
                                    if (Program.g_curDevice.Identity.m_bIsM16C65)
                                    {
                                        bUpdateFPGA = false;
                                    }
                                }
                                // In normal mode UPDATE_SUCCESS leaves the start button disabled;
                                // UPDATE_FAILED enables it for a retry.
                                if (Program.g_curUpdate.PerformSoftwareUpdate(m_bIsIntern, Program.g_curDevice.Identity.m_devType, manType, Program.g_curDevice.Identity.m_bIsM16C65, Program.g_curDevice.Identity.m_bIsReceiverBoardIdxB, bBootloaderActive, bUpdateFPGA))
                                {
                                    m_curState = EFormState.UPDATE_SUCCESS;
                                }
                                else
                                {
                                    m_curState = EFormState.UPDATE_FAILED;
                                }

                                AdaptControls();
                            }
                            else
                            {
                                // Equal versions only offer a reinstall; every other case in this
                                // branch means the device is newer than the package.
                                if (Program.g_curDevice.Identity.SoftVersion == iFlexVers)
                                {
                                    DialogResult rst = DialogResult.None;

                                    // For the Turb 430, Turb 750 and PhotoLab types the question
                                    // uses strErrSoftVersionEqual with No as the default button;
                                    // all other types get strUpdateAskPrograms with Yes as
                                    // default.
                                    if ((Program.g_curDevice.Identity.m_devType == EDeviceType.DEV_TURB_430_IR) || (Program.g_curDevice.Identity.m_devType == EDeviceType.DEV_TURB_430_T) || (Program.g_curDevice.Identity.m_devType == EDeviceType.DEV_TURB_750_IR) || (Program.g_curDevice.Identity.m_devType == EDeviceType.DEV_TURB_750_T) || (Program.g_curDevice.Identity.m_devType == EDeviceType.DEV_PHOTOLAB))
                                        rst = MessageBox.Show(string.Format(Program.g_resMan.GetString("strErrSoftVersionEqual"), Environment.NewLine), Program.g_resMan.GetString("strMsgBoxInfo"), MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2);
                                    else
                                        rst = MessageBox.Show(string.Format(Program.g_resMan.GetString("strUpdateAskPrograms"), Environment.NewLine), Program.g_resMan.GetString("strMsgBoxInfo"), MessageBoxButtons.YesNo, MessageBoxIcon.Question);

                                    // Only Yes programs; on No the state stays DEVICE_DETECTED and
                                    // the final AdaptControls redraws it.
                                    if (rst == DialogResult.Yes)
                                    {
                                        m_curState = EFormState.PROGRAMMING;
                                        AdaptControls();
                                        bool bUpdateFPGA = true;

                                        if ((Program.g_curDevice.Identity.m_devType == EDeviceType.DEV_TURB_750_IR) || (Program.g_curDevice.Identity.m_devType == EDeviceType.DEV_TURB_750_T))
                                        {
                                            bUpdateFPGA = false;
                                        }

                                        if ((Program.g_curDevice.Identity.m_devType == EDeviceType.DEV_TURB_430_IR) || (Program.g_curDevice.Identity.m_devType == EDeviceType.DEV_TURB_430_T))
                                        {
                                            if (Program.g_curDevice.Identity.m_bIsM16C65)
                                            {
                                                bUpdateFPGA = false;
                                            }
                                        }
                                        // The bootloader argument is a literal false, which equals
                                        // bBootloaderActive here, since a true value would have
                                        // taken the first branch of the version test.
                                        if (Program.g_curUpdate.PerformSoftwareUpdate(m_bIsIntern, Program.g_curDevice.Identity.m_devType, manType, Program.g_curDevice.Identity.m_bIsM16C65, Program.g_curDevice.Identity.m_bIsReceiverBoardIdxB, false, bUpdateFPGA))
                                        {
                                            m_curState = EFormState.UPDATE_SUCCESS;
                                        }
                                        else
                                        {
                                            m_curState = EFormState.UPDATE_FAILED;
                                        }

                                        AdaptControls();
                                    }
                                }
                                else
                                {
                                    // A device newer than the package is never downgraded; only
                                    // this notice is shown and the state stays DEVICE_DETECTED.
                                    MessageBox.Show(Program.g_resMan.GetString("strErrSoftVersionLower"), Program.g_resMan.GetString("strMsgBoxInfo"), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                                }
                            }
                        }
                        else
                        {
                            MessageBox.Show(Program.g_resMan.GetString("strErrProgFileVersion"), Program.g_resMan.GetString("strMsgBoxError"), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                        }
                    }
                    else
                    {
                        MessageBox.Show(Program.g_resMan.GetString("strErrPackageInvalid"), Program.g_resMan.GetString("strMsgBoxError"), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    }
                }
                else
                {
                    // The message joins the error code and feedback text that DEVIdentify returned
                    // with notes on using the right device and supply voltage, to help find why
                    // identification failed.
                    MessageBox.Show(Program.g_resMan.GetString("strErrWrongDevice")+Environment.NewLine+"(ErrCode = "+iErrCode.ToString()+")"+Environment.NewLine+"(ErrMsg = "+strFeedBack+")"+ Environment.NewLine + Environment.NewLine + Program.g_resMan.GetString("strNoteAppropriateDevice") + Environment.NewLine + Program.g_resMan.GetString("strNoteAssureVoltage"), Program.g_resMan.GetString("strMsgBoxError"), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                }
            }
            else
            {
                // The resource string receives Environment.NewLine as its {0} placeholder, so its
                // line breaks follow the platform.
                MessageBox.Show(string.Format(Program.g_resMan.GetString("strErrNoDevice"), Environment.NewLine), Program.g_resMan.GetString("strMsgBoxError"), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }

            // Refreshes the form after paths that end with a message box and do not call
            // AdaptControls themselves; the early returns above skip this line.
            AdaptControls();
        }

        /// <summary>
        /// This derives the device type from the package content when the device cannot report it.
        /// It returns false, with devType DEV_UNKNOWN, when none of the three probed types is in
        /// the package.
        /// </summary>
        private bool GetDevTypeFromFile(ref EDeviceType devType)
        {
            string pakFile;
            bool bHasMainInclMM_pHotoFlex = false;
            bool bHasMainInclMM_Turb750 = false;
            bool bGetTypeOk = false;
            // Shared output for all three probes; the version they write is never read, only their
            // return values count.
            int iDummy = 0;

            devType = EDeviceType.DEV_UNKNOWN;
            try
            {
                pakFile = Path.GetDirectoryName(Application.ExecutablePath) + "\\";
            }
            catch (Exception exc)
            {
                string err = exc.Message;
                return false;
            }

            // get device type by checking .sdf file
            bHasMainInclMM_pHotoFlex = Program.g_curUpdate.GetProgFileVersion(ref iDummy, true, false, EDeviceType.DEV_PHOTOFLEX);
            // Each probe asks for the M16C65 variant without receiver board index B, so a package
            // that has files only for other variants is not matched.
            bool bHasMainInclMM_PhotoLab = Program.g_curUpdate.GetProgFileVersion(ref iDummy, true, false, EDeviceType.DEV_PHOTOLAB);
            bHasMainInclMM_Turb750 = Program.g_curUpdate.GetProgFileVersion(ref iDummy, true, false, EDeviceType.DEV_TURB_750_IR);

            // The checks run in a fixed order: PhotoLab, then Turb 750 IR, then pHotoFlex. If
            // the package holds files for several types, the first match in this
            // order wins.
            if (bHasMainInclMM_PhotoLab)
            {
                devType = EDeviceType.DEV_PHOTOLAB;
                bGetTypeOk = true;
            }
            else if (bHasMainInclMM_Turb750)
            {
                // Only DEV_PHOTOLAB, DEV_TURB_750_IR or DEV_PHOTOFLEX can come out; the _T and
                // _TURB variants are never returned by this derivation.
                devType = EDeviceType.DEV_TURB_750_IR;
                bGetTypeOk = true;
            }
            else if (bHasMainInclMM_pHotoFlex)
            {
                devType = EDeviceType.DEV_PHOTOFLEX;
                bGetTypeOk = true;
            }

            return bGetTypeOk;
        }

        /// <summary>
        /// Redraws the whole form from m_curState and Program.g_curDevice.Identity. It sets the
        /// menu check marks, the device fields, the start button and port text, and the package
        /// file name, then calls UpdateTexts. It always returns true, and no shown caller uses the
        /// result; it touches controls, so it must run on the UI thread.
        /// </summary>
        private bool AdaptControls()
        {
            string strFile = "";
            string strFilePhotoLabCommon = "";

            // --- check current user culture ---
            mtsMenuLangEnglish.Checked = false;
            mtsMenuLangGerman.Checked = false;
            // CultureInfo("de").ToString() yields exactly "de"; a region culture such as "de-DE"
            // would fail this test and check English, but the handlers here only set "de" or "en".
            if (Thread.CurrentThread.CurrentUICulture.ToString() == "de")
            {
                mtsMenuLangGerman.Checked = true;
            }
            else
            {
                mtsMenuLangEnglish.Checked = true;
            }

            // --- Adapt based on current state ---
            switch (m_curState)
            {
                // START_UPDATE empties every device field and shows " --- " as the port; the
                // button is enabled so the user can start.
                case EFormState.START_UPDATE:
                    lblDevNameVal.Text = "";
                    lblDevPCBNoVal.Text = "";
                    lblDevSerNo.Visible = false;
                    lblDevSerNoVal.Text = "";
                    lblDevSoftVersVal.Text = "";
                    lblDevProgVersVal.Text = "";
                    lblDevProgVers.Visible = false;
                    lblDevProgVersVal.Visible = false;
                    cmdStartUpdate.Enabled = true;

                    // status bar message
                    slbCOMPort.Text = " --- ";
                    break;
                // The identity is not read yet, so the device fields stay empty, but the port and
                // baud rate from the connection are already shown.
                case EFormState.DEVICE_CONNECTED:
                    lblDevNameVal.Text = "";
                    lblDevPCBNoVal.Text = "";
                    lblDevSerNo.Visible = false;
                    lblDevSerNoVal.Text = "";
                    lblDevSoftVersVal.Text = "";
                    lblDevProgVersVal.Text = "";
                    lblDevProgVers.Visible = false;
                    lblDevProgVersVal.Visible = false;
                    cmdStartUpdate.Enabled = false;

                    // status bar message
                    slbCOMPort.Text = Program.g_curDevice.Identity.m_strConnectedViaPort + " (" + Program.g_curDevice.Identity.m_uiBaudrate_Baud.ToString() + " Baud)";
                    break;
                case EFormState.DEVICE_DETECTED:
                    lblDevNameVal.Text = Program.g_curDevice.Identity.m_strName;
                    lblDevPCBNoVal.Text = Program.g_curDevice.Identity.m_strPCBNumber;
                    lblDevSoftVersVal.Text = Program.g_curDevice.Identity.m_strSoftVersion;
                    // PhotoLab devices show no serial number.
                    if (Program.g_curDevice.Identity.m_devType == EDeviceType.DEV_PHOTOLAB)
                    {
                        // Only the caption is hidden; the value label stays visible with empty
                        // text, and the same pattern repeats in the states below.
                        lblDevSerNo.Visible = false;
                        lblDevSerNoVal.Text = "";
                    }
                    else
                    {
                        lblDevSerNo.Visible = true;
                        lblDevSerNoVal.Text = Program.g_curDevice.Identity.m_strSerNo;
                    }

                    // A program version exists only for DEV_PHOTOFLEX and DEV_PHOTOFLEX_TURB, and only
                    // they show it.
                    if ((Program.g_curDevice.Identity.m_devType == EDeviceType.DEV_PHOTOFLEX) || (Program.g_curDevice.Identity.m_devType == EDeviceType.DEV_PHOTOFLEX_TURB))
                    {
                        lblDevProgVers.Visible = true;
                        lblDevProgVersVal.Visible = true;
                        lblDevProgVersVal.Text = Program.g_curDevice.Identity.m_strProgVersion;
                    }
                    else
                    {
                        lblDevProgVers.Visible = false;
                        lblDevProgVersVal.Visible = false;
                    }

                    // The button stays disabled from detection on, so no second update can start
                    // from these states.
                    cmdStartUpdate.Enabled = false;

                    // status bar message
                    slbCOMPort.Text = Program.g_curDevice.Identity.m_strConnectedViaPort + " (" + Program.g_curDevice.Identity.m_uiBaudrate_Baud.ToString() + " Baud)";
                    break;
                // PROGRAMMING shows the same fields as DEVICE_DETECTED; the displayed software
                // version is the one read before programming.
                case EFormState.PROGRAMMING:
                    lblDevNameVal.Text = Program.g_curDevice.Identity.m_strName;
                    lblDevPCBNoVal.Text = Program.g_curDevice.Identity.m_strPCBNumber;
                    lblDevSoftVersVal.Text = Program.g_curDevice.Identity.m_strSoftVersion;
                    if (Program.g_curDevice.Identity.m_devType == EDeviceType.DEV_PHOTOLAB)
                    {
                        lblDevSerNo.Visible = false;
                        lblDevSerNoVal.Text = "";
                    }
                    else
                    {
                        lblDevSerNo.Visible = true;
                        lblDevSerNoVal.Text = Program.g_curDevice.Identity.m_strSerNo;
                    }

                    if ((Program.g_curDevice.Identity.m_devType == EDeviceType.DEV_PHOTOFLEX) || (Program.g_curDevice.Identity.m_devType == EDeviceType.DEV_PHOTOFLEX_TURB))
                    {
                        lblDevProgVers.Visible = true;
                        lblDevProgVersVal.Visible = true;
                        lblDevProgVersVal.Text = Program.g_curDevice.Identity.m_strProgVersion;
                    }
                    else
                    {
                        lblDevProgVers.Visible = false;
                        lblDevProgVersVal.Visible = false;
                    }

                    cmdStartUpdate.Enabled = false;

                    // status bar message
                    slbCOMPort.Text = Program.g_curDevice.Identity.m_strConnectedViaPort + " (" + Program.g_curDevice.Identity.m_uiBaudrate_Baud.ToString() + " Baud)";
                    break;
                case EFormState.UPDATE_SUCCESS:
                    lblDevNameVal.Text = Program.g_curDevice.Identity.m_strName;
                    lblDevPCBNoVal.Text = Program.g_curDevice.Identity.m_strPCBNumber;
                    lblDevSoftVersVal.Text = Program.g_curDevice.Identity.m_strSoftVersion;
                    if (Program.g_curDevice.Identity.m_devType == EDeviceType.DEV_PHOTOLAB)
                    {
                        lblDevSerNo.Visible = false;
                        lblDevSerNoVal.Text = "";
                    }
                    else
                    {
                        lblDevSerNo.Visible = true;
                        lblDevSerNoVal.Text = Program.g_curDevice.Identity.m_strSerNo;
                    }

                    if ((Program.g_curDevice.Identity.m_devType == EDeviceType.DEV_PHOTOFLEX) || (Program.g_curDevice.Identity.m_devType == EDeviceType.DEV_PHOTOFLEX_TURB))
                    {
                        lblDevProgVers.Visible = true;
                        lblDevProgVersVal.Visible = true;
                        lblDevProgVersVal.Text = Program.g_curDevice.Identity.m_strProgVersion;
                    }
                    else
                    {
                        lblDevProgVers.Visible = false;
                        lblDevProgVersVal.Visible = false;
                    }

                    if (m_bIsIntern)
                    {
                        cmdStartUpdate.Enabled = true;
                    }
                    else
                    {
                        cmdStartUpdate.Enabled = false;
                    }

                    // status bar message
                    slbCOMPort.Text = Program.g_curDevice.Identity.m_strConnectedViaPort + " (" + Program.g_curDevice.Identity.m_uiBaudrate_Baud.ToString() + " Baud)";
                    break;
                // UPDATE_FAILED keeps the device fields from before the attempt and enables the
                // start button in every mode so the user can retry.
                case EFormState.UPDATE_FAILED:
                    lblDevNameVal.Text = Program.g_curDevice.Identity.m_strName;
                    lblDevPCBNoVal.Text = Program.g_curDevice.Identity.m_strPCBNumber;
                    lblDevSoftVersVal.Text = Program.g_curDevice.Identity.m_strSoftVersion;
                    if (Program.g_curDevice.Identity.m_devType == EDeviceType.DEV_PHOTOLAB)
                    {
                        lblDevSerNo.Visible = false;
                        lblDevSerNoVal.Text = "";
                    }
                    else
                    {
                        lblDevSerNo.Visible = true;
                        lblDevSerNoVal.Text = Program.g_curDevice.Identity.m_strSerNo;
                    }

                    if ((Program.g_curDevice.Identity.m_devType == EDeviceType.DEV_PHOTOFLEX) || (Program.g_curDevice.Identity.m_devType == EDeviceType.DEV_PHOTOFLEX_TURB))
                    {
                        lblDevProgVers.Visible = true;
                        lblDevProgVersVal.Visible = true;
                        lblDevProgVersVal.Text = Program.g_curDevice.Identity.m_strProgVersion;
                    }
                    else
                    {
                        lblDevProgVers.Visible = false;
                        lblDevProgVersVal.Visible = false;
                    }

                    cmdStartUpdate.Enabled = true;

                    // status bar message
                    slbCOMPort.Text = Program.g_curDevice.Identity.m_strConnectedViaPort + " (" + Program.g_curDevice.Identity.m_uiBaudrate_Baud.ToString() + " Baud)";
                    break;
                // Every EFormState value has its own case, so this branch runs only for a value
                // outside the enum; it mirrors START_UPDATE.
                default:
                    lblDevNameVal.Text = "";
                    lblDevPCBNoVal.Text = "";
                    lblDevSerNo.Visible = false;
                    lblDevSerNoVal.Text = "";
                    lblDevSoftVersVal.Text = "";
                    lblDevProgVersVal.Text = "";
                    lblDevProgVers.Visible = false;
                    lblDevProgVersVal.Visible = false;
                    cmdStartUpdate.Enabled = true;

                    // status bar message
                    slbCOMPort.Text = " --- ";
                    break;
            }

            // Check package content and adapt button texts and tables texts accordingly
            if (Program.g_curUpdate.GetProgFileVersion(ref strFile, ref strFilePhotoLabCommon, Program.g_curDevice.Identity.m_bIsM16C65, Program.g_curDevice.Identity.m_bIsReceiverBoardIdxB, Program.g_curDevice.Identity.m_devType))
            {
                // This overload returns the package file names instead of a version. Known types
                // show their main file, with the second name only for the two pHotoFlex types. Any
                // other type, such as DEV_UNKNOWN after a reset, ends with an empty label.
                if ((Program.g_curDevice.Identity.m_devType == EDeviceType.DEV_PHOTOFLEX) || (Program.g_curDevice.Identity.m_devType == EDeviceType.DEV_PHOTOFLEX_TURB))
                {
                    // pHotoFlex and pHotoFlex Turb use two files, shown as "main / common".
                    slbProgFile.Text = strFile + " / " + strFilePhotoLabCommon;
                }
                else if ((Program.g_curDevice.Identity.m_devType == EDeviceType.DEV_TURB_430_IR) || (Program.g_curDevice.Identity.m_devType == EDeviceType.DEV_TURB_430_T))
                {
                    slbProgFile.Text = strFile;
                }
                else if ((Program.g_curDevice.Identity.m_devType == EDeviceType.DEV_TURB_750_IR) || (Program.g_curDevice.Identity.m_devType == EDeviceType.DEV_TURB_750_T))
                {
                    slbProgFile.Text = strFile;
                }
                else if (Program.g_curDevice.Identity.m_devType == EDeviceType.DEV_PHOTOLAB)
                {
                    slbProgFile.Text = strFile;
                }
                else
                {
                    slbProgFile.Text = "";
                }
            }
            else
            {
                slbProgFile.Text = "";
            }

            // Update texts (depends on device type found and update status)
            this.UpdateTexts();
            return true;
        }

        /// <summary>
        /// Rereads every localized text from Program.g_resMan on each call and picks the note from
        /// m_curState and the device type; the language handlers reach it through AdaptControls, so
        /// a culture switch takes effect at once. It always returns true.
        /// </summary>
        private bool UpdateTexts()
        {
            // Menu Labels
            mtsMenuFile.Text = Program.g_resMan.GetString("strMenuFile");
            mtsMenuExit.Text = Program.g_resMan.GetString("strMenuExit");
            mtsMenuLanguage.Text = Program.g_resMan.GetString("strMenuLanguage");
            mtsMenuHelp.Text = Program.g_resMan.GetString("strMenuHelp");
            mtsMenuReadMe.Text = Program.g_resMan.GetString("strMenuReadMe");
            mtsMenuAbout.Text = Program.g_resMan.GetString("strMenuAbout");

            // Device Group
            grpDevice.Text = Program.g_resMan.GetString("strDevice");
            // The start button has the same strCommonOK caption in every state; only its Enabled
            // flag changes.
            cmdStartUpdate.Text = Program.g_resMan.GetString("strCommonOK");

            // Other Lables
            lblDevName.Text = Program.g_resMan.GetString("strDevName") + ":";
            lblDevSerNo.Text = Program.g_resMan.GetString("strDevSerNo") + ":";
            lblDevPCBNo.Text = Program.g_resMan.GetString("strDevPCBNo") + ":";
            lblDevSoftVers.Text = Program.g_resMan.GetString("strDevSoftVers") + ":";
            lblDevProgVers.Text = Program.g_resMan.GetString("strDevProgVers") + ":";

            // Notes
            switch (m_curState)
            {
                case EFormState.START_UPDATE:
                    if (m_bUseUSB)
                    {
                        // Each note joins a formatted start text, whose {0} becomes a line break,
                        // with a blank line and strUpdateDuration.
                        lblNote.Text = string.Format(Program.g_resMan.GetString("strNoteStartUSB"), Environment.NewLine) + Environment.NewLine + Environment.NewLine + Program.g_resMan.GetString("strUpdateDuration");
                    }
                    else
                    {
                        lblNote.Text = string.Format(Program.g_resMan.GetString("strNoteStart"), Environment.NewLine) + Environment.NewLine + Environment.NewLine + Program.g_resMan.GetString("strUpdateDuration");
                    }

                    break;
                case EFormState.UPDATE_SUCCESS:
                    // Every type other than DEV_PHOTOFLEX and DEV_PHOTOFLEX_TURB gets the turbidity
                    // success note.
                    if ((Program.g_curDevice.Identity.m_devType == EDeviceType.DEV_PHOTOFLEX) || (Program.g_curDevice.Identity.m_devType == EDeviceType.DEV_PHOTOFLEX_TURB))
                    {
                        lblNote.Text = string.Format(Program.g_resMan.GetString("strUpdateSuccess"), Environment.NewLine) + Environment.NewLine + Environment.NewLine + string.Format(Program.g_resMan.GetString("strUpdateSuccessNotePHotoFlex"), Environment.NewLine);
                    }
                    else
                    {
                        lblNote.Text = string.Format(Program.g_resMan.GetString("strUpdateSuccess"), Environment.NewLine) + Environment.NewLine + Environment.NewLine + string.Format(Program.g_resMan.GetString("strUpdateSuccessNoteTurb"), Environment.NewLine);
                    }

                    break;
                case EFormState.UPDATE_FAILED:
                    // Types outside this list, DEV_PHOTOLAB among them, get strErrUpdatePhotoLab.
                    if ((Program.g_curDevice.Identity.m_devType == EDeviceType.DEV_PHOTOFLEX) || (Program.g_curDevice.Identity.m_devType == EDeviceType.DEV_PHOTOFLEX_TURB) || (Program.g_curDevice.Identity.m_devType == EDeviceType.DEV_TURB_430_IR) || (Program.g_curDevice.Identity.m_devType == EDeviceType.DEV_TURB_430_T)
                        ||(Program.g_curDevice.Identity.m_devType == EDeviceType.DEV_TURB_750_IR) || (Program.g_curDevice.Identity.m_devType == EDeviceType.DEV_TURB_750_T))

                    {
                        lblNote.Text = string.Format(Program.g_resMan.GetString("strErrUpdate"), Environment.NewLine);
                    }
                    else
                    {
                        lblNote.Text = string.Format(Program.g_resMan.GetString("strErrUpdatePhotoLab"), Environment.NewLine);
                    }

                    break;

                // DEVICE_CONNECTED, DEVICE_DETECTED and PROGRAMMING land here, so the note is
                // empty while a device is being read or programmed.
                default:
                    lblNote.Text = "";
                    break;
            }

            return true;
        }

        /// <summary>
        /// Standard form disposal: with disposing true the component container would be released,
        /// and base.Dispose then disposes the form and its child controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the menus, status strip, device group, labels, start button and note label with
        /// fixed positions and sizes, and wires the Click, Shown and FormClosing handlers. The Text
        /// values set here are overwritten at runtime by the constructor, AdaptControls and
        /// UpdateTexts, except the "|" separator in the status strip.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Form1));
            this.mstMainMenu = new System.Windows.Forms.MenuStrip();
            this.mtsMenuFile = new System.Windows.Forms.ToolStripMenuItem();
            this.mtsMenuExit = new System.Windows.Forms.ToolStripMenuItem();
            this.mtsMenuLanguage = new System.Windows.Forms.ToolStripMenuItem();
            this.mtsMenuLangEnglish = new System.Windows.Forms.ToolStripMenuItem();
            this.mtsMenuLangGerman = new System.Windows.Forms.ToolStripMenuItem();
            this.mtsMenuHelp = new System.Windows.Forms.ToolStripMenuItem();
            this.mtsMenuReadMe = new System.Windows.Forms.ToolStripMenuItem();
            this.mtsMenuAbout = new System.Windows.Forms.ToolStripMenuItem();
            this.sstStatusBar = new System.Windows.Forms.StatusStrip();
            this.slbCOMPort = new System.Windows.Forms.ToolStripStatusLabel();
            this.toolStripStatusLabel1 = new System.Windows.Forms.ToolStripStatusLabel();
            this.slbProgFile = new System.Windows.Forms.ToolStripStatusLabel();
            this.grpDevice = new System.Windows.Forms.GroupBox();
            this.lblDevProgVersVal = new System.Windows.Forms.Label();
            this.lblDevSerNoVal = new System.Windows.Forms.Label();
            this.lblDevSoftVersVal = new System.Windows.Forms.Label();
            this.lblDevPCBNoVal = new System.Windows.Forms.Label();
            this.lblDevNameVal = new System.Windows.Forms.Label();
            this.lblDevProgVers = new System.Windows.Forms.Label();
            this.lblDevSoftVers = new System.Windows.Forms.Label();
            this.lblDevPCBNo = new System.Windows.Forms.Label();
            this.lblDevSerNo = new System.Windows.Forms.Label();
            this.lblDevName = new System.Windows.Forms.Label();
            this.cmdStartUpdate = new System.Windows.Forms.Button();
            this.lblNote = new System.Windows.Forms.Label();
            this.mstMainMenu.SuspendLayout();
            this.sstStatusBar.SuspendLayout();
            this.grpDevice.SuspendLayout();
            this.SuspendLayout();
            //
            // mstMainMenu
            //
            this.mstMainMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
                this.mtsMenuFile,
                this.mtsMenuLanguage,
                this.mtsMenuHelp});
            this.mstMainMenu.Location = new System.Drawing.Point(0, 0);
            this.mstMainMenu.Name = "mstMainMenu";
            this.mstMainMenu.Size = new System.Drawing.Size(440, 24);
            this.mstMainMenu.TabIndex = 0;
            this.mstMainMenu.Text = "menuStrip1";
            //
            // mtsMenuFile
            //
            this.mtsMenuFile.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
                this.mtsMenuExit});
            this.mtsMenuFile.Name = "mtsMenuFile";
            this.mtsMenuFile.Size = new System.Drawing.Size(78, 20);
            this.mtsMenuFile.Text = "mtsMenuFile";
            //
            // mtsMenuExit
            //
            this.mtsMenuExit.Name = "mtsMenuExit";
            this.mtsMenuExit.Size = new System.Drawing.Size(146, 22);
            this.mtsMenuExit.Text = "mtsMenuExit";
            this.mtsMenuExit.Click += new System.EventHandler(this.mtsMenuExit_Click);
            //
            // mtsMenuLanguage
            //
            this.mtsMenuLanguage.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
                this.mtsMenuLangEnglish,
                this.mtsMenuLangGerman});
            this.mtsMenuLanguage.Name = "mtsMenuLanguage";
            this.mtsMenuLanguage.Size = new System.Drawing.Size(109, 20);
            this.mtsMenuLanguage.Text = "mtsMenuLanguage";
            //
            // mtsMenuLangEnglish
            //
            this.mtsMenuLangEnglish.Name = "mtsMenuLangEnglish";
            this.mtsMenuLangEnglish.Size = new System.Drawing.Size(188, 22);
            this.mtsMenuLangEnglish.Text = "mtsMenuLangEnglish";
            this.mtsMenuLangEnglish.Click += new System.EventHandler(this.mtsMenuLangEnglish_Click);
            //
            // mtsMenuLangGerman
            //
            this.mtsMenuLangGerman.Name = "mtsMenuLangGerman";
            this.mtsMenuLangGerman.Size = new System.Drawing.Size(188, 22);
            this.mtsMenuLangGerman.Text = "mtsMenuLangGerman";
            this.mtsMenuLangGerman.Click += new System.EventHandler(this.mtsMenuLangGerman_Click);
            //
            // mtsMenuHelp
            //
            this.mtsMenuHelp.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
                this.mtsMenuReadMe,
                this.mtsMenuAbout});
            this.mtsMenuHelp.Name = "mtsMenuHelp";
            this.mtsMenuHelp.Size = new System.Drawing.Size(83, 20);
            this.mtsMenuHelp.Text = "mtsMenuHelp";
            //
            // mtsMenuReadMe
            //
            this.mtsMenuReadMe.Name = "mtsMenuReadMe";
            this.mtsMenuReadMe.Size = new System.Drawing.Size(167, 22);
            this.mtsMenuReadMe.Text = "mtsMenuReadMe";
            this.mtsMenuReadMe.Click += new System.EventHandler(this.mtsMenuReadMe_Click);
            //
            // mtsMenuAbout
            //
            this.mtsMenuAbout.Name = "mtsMenuAbout";
            this.mtsMenuAbout.Size = new System.Drawing.Size(167, 22);
            this.mtsMenuAbout.Text = "mtsMenuAbout";
            this.mtsMenuAbout.Click += new System.EventHandler(this.mtsMenuAbout_Click);
            //
            // sstStatusBar
            //
            this.sstStatusBar.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
                this.slbCOMPort,
                this.toolStripStatusLabel1,
                this.slbProgFile});
            this.sstStatusBar.Location = new System.Drawing.Point(0, 420);
            this.sstStatusBar.Name = "sstStatusBar";
            this.sstStatusBar.Size = new System.Drawing.Size(440, 22);
            this.sstStatusBar.TabIndex = 1;
            this.sstStatusBar.Text = "statusStrip1";
            //
            // slbCOMPort
            //
            this.slbCOMPort.Name = "slbCOMPort";
            this.slbCOMPort.Size = new System.Drawing.Size(63, 17);
            this.slbCOMPort.Text = "slbCOMPort";
            //
            // toolStripStatusLabel1
            //
            this.toolStripStatusLabel1.Name = "toolStripStatusLabel1";
            this.toolStripStatusLabel1.Size = new System.Drawing.Size(11, 17);
            this.toolStripStatusLabel1.Text = "|";
            //
            // slbProgFile
            //
            this.slbProgFile.Name = "slbProgFile";
            this.slbProgFile.Size = new System.Drawing.Size(58, 17);
            this.slbProgFile.Text = "slbProgFile";
            //
            // grpDevice
            //
            this.grpDevice.Controls.Add(this.lblDevProgVersVal);
            this.grpDevice.Controls.Add(this.lblDevSerNoVal);
            this.grpDevice.Controls.Add(this.lblDevSoftVersVal);
            this.grpDevice.Controls.Add(this.lblDevPCBNoVal);
            this.grpDevice.Controls.Add(this.lblDevNameVal);
            this.grpDevice.Controls.Add(this.lblDevProgVers);
            this.grpDevice.Controls.Add(this.lblDevSoftVers);
            this.grpDevice.Controls.Add(this.lblDevPCBNo);
            this.grpDevice.Controls.Add(this.lblDevSerNo);
            this.grpDevice.Controls.Add(this.lblDevName);
            this.grpDevice.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.grpDevice.Location = new System.Drawing.Point(12, 38);
            this.grpDevice.Name = "grpDevice";
            this.grpDevice.Size = new System.Drawing.Size(416, 109);
            this.grpDevice.TabIndex = 2;
            this.grpDevice.TabStop = false;
            this.grpDevice.Text = "grpDevice";
            //
            // lblDevProgVersVal
            //
            this.lblDevProgVersVal.AutoSize = true;
            this.lblDevProgVersVal.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblDevProgVersVal.Location = new System.Drawing.Point(315, 81);
            this.lblDevProgVersVal.Name = "lblDevProgVersVal";
            this.lblDevProgVersVal.Size = new System.Drawing.Size(95, 13);
            this.lblDevProgVersVal.TabIndex = 9;
            this.lblDevProgVersVal.Text = "lblDevProgVersVal";
            //
            // lblDevSerNoVal
            //
            this.lblDevSerNoVal.AutoSize = true;
            this.lblDevSerNoVal.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblDevSerNoVal.Location = new System.Drawing.Point(315, 25);
            this.lblDevSerNoVal.Name = "lblDevSerNoVal";
            this.lblDevSerNoVal.Size = new System.Drawing.Size(82, 13);
            this.lblDevSerNoVal.TabIndex = 8;
            this.lblDevSerNoVal.Text = "lblDevSerNoVal";
            //
            // lblDevSoftVersVal
            //
            this.lblDevSoftVersVal.AutoSize = true;
            this.lblDevSoftVersVal.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblDevSoftVersVal.Location = new System.Drawing.Point(107, 81);
            this.lblDevSoftVersVal.Name = "lblDevSoftVersVal";
            this.lblDevSoftVersVal.Size = new System.Drawing.Size(92, 13);
            this.lblDevSoftVersVal.TabIndex = 7;
            this.lblDevSoftVersVal.Text = "lblDevSoftVersVal";
            //
            // lblDevPCBNoVal
            //
            this.lblDevPCBNoVal.AutoSize = true;
            this.lblDevPCBNoVal.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblDevPCBNoVal.Location = new System.Drawing.Point(107, 53);
            this.lblDevPCBNoVal.Name = "lblDevPCBNoVal";
            this.lblDevPCBNoVal.Size = new System.Drawing.Size(87, 13);
            this.lblDevPCBNoVal.TabIndex = 6;
            this.lblDevPCBNoVal.Text = "lblDevPCBNoVal";
            //
            // lblDevNameVal
            //
            this.lblDevNameVal.AutoSize = true;
            this.lblDevNameVal.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblDevNameVal.Location = new System.Drawing.Point(107, 25);
            this.lblDevNameVal.Name = "lblDevNameVal";
            this.lblDevNameVal.Size = new System.Drawing.Size(80, 13);
            this.lblDevNameVal.TabIndex = 5;
            this.lblDevNameVal.Text = "lblDevNameVal";
            //
            // lblDevProgVers
            //
            this.lblDevProgVers.AutoSize = true;
            this.lblDevProgVers.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblDevProgVers.Location = new System.Drawing.Point(221, 81);
            this.lblDevProgVers.Name = "lblDevProgVers";
            this.lblDevProgVers.Size = new System.Drawing.Size(80, 13);
            this.lblDevProgVers.TabIndex = 4;
            this.lblDevProgVers.Text = "lblDevProgVers";
            //
            // lblDevSoftVers
            //
            this.lblDevSoftVers.AutoSize = true;
            this.lblDevSoftVers.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblDevSoftVers.Location = new System.Drawing.Point(11, 81);
            this.lblDevSoftVers.Name = "lblDevSoftVers";
            this.lblDevSoftVers.Size = new System.Drawing.Size(77, 13);
            this.lblDevSoftVers.TabIndex = 3;
            this.lblDevSoftVers.Text = "lblDevSoftVers";
            //
            // lblDevPCBNo
            //
            this.lblDevPCBNo.AutoSize = true;
            this.lblDevPCBNo.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblDevPCBNo.Location = new System.Drawing.Point(11, 53);
            this.lblDevPCBNo.Name = "lblDevPCBNo";
            this.lblDevPCBNo.Size = new System.Drawing.Size(72, 13);
            this.lblDevPCBNo.TabIndex = 2;
            this.lblDevPCBNo.Text = "lblDevPCBNo";
            //
            // lblDevSerNo
            //
            this.lblDevSerNo.AutoSize = true;
            this.lblDevSerNo.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblDevSerNo.Location = new System.Drawing.Point(221, 25);
            this.lblDevSerNo.Name = "lblDevSerNo";
            this.lblDevSerNo.Size = new System.Drawing.Size(67, 13);
            this.lblDevSerNo.TabIndex = 1;
            this.lblDevSerNo.Text = "lblDevSerNo";
            //
            // lblDevName
            //
            this.lblDevName.AutoSize = true;
            this.lblDevName.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblDevName.Location = new System.Drawing.Point(11, 25);
            this.lblDevName.Name = "lblDevName";
            this.lblDevName.Size = new System.Drawing.Size(65, 13);
            this.lblDevName.TabIndex = 0;
            this.lblDevName.Text = "lblDevName";
            //
            // cmdStartUpdate
            //
            this.cmdStartUpdate.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cmdStartUpdate.Location = new System.Drawing.Point(108, 360);
            this.cmdStartUpdate.Name = "cmdStartUpdate";
            this.cmdStartUpdate.Size = new System.Drawing.Size(224, 37);
            this.cmdStartUpdate.TabIndex = 3;
            this.cmdStartUpdate.Text = "cmdStartUpdate";
            this.cmdStartUpdate.UseVisualStyleBackColor = true;
            this.cmdStartUpdate.Click += new System.EventHandler(this.cmdStartUpdate_Click);
            //
            // lblNote
            //
            this.lblNote.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblNote.Location = new System.Drawing.Point(12, 177);
            this.lblNote.Name = "lblNote";
            this.lblNote.Size = new System.Drawing.Size(416, 162);
            this.lblNote.TabIndex = 4;
            this.lblNote.Text = "lblNote";
            //
            // Form1
            //
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(440, 442);
            this.Controls.Add(this.lblNote);
            this.Controls.Add(this.cmdStartUpdate);
            this.Controls.Add(this.grpDevice);
            this.Controls.Add(this.sstStatusBar);
            this.Controls.Add(this.mstMainMenu);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MainMenuStrip = this.mstMainMenu;
            this.Name = "Form1";
            this.Text = "Form1";
            this.Shown += new System.EventHandler(this.Form1_Shown);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.Form1_FormClosing);
            this.mstMainMenu.ResumeLayout(false);
            this.mstMainMenu.PerformLayout();
            this.sstStatusBar.ResumeLayout(false);
            this.sstStatusBar.PerformLayout();
            this.grpDevice.ResumeLayout(false);
            this.grpDevice.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
