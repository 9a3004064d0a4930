/*
 * Live audio control. A caller registers a status sink and a sample sink together and receives
 * OnStatus and OnSample callbacks through them. It later unregisters the same pair. RequestSample
 * pulls one sample as a VARIANT instead of waiting for a callback.
 */
namespace JobServerLib
{
    [global::System.Runtime.InteropServices.TypeIdentifierAttribute()]
    [global::System.Runtime.InteropServices.GuidAttribute("C99583E9-9952-4D59-B8C5-456487975DB3")]
    [global::System.Runtime.InteropServices.ComImportAttribute()]
    public interface IAudioCtrl
    {
        /// <summary>
        /// Both sinks are marshalled as COM interface pointers, so the objects passed in must
        /// implement _IAudioCtrlStatusEvents and _IAudioCtrlSampleEvents.
        /// </summary>
        [global::System.Runtime.InteropServices.DispIdAttribute(1)]
        void RegisterEventInterfaces([global::System.Runtime.InteropServices.InAttribute()] [global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.Interface)] JobServerLib._IAudioCtrlStatusEvents pStatusEvents, [global::System.Runtime.InteropServices.InAttribute()] [global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.Interface)] JobServerLib._IAudioCtrlSampleEvents pSampleEvents);
        
        /// <summary>
        /// Takes the same pair of sink types as RegisterEventInterfaces. The objects passed should
        /// be the ones that were registered.
        /// </summary>
        [global::System.Runtime.InteropServices.DispIdAttribute(2)]
        void UnregisterEventInterfaces([global::System.Runtime.InteropServices.InAttribute()] [global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.Interface)] JobServerLib._IAudioCtrlStatusEvents pStatusEvents, [global::System.Runtime.InteropServices.InAttribute()] [global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.Interface)] JobServerLib._IAudioCtrlSampleEvents pSampleEvents);
        
        /// <summary>
        /// Synchronous pull of one sample as a VARIANT, independent of the sample sink.
        /// </summary>
        [global::System.Runtime.InteropServices.DispIdAttribute(3)]
        void RequestSample([global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.Struct)] out object vSample);
    }
}
