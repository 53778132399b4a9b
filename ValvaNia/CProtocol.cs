using System;

namespace ValvaNia
{
    /// <summary>
    /// Checks answers by substring only, so a marker anywhere in the stream counts.
    /// </summary>
    public class CProtocol
    {
        private const string m_MarkerOK = "!";
        private const string m_MarkerErr = "?";
        private const string m_MarkerInvalid = "INVALID";
        private const string m_Prompt = ">";

        public bool IsAnswerOK( string strAnswerStream)
        {
            bool err = false;

            if( strAnswerStream.Contains(m_MarkerOK) )
                return err = true;

            return err;
        }

        public bool IsAnswerReadable(string strAnswerStream)
        {
            bool err = false;

            // True when the answer contains "!", "?" or "INVALID", which means a well-formed
            // answer of either kind arrived.
            if (!((!strAnswerStream.Contains(m_MarkerOK)) && (!strAnswerStream.Contains(m_MarkerErr)))
                || (strAnswerStream.Contains(m_MarkerInvalid)))
                return err = true;

            return err;
        }
        public bool IsAnswerPrompt(string strAnswerStream)
        {
            bool err = false;

            if (strAnswerStream.Contains(m_Prompt))
                return err = true;

            return err;
        }

    }
}
