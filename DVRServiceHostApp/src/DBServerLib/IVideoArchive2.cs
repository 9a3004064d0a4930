/*
 * Extends the video archive cursor with a read-write GopCount and a switch for I-frame-only
 * retrieval.
 */
namespace DBServerLib
{
    [global::System.Runtime.InteropServices.TypeIdentifierAttribute()]
    [global::System.Runtime.InteropServices.GuidAttribute("C6104591-8FCA-4D93-BC35-793BF27AEEC7")]
    [global::System.Runtime.InteropServices.ComImportAttribute()]
    public interface IVideoArchive2 : DBServerLib.IVideoArchive, DBServerLib.IArchiveBase
    {
        
        /// <summary>
        /// GopCount uses dispatch ID 14 for both get and set. IAudioArchive and IDataArchive use
        /// the same ID for ItemCount.
        /// </summary>
        int GopCount {
            [global::System.Runtime.InteropServices.DispIdAttribute(14)]
            get;
            [global::System.Runtime.InteropServices.DispIdAttribute(14)]
            [param: global::System.Runtime.InteropServices.InAttribute()]
            set;
        }
        
        [global::System.Runtime.InteropServices.DispIdAttribute(15)]
        void SetIFrameOnly([global::System.Runtime.InteropServices.InAttribute()] bool bIFrameOnly);
    }
}
