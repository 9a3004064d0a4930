/*
 * A second struct with the SYSTEMTIME shape. Its type identifier uses another scope than
 * DBServerLib._SYSTEMTIME, so the two are not type-equivalent, and values must be copied field by
 * field between them.
 */
namespace Interop.DVRProxyInterfaces
{
    [global::System.Runtime.InteropServices.TypeIdentifierAttribute("980c5e70-ff7b-4f0b-a22f-4349c87fbe7d", "Interop.DVRProxyInterfaces._SYSTEMTIME")]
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
