/*
 * Top-level viewer interface. GetArchives returns the available archives as a VARIANT, and
 * CheckConnection is a call with no arguments and no result.
 */
namespace DBServerLib
{
    [global::System.Runtime.InteropServices.TypeIdentifierAttribute()]
    [global::System.Runtime.InteropServices.GuidAttribute("F5823380-C920-4737-8A48-88352258DB43")]
    [global::System.Runtime.InteropServices.ComImportAttribute()]
    public interface IArchiveViewer2
    {
        [global::System.Runtime.InteropServices.DispIdAttribute(1)]
        void GetArchives([global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.Struct)] out object vArchives);
        
        [global::System.Runtime.InteropServices.DispIdAttribute(5)]
        void CheckConnection();
    }
}
