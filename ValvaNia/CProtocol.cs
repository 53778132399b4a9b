/*
 * Classifies raw answer text by substring markers: '!' means OK, '>' means prompt, and '!', '?' or
 * INVALID means readable.
 */
using System;

namespace ValvaNia
{
    public class CProtocol
    {
        private const string m_MarkerOK = "!";
        private const string m_MarkerErr = "?";
        private const string m_MarkerInvalid = "INVALID";
        private const string m_Prompt = ">";

        public bool IsAnswerOK( string strAnswerStream)
        {
            if( strAnswerStream.Contains(m_MarkerOK) )
                return true;

            return false;
        }

        /// <summary>
        /// The double negation reduces to containing '!', '?' or INVALID, so a bare '&gt;' returns
        /// false.
        /// </summary>
        public bool IsAnswerReadable(string strAnswerStream)
        {
            if (!((!strAnswerStream.Contains(m_MarkerOK)) && (!strAnswerStream.Contains(m_MarkerErr)))
                || (strAnswerStream.Contains(m_MarkerInvalid)))
                return true;

            return false;
        }
        public bool IsAnswerPrompt(string strAnswerStream)
        {
            if (strAnswerStream.Contains(m_Prompt))
                return true;

            return false;
        }

    }
}
