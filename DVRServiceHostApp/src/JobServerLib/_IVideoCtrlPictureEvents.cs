/*
 * Picture sink registered with IVideoCtrl.RegisterEventInterfaces. OnPicture receives an
 * IPictureRecord interface, whereas RequestPicture returns a VARIANT.
 */
namespace JobServerLib
{
    [global::System.Runtime.InteropServices.TypeIdentifierAttribute()]
    [global::System.Runtime.InteropServices.GuidAttribute("06C3E89C-2A1C-4281-A2AC-67F045DA4FAA")]
    [global::System.Runtime.InteropServices.ComImportAttribute()]
    public interface _IVideoCtrlPictureEvents
    {
        [global::System.Runtime.InteropServices.DispIdAttribute(1)]
        void OnPicture([global::System.Runtime.InteropServices.InAttribute()] [global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.Interface)] JobServerLib.IPictureRecord pIPictureRecord);
    }
}
