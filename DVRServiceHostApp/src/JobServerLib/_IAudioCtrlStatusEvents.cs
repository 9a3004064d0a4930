/*
 * Status sink registered with IAudioCtrl. OnStatus receives a VARIANT marshalled to object, which
 * the implementer must unpack.
 */
namespace JobServerLib
{
    [global::System.Runtime.InteropServices.TypeIdentifierAttribute()]
    [global::System.Runtime.InteropServices.GuidAttribute("D51CA1E3-42D1-4D59-815B-1EDA6AF51CF0")]
    [global::System.Runtime.InteropServices.ComImportAttribute()]
    public interface _IAudioCtrlStatusEvents
    {
        [global::System.Runtime.InteropServices.DispIdAttribute(1)]
        void OnStatus([global::System.Runtime.InteropServices.InAttribute()] [global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.Struct)] object vStatus);
    }
}
