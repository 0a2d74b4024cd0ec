using System;
using System.Linq;

namespace Renvadex.CaptureLib
{
    public static class UtilityClass
    {
        /// <summary>
        /// Function for returning a Random Filename based on date and time
        /// </summary>
        public static String GetRandomFilename
        {
            get
            {
                DateTime filenameStamp = DateTime.Now;
                // Fields are not zero-padded, so day 5, month 3, hour 9 give "5_3_..._9_...";
                // calls within the same second return the same name.
                return String.Concat(filenameStamp.Day, "_", 
                    filenameStamp.Month, "_", 
                    filenameStamp.Year, "_",
                    filenameStamp.Hour, "_",
                    filenameStamp.Minute, "_",
                    filenameStamp.Second);
            }
        }
    }
}
