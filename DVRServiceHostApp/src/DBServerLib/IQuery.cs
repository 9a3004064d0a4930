/*
 * Archive search. GetFields lists the available fields. Execute starts a query of a given
 * enumQueryType over a range from From to To, with an extra VARIANT parameter. GetStatus reports
 * the item count and progress, Cancel stops the query, and GetHits returns the results as a
 * VARIANT.
 */
namespace DBServerLib
{
    [global::System.Runtime.InteropServices.TypeIdentifierAttribute()]
    [global::System.Runtime.InteropServices.GuidAttribute("1D9174A9-67E3-4868-9CFB-0D1D7D7F8965")]
    [global::System.Runtime.InteropServices.ComImportAttribute()]
    public interface IQuery
    {
        [global::System.Runtime.InteropServices.DispIdAttribute(1)]
        void GetFields([global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.Struct)] out object vFields);
        
        /// <summary>
        /// vParam is passed in as a VARIANT next to the query type and the two range bounds.
        /// </summary>
        [global::System.Runtime.InteropServices.DispIdAttribute(2)]
        void Execute(
                    [global::System.Runtime.InteropServices.InAttribute()] DBServerLib.enumQueryType Type, 
                    [global::System.Runtime.InteropServices.InAttribute()] ulong From, 
                    [global::System.Runtime.InteropServices.InAttribute()] ulong To, 
                    [global::System.Runtime.InteropServices.InAttribute()] [global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.Struct)] object vParam);
        
        /// <summary>
        /// Returns an enumQueryStatus and fills two uint out values, so one poll gives both the
        /// item count so far and the progress.
        /// </summary>
        [global::System.Runtime.InteropServices.DispIdAttribute(3)]
        DBServerLib.enumQueryStatus GetStatus(out uint ItemCount, out uint Progress);
        
        [global::System.Runtime.InteropServices.DispIdAttribute(4)]
        void Cancel();
        
        [global::System.Runtime.InteropServices.DispIdAttribute(6)]
        void GetHits([global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.Struct)] out object vHits);
    }
}
