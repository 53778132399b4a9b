/*
 * Runs each device operation behind a modal progress dialog. Every method builds a FormCom2Device,
 * sets its Doing text from a resource string, starts the matching asynchronous operation on the
 * form, then shows the form as a dialog and treats DialogResult.OK as success. If the asynchronous
 * start reports false, the method returns false without showing the dialog. Any exception is
 * swallowed and becomes a false result, so callers see only success or failure. Identify also
 * returns an error code and message, and connect returns an error message.
 */
using System;
using System.Text;

using ValvaNia;

namespace Update_II
{
    /// <summary>
    /// Holds no state; each call uses its own form instance, so calls share no progress or result
    /// data.
    /// </summary>
    class CCom2Device
    {
        //=======================================================================
        public bool DEVConnect(        ref string strErrMsg)
        //=======================================================================
        {
            try
            {
                FormCom2Device formCom2Device = new FormCom2Device();
                formCom2Device.Doing          = Program.g_resMan.GetString("strLoginSearchDevice") + "...";

                // When the asynchronous start fails, strErrMsg keeps whatever value the caller
                // passed in, because it is only read from the form after the dialog closes.
                if (!formCom2Device.AsyncDEVConnect())
                    return false;

                System.Windows.Forms.DialogResult resultDevConnect = formCom2Device.ShowDialog();
                // DataStr is copied whether or not the dialog ended with OK, so the caller
                // receives the form's text on success and on failure alike.
                strErrMsg = formCom2Device.DataStr;
                formCom2Device.Dispose();
                
                if (resultDevConnect != System.Windows.Forms.DialogResult.OK)
                    return false;
            }
            catch (System.Exception) { return false; }

            return true;
        }

        //=======================================================================
        public bool DEVIdentify(   ref int nErrCode, ref string strErrMsg)
        //=======================================================================
        {
            // Both outputs are reset first, so a true result always leaves nErrCode 0 and
            // strErrMsg empty.
            nErrCode  = 0;
            strErrMsg = "";

            try
            {
                FormCom2Device formCom2Device = new FormCom2Device();
                formCom2Device.Doing          = Program.g_resMan.GetString("strDeviceGetIdentity") + "...";

                if (!formCom2Device.AsyncDEVIdentify())
                {
                    // -1 means the asynchronous identify could not be started and -3 below means
                    // an exception; any other code comes from the form's ErrCode after a dialog
                    // that did not end with OK.
                    nErrCode = -1;
                    return false;
                }

                using (formCom2Device)
                {
                    if (formCom2Device.ShowDialog() != System.Windows.Forms.DialogResult.OK)
                    {
                        nErrCode  = formCom2Device.ErrCode;
                        strErrMsg = formCom2Device.DataStr;
                        return false;
                    }
                }
            }
            catch (System.Exception) { nErrCode = -3; return false; }

            return true;
        }

        //=======================================================================
        public bool DEVProgram(string strProgDirPath, string strProgFileName, bool bDelay)
        //=======================================================================
        {
            try
            {
                FormCom2Device   formCom2Device = new FormCom2Device();
                // The file name is shown on a second line of the progress text.
                formCom2Device.Doing            = Program.g_resMan.GetString("strUpdateProgramming") + "..." + Environment.NewLine + "(" + strProgFileName + ")";

                // Directory and file name are joined by plain concatenation, so strProgDirPath
                // must already end with a path separator; CUpdate passes the executable directory
                // with a trailing backslash.
                if (!formCom2Device.AsyncDEVProgram(strProgDirPath + strProgFileName, bDelay))
                    return false;

                using (formCom2Device)
                {
                    if (formCom2Device.ShowDialog() != System.Windows.Forms.DialogResult.OK)
                        return false;
                }
            }
            catch (System.Exception) { return false; }

            return true;
        }

        //=======================================================================
        public bool DEVStartEEPWriter()
        //=======================================================================
        {
            try
            {
                FormCom2Device   formCom2Device = new FormCom2Device();
                formCom2Device.Doing            = Program.g_resMan.GetString("strUpdateWriting2EEPROM") + "...";

                if (!formCom2Device.AsyncDEVStartEEPWriter())
                    return false;

                using (formCom2Device)
                {
                    if (formCom2Device.ShowDialog() != System.Windows.Forms.DialogResult.OK)
                        return false;
                }
            }
            catch (System.Exception) { return false; }

            return true;
        }

        //=======================================================================
        public bool DEVSetDateTime(System.DateTime setDateTime)
        //=======================================================================
        {
            try
            {
                FormCom2Device   formCom2Device = new FormCom2Device();
                formCom2Device.Doing            = Program.g_resMan.GetString("strUpdateDateTime") + "...";

                // setDateTime is passed on unchanged; CUpdate passes the local time from
                // DateTime.Now.
                if (!formCom2Device.AsyncDEVSetDateTime(setDateTime))
                    return false;

                using (formCom2Device)
                {
                    if (formCom2Device.ShowDialog() != System.Windows.Forms.DialogResult.OK)
                        return false;
                }
            }
            catch (System.Exception) { return false; }

            return true;
        }

        //=======================================================================
        public bool DEVSetManufacturer(EManufacturerType manType)
        //=======================================================================
        {
            try
            {
                FormCom2Device formCom2Device = new FormCom2Device();
                formCom2Device.Doing          = Program.g_resMan.GetString("strUpdateManufacturer") + "...";

                if (!formCom2Device.AsyncDEVSetManufacturer(manType))
                    return false;

                using (formCom2Device)
                {
                    if (formCom2Device.ShowDialog() != System.Windows.Forms.DialogResult.OK)
                        return false;
                }
            }
            catch (System.Exception) { return false; }

            return true;
        }
    }
}
