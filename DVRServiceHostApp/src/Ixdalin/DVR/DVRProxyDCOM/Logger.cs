/*
 * Exposes one static log4net logger, named after the Logger type, shared by every caller such as
 * Archive.
 */
using System.Runtime.InteropServices;

namespace Ixdalin.DVR.DVRProxyDCOM
{
    [ComVisible(false)]
    public static class Logger
    {
        private static readonly log4net.ILog logger = log4net.LogManager.GetLogger(typeof(Logger));

        public static log4net.ILog Instance
        {
            get
            {
                return logger;
            }
        }
    }
}
