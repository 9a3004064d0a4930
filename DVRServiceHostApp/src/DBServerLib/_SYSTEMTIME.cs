/*
 * Date and time value that IArchive2.GetLastValidTimeZoneInformation fills for the standard and
 * daylight dates.
 */
namespace DBServerLib
{
    [global::System.Runtime.InteropServices.TypeIdentifierAttribute("a88240d8-fcdd-4859-af92-f4af3a85f311", "DBServerLib._SYSTEMTIME")]
    [global::System.Runtime.InteropServices.StructLayoutAttribute(global::System.Runtime.InteropServices.LayoutKind.Sequential, Pack=2)]
    public struct _SYSTEMTIME
    {
        public ushort wYear;
        
        public ushort wMonth;
        
        public ushort wDayOfWeek;
        
        public ushort wDay;
        
        public ushort wHour;
        
        public ushort wMinute;
        
        public ushort wSecond;
        
        public ushort wMilliseconds;
    }
}
