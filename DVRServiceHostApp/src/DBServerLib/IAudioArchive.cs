/*
 * Audio archive cursor. It inherits all navigation from IArchiveBase and adds a read-write
 * ItemCount.
 */
namespace DBServerLib
{
    [global::System.Runtime.InteropServices.TypeIdentifierAttribute()]
    [global::System.Runtime.InteropServices.GuidAttribute("F6C40880-1EFE-42C8-B3D7-6C0B8925F26D")]
    [global::System.Runtime.InteropServices.ComImportAttribute()]
    public interface IAudioArchive : DBServerLib.IArchiveBase
    {
        /// <summary>
        /// The getter and setter share dispatch ID 14, as the get and put halves of a COM property
        /// do.
        /// </summary>
        int ItemCount {
            [global::System.Runtime.InteropServices.DispIdAttribute(14)]
            get;
            [global::System.Runtime.InteropServices.DispIdAttribute(14)]
            [param: global::System.Runtime.InteropServices.InAttribute()]
            set;
        }
    }
}
