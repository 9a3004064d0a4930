/*
 * Writes token lists to a log4net logger at debug level, framed by marker lines. Init loads the
 * logging settings from ParamLogConfig.xml once, guarded by a static flag, and watches that file
 * for changes. Each new tracer also sets TokenProvider.host to the machine's host name followed by
 * an apostrophe.
 */
namespace Ixdalin.PelvaBex.Server
{
    using log4net;
    using System.Collections;
    using System.IO;
    using System.Net;
    using System.Reflection;

    internal sealed class TokenTracer
    {
        private static bool bInit = false;
        private static readonly ILog logger = LogManager.GetLogger(MethodInfo.GetCurrentMethod().DeclaringType);

        public static void Init()
        {
            if (!bInit)
            {
                // The relative file name is resolved against the process's current directory.
                log4net.Config.XmlConfigurator.ConfigureAndWatch(new FileInfo("ParamLogConfig.xml"));
                bInit = true;
            }
        }

        internal void DumpTokenList(uint token_ver, ArrayList tokens)
        {
            logger.Debug("####### Tokens (" + token_ver + "): ######");
            foreach (string str in tokens)
            {
                logger.Debug(str);
            }
            logger.Debug("######################");
        }

        internal TokenTracer()
        {
            TokenProvider.host = Dns.GetHostName() + "'";
        }
    }
}
