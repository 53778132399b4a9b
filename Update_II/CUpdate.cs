/*
 * Works out which firmware image files beside the executable belong to a device, reads the version
 * text embedded in them, reads the manufacturer setting from ProgDevice.ini and runs the update
 * sequence through Program.g_com2Dev. File choice depends on device type, on whether the CPU is
 * M16C65 and on the receiver board flag. GetProgFileVersion and PerformSoftwareUpdate repeat
 * similar choice rules, so a change to one usually needs checking in the other. Versions are found
 * by searching a file's text for a marker, cutting out hex digits after it and turning pairs of
 * digits into characters.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;

using ValvaNia;

namespace Update_II
{
    class CUpdate
    {
        /// <summary>
        /// Markers searched for by GetFileVersion. The first is tried first and selects the
        /// fixed-length layout; the second selects the layout whose length depends on the digit
        /// after it. Their lengths, 10 and 9, feed the offset arithmetic there.
        /// </summary>
        private const string m_strVersionIdentifier1    = "S2140C0000";
        private const string m_strVersionIdentifier2    = "S2140BFFF";
        /// <summary>
        /// Image file names, resolved against the executable's directory.
        /// </summary>
        private const string m_strProgFileNamePhotoLab        = "Photo_S6_S12.mot";
        private const string m_strProgFileNamepHotoFlex        = "pHotoFlex.mot";
        private const string m_strProgFileNameTurb750        = "Turb750.mot";
        private const string m_strProgFileNamepHotoFlexP    = "pHotoFlex_P.mot";
        private const string m_strProgFileNamepHotoFlexT    = "pHotoFlex_T.mot";
        private const string m_strProgFileNamepHotoFlexEEP    = "pHotoFlexEEP.mot";
        private const string m_strProgFileNameTurb750EEP    = "Turb750EEP.mot";
        private const string m_strProgFileNamepHotoFlexEEPPT= "pHotoFlexEEP_PT.mot";
        private const string m_strProgFileNamepHotoFlexEEPv01    = "pHotoFlexEEP_v01.mot";

        //=======================================================================
        public bool GetProgFileVersion(ref string strVersionSoftware, ref string strVersionPrograms,
                                       bool bIsM16C65, bool bIsReceiverBoardIdxB, EDeviceType devType)
        //=======================================================================
        {
            string strPath      = "";
            string strFilePath  = "";

            // Both outputs are cleared first, so a failure while reading the programs image still
            // leaves the software version already read.
            strVersionSoftware = "";
            strVersionPrograms = "";

            // The trailing backslash is needed because the file names are appended by plain
            // concatenation.
            try { strPath = Path.GetDirectoryName(Application.ExecutablePath) + @"\"; }
            catch (System.Exception) { return false; }

            // Within each branch the later assignment wins, so a non-M16C65 CPU overrides the
            // receiver-board choice. For example, an M16C65 device with board index B reads
            // pHotoFlexEEP_v01.mot, while a non-M16C65 device always reads pHotoFlexEEP_PT.mot.
            // DEV_PHOTOFLEX devices use the _P software image where the others use _T. Unknown
            // device types return false.
            if (devType == EDeviceType.DEV_PHOTOFLEX)
            {
                strFilePath = strPath + m_strProgFileNamepHotoFlex;
                if (bIsM16C65 == false)
                    strFilePath = strPath + m_strProgFileNamepHotoFlexP;
                // The software image is read first; if that fails, strVersionPrograms stays empty.
                if (GetFileVersion(ref strVersionSoftware, strFilePath) == false)
                    return false;

                strFilePath = strPath + m_strProgFileNamepHotoFlexEEP;
                if (bIsReceiverBoardIdxB == true)
                    strFilePath = strPath + m_strProgFileNamepHotoFlexEEPv01;
                if (bIsM16C65 == false)
                    strFilePath = strPath + m_strProgFileNamepHotoFlexEEPPT;
                if (GetFileVersion(ref strVersionPrograms, strFilePath) == false)
                    return false;
            }
            else if (devType == EDeviceType.DEV_PHOTOFLEX_TURB)
            {
                strFilePath = strPath + m_strProgFileNamepHotoFlex;
                if (bIsM16C65 == false)
                    strFilePath = strPath + m_strProgFileNamepHotoFlexT;
                if (GetFileVersion(ref strVersionSoftware, strFilePath) == false)
                    return false;

                strFilePath = strPath + m_strProgFileNamepHotoFlexEEP;
                if (bIsReceiverBoardIdxB == true)
                    strFilePath = strPath + m_strProgFileNamepHotoFlexEEPv01;
                if (bIsM16C65 == false)
                    strFilePath = strPath + m_strProgFileNamepHotoFlexEEPPT;
                if (GetFileVersion(ref strVersionPrograms, strFilePath) == false)
                    return false;
            }
            else if (devType == EDeviceType.DEV_TURB_430_IR)
            {
                // Turb 430 IR, Turb 430 T, Turb 750 and PhotoLab read only a software version;
                // strVersionPrograms stays empty.
                strFilePath = strPath + m_strProgFileNamepHotoFlex;
                if (bIsM16C65 == false)
                    strFilePath = strPath + m_strProgFileNamepHotoFlexT;
                if (GetFileVersion(ref strVersionSoftware, strFilePath) == false)
                    return false;
            }
            else if (devType == EDeviceType.DEV_TURB_430_T)
            {
                strFilePath = strPath + m_strProgFileNamepHotoFlex;
                if (bIsM16C65 == false)
                    strFilePath = strPath + m_strProgFileNamepHotoFlexT;
                if (GetFileVersion(ref strVersionSoftware, strFilePath) == false)
                    return false;
            }
            else if ((devType == EDeviceType.DEV_TURB_750_IR) ||
                     (devType == EDeviceType.DEV_TURB_750_T))
            {
                strFilePath = strPath + m_strProgFileNameTurb750;
                if (GetFileVersion(ref strVersionSoftware, strFilePath) == false)
                    return false;
            }
            else if (devType == EDeviceType.DEV_PHOTOLAB)
            {
                strFilePath = strPath + m_strProgFileNamePhotoLab;
                if (GetFileVersion(ref strVersionSoftware, strFilePath) == false)
                    return false;
            }
            else
                return false;

            return true;
        }

        //=======================================================================
        public bool GetProgFileVersion(ref int nVersionSoftware,
                                       bool bIsM16C65, bool bIsReceiverBoardIdxB, EDeviceType devType)
        //=======================================================================
        {
            string        strVersionSoftware      = "";
            string        strVersionPrograms      = "";
            string[]        strVersionParts;

            // Zero is also the value left on any failure.
            nVersionSoftware = 0;

            // The programs version is not used.
            if (GetProgFileVersion(ref strVersionSoftware, ref strVersionPrograms, bIsM16C65, bIsReceiverBoardIdxB, devType) == false)
                return false;

            // Major and minor are combined as major*100+minor, so "1.23" gives 123 and "1.5" gives
            // 105. Text that does not split into exactly two numbers leaves 0 and still returns
            // true.
            strVersionParts = strVersionSoftware.Split('.');
            // GetLength(0) is the part count; for example "1.2.3" has three parts and leaves 0. If
            // the major part parses but the minor does not, as in "1.x", the partial value 100 is
            // reset to 0 by the catch.
            if (strVersionParts.GetLength(0) == 2)
            {
                try
                {
                    nVersionSoftware =  int.Parse(strVersionParts[0]);
                    nVersionSoftware = (nVersionSoftware * 100);
                    nVersionSoftware = nVersionSoftware + int.Parse(strVersionParts[1]);
                }
                catch (System.Exception) { nVersionSoftware = 0; }
            }

            // True only means the file version was read; a result of 0 with true means its text
            // did not parse.
            return true;
        }

        //=======================================================================
        public bool GetManufacturerFromPackage(ref  EManufacturerType manType)
        //=======================================================================
        {
            string  strPath        = "";
            string  strFilePath    = "";
            string  strParameter    = "";

            manType = EManufacturerType.MAN_UNKNOWN;

            try
            {
                // ProgDevice.ini is looked up beside the executable, like the image files.
                strPath        = Path.GetDirectoryName(Application.ExecutablePath) + @"\";
                strFilePath    = strPath + @"ProgDevice.ini";
                CIni    ini        = new CIni(strFilePath);

                // A missing or unknown value leaves MAN_UNKNOWN and still returns true. False is
                // returned only when an exception is thrown.
                strParameter = ini.getValue("Common", "Manufacturer", true);
                // The mapping is by exact string match on "0", "1" or "2"; any other text,
                // including one with surrounding spaces, does not match.
                if (strParameter == "0")
                    manType = EManufacturerType.MAN_QUALAREL;
                else if (strParameter == "1")
                    manType = EManufacturerType.MAN_CHEMETRICS;
                else if (strParameter == "2")
                    manType = EManufacturerType.MAN_YSI;
            }
            catch (System.Exception) { return false; }

            return true;
        }

        //=======================================================================
        public bool PerformSoftwareUpdate(bool bIntern, EDeviceType devType, EManufacturerType manType,
                                          bool bIsM16C65, bool bIsReceiverBoardIdxB, 
                                          bool bBootloader, bool bComplete)
        //=======================================================================
        {
            string        strPath                 = "";
            string        strFilePathEEP       = "";
            string      strFilePathPrograms = "";

            try { strPath = Path.GetDirectoryName(Application.ExecutablePath) + @"\"; }
            catch (System.Exception) { return false; }

            // PhotoLab has a single image and no EEP steps. With the bootloader flag set,
            // bComplete false only programs the image and bComplete true only sets the clock;
            // without the flag, both happen in one call.
            if (devType == EDeviceType.DEV_PHOTOLAB)
            {
                if (bBootloader == true)
                {
                    if (bComplete == false)
                    {
                        strFilePathPrograms = m_strProgFileNamePhotoLab;
                        // bDelay is true only for PhotoLab images; every other DEVProgram call
                        // here passes false.
                        if (Program.g_com2Dev.DEVProgram(strPath, strFilePathPrograms, true) == false)
                            return false;

                        // PhotoLab needs more time to restart after update
                        System.Threading.Thread.Sleep(12500);
                    }
                    else
                    {
                        if (Program.g_com2Dev.DEVSetDateTime(System.DateTime.Now) == false)
                            return false;
                    }
                }
                else
                {
                    strFilePathPrograms = m_strProgFileNamePhotoLab;
                    if (Program.g_com2Dev.DEVProgram(strPath, strFilePathPrograms, true) == false)
                        return false;
    
                    // PhotoLab needs more time to restart after update
                    System.Threading.Thread.Sleep(12500);

                    if (Program.g_com2Dev.DEVSetDateTime(System.DateTime.Now) == false)
                        return false;
                }
            }
            else
            {
                // For the other devices in bootloader mode the work is split over two calls.
                // bComplete false programs only the EEP image. bComplete true writes the board-B
                // EEP image when needed, starts the EEP writer, programs the software image, then
                // sets manufacturer and clock.
                if (bBootloader == true)
                {
                    if (bComplete == false)
                    {
                        if (devType == EDeviceType.DEV_TURB_750_IR || devType == EDeviceType.DEV_TURB_750_T)
                            strFilePathEEP = m_strProgFileNameTurb750EEP;
                        else
                        {
                            // Unlike the non-bootloader path below, the board index is not
                            // consulted here; board B gets its v01 image in the bComplete true
                            // step instead.
                            strFilePathEEP = m_strProgFileNamepHotoFlexEEP;
                            if (bIsM16C65 == false)
                                strFilePathEEP = m_strProgFileNamepHotoFlexEEPPT;
                        }

                        if (Program.g_com2Dev.DEVProgram(strPath, strFilePathEEP, false) == false)
                            return false;
                        // Each Sleep blocks the calling thread for the given milliseconds before
                        // the next device command: 5000 here, 12500 after PhotoLab programming.
                        System.Threading.Thread.Sleep(5000);
                    }
                    else
                    {
                        // Turb 750 devices never receive the v01 EEP image, regardless of
                        // bIsReceiverBoardIdxB.
                        if ((devType != EDeviceType.DEV_TURB_750_IR && devType != EDeviceType.DEV_TURB_750_T))
                        {
                            if (bIsReceiverBoardIdxB == true)
                            {
                                strFilePathEEP = m_strProgFileNamepHotoFlexEEPv01;
                                if (Program.g_com2Dev.DEVProgram(strPath, strFilePathEEP, false) == false)
                                    return false;
                                System.Threading.Thread.Sleep(5000);
                            }
                        }

                        // Reached for every device type in this step; a failure here skips
                        // software programming, manufacturer and clock.
                        if (Program.g_com2Dev.DEVStartEEPWriter() == false)
                            return false;

                        if (devType == EDeviceType.DEV_TURB_750_IR || devType == EDeviceType.DEV_TURB_750_T)
                            strFilePathPrograms = m_strProgFileNameTurb750;
                        else
                        {
                            // Same choice as GetProgFileVersion: a non-M16C65 CPU takes _T, or _P
                            // for DEV_PHOTOFLEX. DEV_TURB_750_T shares the DEV_TURB_750_IR files.
                            strFilePathPrograms = m_strProgFileNamepHotoFlex;
                            if (bIsM16C65 == false)
                            {
                                strFilePathPrograms = m_strProgFileNamepHotoFlexT;
                                if (devType == EDeviceType.DEV_PHOTOFLEX)
                                    strFilePathPrograms = m_strProgFileNamepHotoFlexP;
                            }
                        }
                        if (Program.g_com2Dev.DEVProgram(strPath, strFilePathPrograms, false) == false)
                            return false;

                        System.Threading.Thread.Sleep(5000);
                        // The manufacturer is written only when bIntern is true; otherwise no
                        // manufacturer command is sent and only the clock is set.
                        if (bIntern == true)
                        {
                            if (Program.g_com2Dev.DEVSetManufacturer(manType) == false)
                                return false;
                        }
                        if (Program.g_com2Dev.DEVSetDateTime(System.DateTime.Now) == false)
                            return false;
                    }
                }
                else
                {
                    // Without the bootloader everything runs in one call; bComplete only decides
                    // whether the EEP image is programmed and the EEP writer started before the
                    // software image.
                    if (bComplete == true)
                    {
                        if (devType == EDeviceType.DEV_TURB_750_IR || devType == EDeviceType.DEV_TURB_750_T)
                            strFilePathEEP = m_strProgFileNameTurb750EEP;
                        else
                        {
                            // Later assignments win, as in GetProgFileVersion: a non-M16C65 CPU
                            // takes the _PT image even on board B.
                            strFilePathEEP = m_strProgFileNamepHotoFlexEEP;
                            if (bIsReceiverBoardIdxB == true)
                                strFilePathEEP = m_strProgFileNamepHotoFlexEEPv01;
                            if (bIsM16C65 == false)
                                strFilePathEEP = m_strProgFileNamepHotoFlexEEPPT;
                        }

                        if (Program.g_com2Dev.DEVProgram(strPath, strFilePathEEP, false) == false)
                            return false;
                        System.Threading.Thread.Sleep(5000);

                        if (Program.g_com2Dev.DEVStartEEPWriter() == false)
                            return false;
                    }

                    if (devType == EDeviceType.DEV_TURB_750_IR || devType == EDeviceType.DEV_TURB_750_T)
                        strFilePathPrograms = m_strProgFileNameTurb750;
                    else
                    {
                        strFilePathPrograms = m_strProgFileNamepHotoFlex;
                        if (bIsM16C65 == false)
                        {
                            strFilePathPrograms = m_strProgFileNamepHotoFlexT;
                            if (devType == EDeviceType.DEV_PHOTOFLEX)
                                strFilePathPrograms = m_strProgFileNamepHotoFlexP;
                        }
                    }

                    if (Program.g_com2Dev.DEVProgram(strPath, strFilePathPrograms, false) == false)
                        return false;
                    System.Threading.Thread.Sleep(5000);

                    if (bIntern == true)
                    {
                        if (Program.g_com2Dev.DEVSetManufacturer(manType) == false)
                            return false;
                    }

                    if (Program.g_com2Dev.DEVSetDateTime(System.DateTime.Now) == false)
                        return false;
                }
            }

            // Steps stop at the first false, so a failure leaves later steps such as the clock
            // update undone; true means every step of the chosen branch reported OK.
            return true;
        }

        //=======================================================================
        private bool GetFileVersion(ref string   strFileVersion, string strFilePath)
        //=======================================================================
        {
            string    strFileContent    = "";
            string    strNum            = "";
            string    strPushbackNum    = "";
            int        nStart            = 0;
            int        nEchoCount        = 0;
            int        nStartOffset    = 0;

            try
            {
                // The whole image is read as text; a missing or unreadable file throws and the
                // catch returns false.
                strFileContent = System.IO.File.ReadAllText(strFilePath);

                // Any Substring below that runs past the end of the text throws, which the catch
                // turns into false.
                nStart    = strFileContent.IndexOf(m_strVersionIdentifier1);
                if (nStart >= 0)
                {        // m16c65 compilate
                    // Fixed layout: 44 characters from the marker start, minus the 10-character
                    // marker, leave 34 hex digits to scan.
                    strNum = strFileContent.Substring(nStart, 44);
                    strNum = strNum.Substring(m_strVersionIdentifier1.Length);
                }
                else
                {
                    nStart        = strFileContent.IndexOf(m_strVersionIdentifier2);
                    if (nStart < 0)
                        return false;
                    // The single hex digit right after the 9-character marker gives nEchoCount, 0
                    // to 15; a non-hex character throws and returns false.
                    nEchoCount    = Convert.ToInt32(strFileContent.Substring(nStart + m_strVersionIdentifier2.Length, 1), 16);
                    nStartOffset= 16 - nEchoCount;
                    // The start offset is 10 + 2*(16 - nEchoCount) from the marker start; for
                    // example nEchoCount 8 gives 10 + 16 = 26, and 12 characters are taken from
                    // there.
                    nStartOffset= 10 + (2*nStartOffset);
                    strNum = strFileContent.Substring(nStart + nStartOffset, 12);
                    // Below 6, the 12 digits are cut to their first 8 and joined with a second
                    // block of 44 characters from marker start + 46, minus its first 10, giving 8
                    // + 34 = 42 digits. For example nEchoCount 3 starts the first block at offset
                    // 36.
                    if (nEchoCount < 6)
                    {
                        strPushbackNum  = strFileContent.Substring(nStart + 46, 44);
                        strNum          = strNum.Substring(0, strNum.Length - 4);
                        strNum          = strNum + strPushbackNum.Substring(10);
                    }
                }

                // The text is cut before the last "00" found; with none, LastIndexOf gives -1,
                // Substring throws and false is returned. The search runs over characters, so a
                // match may begin at an odd position.
                nStart    = strNum.LastIndexOf("00");
                strNum    = strNum.Substring(0, nStart);

                if (HexString2Ascii(ref strFileVersion, strNum) == false)
                    return false;
            }
            catch (System.Exception) { return false; }

            return true;
        }
        
        //=======================================================================
        private bool HexString2Ascii(ref string strAscii, string strHex)
        //=======================================================================
        {
            System.Text.StringBuilder strBuilder = new System.Text.StringBuilder();
            strAscii = "";

            try
            {
                // Each pair of hex digits becomes one character, so "4142" gives "AB". A lone last
                // digit of odd-length input is skipped, and empty input gives an empty string with
                // true.
                for (int i = 0; i <= strHex.Length - 2; i += 2)
                {
                    strBuilder.Append(Convert.ToChar(int.Parse(strHex.Substring(i, 2),
                                      System.Globalization.NumberStyles.HexNumber)));
                }

                // Assigned only after the whole loop, so a pair that is not hex makes int.Parse
                // throw and leaves strAscii empty.
                strAscii = strBuilder.ToString();
            }
            catch (System.Exception) { return false; }

            return true;
        }
    }
}
