namespace Ixdalin.PelvaBex.Server
{
    using System;
    using System.Configuration;

    /// <summary>
    /// Creates a COM server by CLSID. The caller's configuration may name a class for the CLSID
    /// first (appSettings key "{CLSID}", value an assembly-qualified type name), for runtimes
    /// without COM activation such as Mono; only when the key is absent is the COM class created.
    /// </summary>
    internal static class ComClassFactory
    {
        internal static object CreateInstance(Guid clsid)
        {
            string typeName = ConfigurationManager.AppSettings[clsid.ToString("B").ToUpperInvariant()];
            return Activator.CreateInstance(typeName != null ? Type.GetType(typeName, true) : Type.GetTypeFromCLSID(clsid));
        }
    }
}
