/*
 * Sink registered through IInputCtrl.RegisterEventInterface. OnChanged delivers the status as a
 * VARIANT marshalled to object.
 */
namespace JobServerLib
{
    [global::System.Runtime.InteropServices.TypeIdentifierAttribute()]
    [global::System.Runtime.InteropServices.GuidAttribute("D30B6E8C-0D90-42B0-BD32-AF73CAD143C4")]
    [global::System.Runtime.InteropServices.ComImportAttribute()]
    public interface _IInputCtrlEvents
    {
        [global::System.Runtime.InteropServices.DispIdAttribute(1)]
        void OnChanged([global::System.Runtime.InteropServices.InAttribute()] [global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.Struct)] object vStatus);
    }
}
