using System;
using System.Configuration;

namespace Ixdalin.DVR
{
    /// <summary>
    /// Looks a ProgId or a "{CLSID}" up in the running program's appSettings first; the value is
    /// the assembly-qualified name of the class to create. Without an entry it asks COM as before.
    /// </summary>
    internal static class ComActivation
    {
        public static Type GetTypeFromProgID(string progId, string server)
        {
            string typeName = ConfigurationManager.AppSettings[progId];
            return typeName != null ? Type.GetType(typeName, true) : Type.GetTypeFromProgID(progId, server);
        }

        public static Type GetTypeFromCLSID(Guid clsid)
        {
            string typeName = ConfigurationManager.AppSettings[clsid.ToString("B").ToUpperInvariant()];
            return typeName != null ? Type.GetType(typeName, true) : Type.GetTypeFromCLSID(clsid);
        }
    }
}
