using System;
using NLog;

namespace Renvadex.CaptureLib
{
    /// <summary>
    /// The library's single NLog logger; its output follows the program's NLog configuration.
    /// </summary>
    public static class LoggerClass
    {
        private static readonly Logger _instance = LogManager.GetLogger("Renvadex.CaptureLib");

        public static Logger Instance
        {
            get { return _instance; }
        }
    }
}
