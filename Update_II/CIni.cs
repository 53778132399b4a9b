using System;
using System.Collections.Generic;
using System.IO;

namespace Update_II
{
    /// <summary>
    /// Reads a Windows-style ini file once. Section and key names are matched without regard to
    /// case, and values are trimmed.
    /// </summary>
    class CIni
    {
        private Dictionary<string, string> m_dicValues = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

        //=======================================================================
        public CIni(string strFilePath)
        //=======================================================================
        {
            string strSection = "";

            // Throws when the file can't be read; the callers catch that.
            foreach (string strRawLine in File.ReadAllLines(strFilePath))
            {
                string strLine = strRawLine.Trim();
                int nEqual = strLine.IndexOf('=');

                if (strLine.StartsWith("[") && strLine.EndsWith("]"))
                    strSection = strLine.Substring(1, strLine.Length - 2).Trim();
                else if (nEqual > 0)
                    m_dicValues[strSection + "]" + strLine.Substring(0, nEqual).Trim()] = strLine.Substring(nEqual + 1).Trim();
            }
        }

        //=======================================================================
        public string getValue(string strSection, string strKey, bool bEmptyIfMissing)
        //=======================================================================
        {
            string strValue = "";

            // A missing key gives "" when bEmptyIfMissing is set and throws otherwise.
            if (m_dicValues.TryGetValue(strSection + "]" + strKey, out strValue))
                return strValue;
            if (bEmptyIfMissing)
                return "";
            throw new KeyNotFoundException("[" + strSection + "] " + strKey);
        }
    }
}
