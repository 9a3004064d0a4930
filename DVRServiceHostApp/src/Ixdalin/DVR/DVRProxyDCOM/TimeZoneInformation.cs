/*
 * Sequential struct holding the same seven values, in the same order, that
 * ISystemInfo.GetWin32TimeZoneInformation returns through its out parameters.
 */
namespace Ixdalin.DVR.DVRProxyDCOM
{
    using System.Runtime.InteropServices;

    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
    public struct TimeZoneInformation
    {
        public int bias;

        /// <summary>
        /// ByValTStr with SizeConst 32 stores the name inline in 32 Unicode characters, so a longer
        /// name is truncated to leave room for a terminating null.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
        public string standardName;

        public Interop.DVRProxyInterfaces._SYSTEMTIME standardDate;

        public int standardBias;

        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
        public string daylightName;

        public Interop.DVRProxyInterfaces._SYSTEMTIME daylightDate;

        public int daylightBias;
    }
}
