/*
 * Reports the server's archives and its drives. Each comes back as a VARIANT marshalled to object,
 * which the caller must unpack.
 */
namespace DBServerLib
{
    [global::System.Runtime.InteropServices.TypeIdentifierAttribute()]
    [global::System.Runtime.InteropServices.GuidAttribute("DEBD1BC9-599A-443A-86B3-4E790D74E121")]
    [global::System.Runtime.InteropServices.ComImportAttribute()]
    public interface IDatabaseInfo
    {
        /// <summary>
        /// The declaration fixes only object as the return type, so the element layout of the
        /// result is not visible here.
        /// </summary>
        [global::System.Runtime.InteropServices.DispIdAttribute(1)]
        [return: global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.Struct)]
        object GetArchives();
        
        [global::System.Runtime.InteropServices.DispIdAttribute(2)]
        [return: global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.Struct)]
        object GetDrives();
    }
}
