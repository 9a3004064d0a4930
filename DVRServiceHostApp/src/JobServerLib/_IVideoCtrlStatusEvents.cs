/*
 * Status sink registered with IVideoCtrl.RegisterEventInterfaces. OnStatus receives a VARIANT
 * marshalled to object.
 */
namespace JobServerLib
{
    [global::System.Runtime.InteropServices.TypeIdentifierAttribute()]
    [global::System.Runtime.InteropServices.GuidAttribute("FC869899-EE2A-4F3A-BF80-2AB3E36EE051")]
    [global::System.Runtime.InteropServices.ComImportAttribute()]
    public interface _IVideoCtrlStatusEvents
    {
        [global::System.Runtime.InteropServices.DispIdAttribute(1)]
        void OnStatus([global::System.Runtime.InteropServices.InAttribute()] [global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.Struct)] object vStatus);
    }
}
