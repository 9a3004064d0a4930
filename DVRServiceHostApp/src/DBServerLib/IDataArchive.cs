/*
 * Data archive cursor. It inherits IArchiveBase, adds a read-write ItemCount, and redeclares
 * GetTimeStamp.
 */
namespace DBServerLib
{
    [global::System.Runtime.InteropServices.TypeIdentifierAttribute()]
    [global::System.Runtime.InteropServices.GuidAttribute("6439A439-9170-4169-A811-0EBACE7A8239")]
    [global::System.Runtime.InteropServices.ComImportAttribute()]
    public interface IDataArchive : DBServerLib.IArchiveBase
    {
        
        /// <summary>
        /// Redeclares GetTimeStamp with the same dispatch ID 9 as the base. A call made through an
        /// IDataArchive reference binds to this declaration and hides the inherited one.
        /// </summary>
        [global::System.Runtime.InteropServices.DispIdAttribute(9)]
        ulong GetTimeStamp([global::System.Runtime.InteropServices.InAttribute()] ulong TimeCounter);
        
        int ItemCount {
            [global::System.Runtime.InteropServices.DispIdAttribute(14)]
            get;
            [global::System.Runtime.InteropServices.DispIdAttribute(14)]
            [param: global::System.Runtime.InteropServices.InAttribute()]
            set;
        }
    }
}
