// Stand-in for the maker's date library QUALARELLibDateTime, which can't be had here.
using System;

namespace QUALARELLibDateTime
{
    public class CLibDateTime
    {
        /// <summary>
        /// second | minute&lt;&lt;6 | hour&lt;&lt;12 | day&lt;&lt;17 | month&lt;&lt;22 | (year-2000)&lt;&lt;26
        /// </summary>
        public UInt64 CompressDateTime(DateTime dtValue)
        {
            return (UInt64)dtValue.Second | ((UInt64)dtValue.Minute << 6) | ((UInt64)dtValue.Hour << 12)
                | ((UInt64)dtValue.Day << 17) | ((UInt64)dtValue.Month << 22) | ((UInt64)(dtValue.Year - 2000) << 26);
        }
    }
}
