using System;

namespace Ixdalin.DVR.DVRProxyDCOM
{
    /// <summary>
    /// Reference versions for comparing against ConnectionMgr.Version; BVMS_1_0 sorts just above
    /// PelvaBex_8_0 only by its revision.
    /// </summary>
    internal static class DVRVersion
    {
        internal    static  Version PelvaBex_7_5   = new Version(7, 5, 0, 0);
        internal    static  Version PelvaBex_8_0   = new Version(8, 0, 0, 0);
        internal    static  Version BVMS_1_0    = new Version(8, 0, 0, 50);
        internal    static  Version PelvaBex_8_2   = new Version(8, 2, 0, 0);
        
    }
}
