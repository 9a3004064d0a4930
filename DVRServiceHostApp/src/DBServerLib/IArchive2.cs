/*
 * Extends IArchive with one call that reports the archive's last valid time zone settings together
 * with its archive type.
 */
namespace DBServerLib
{
    [global::System.Runtime.InteropServices.TypeIdentifierAttribute()]
    [global::System.Runtime.InteropServices.GuidAttribute("0365B88A-00ED-4AB3-90E1-DD533DB53A85")]
    [global::System.Runtime.InteropServices.ComImportAttribute()]
    public interface IArchive2 : DBServerLib.IArchive
    {
        /// <summary>
        /// The return value is a uint status. The out parameters mirror the fields of a Win32
        /// TIME_ZONE_INFORMATION: a bias, then a name, date and bias for standard time and again
        /// for daylight time. The names arrive as BSTRs marshalled to string.
        /// </summary>
        [global::System.Runtime.InteropServices.DispIdAttribute(15)]
        uint GetLastValidTimeZoneInformation(
                    out int pBias, 
                    [global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.BStr)] out string pStandardName, 
                    out DBServerLib._SYSTEMTIME pStandardDate, 
                    out int pStandardBias, 
                    [global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.BStr)] out string pDaylightName, 
                    out DBServerLib._SYSTEMTIME pDaylightDate, 
                    out int pDaylightBias, 
                    out DBServerLib.enumArchiveType pArchiveType);
    }
}
