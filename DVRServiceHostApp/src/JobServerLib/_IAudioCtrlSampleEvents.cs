/*
 * Sink that the client implements and passes to IAudioCtrl.RegisterEventInterfaces. Through
 * OnSample it receives an audio record as an IAudioRecord interface pointer.
 */
namespace JobServerLib
{
    [global::System.Runtime.InteropServices.TypeIdentifierAttribute()]
    [global::System.Runtime.InteropServices.GuidAttribute("363F1861-CBEE-45F8-85D1-EFAA70CBB383")]
    [global::System.Runtime.InteropServices.ComImportAttribute()]
    public interface _IAudioCtrlSampleEvents
    {
        [global::System.Runtime.InteropServices.DispIdAttribute(1)]
        void OnSample([global::System.Runtime.InteropServices.InAttribute()] [global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.Interface)] JobServerLib.IAudioRecord pAudioRecord);
    }
}
