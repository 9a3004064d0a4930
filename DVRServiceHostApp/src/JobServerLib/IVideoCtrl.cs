/*
 * Live video control for one stream. RequestPicture pulls a single picture as a VARIANT.
 * Registered status and picture sinks receive OnStatus and OnPicture callbacks until the same pair
 * is unregistered.
 */
namespace JobServerLib
{
    [global::System.Runtime.InteropServices.TypeIdentifierAttribute()]
    [global::System.Runtime.InteropServices.GuidAttribute("0E3316D5-59FF-4801-9551-0DCF7108C06A")]
    [global::System.Runtime.InteropServices.ComImportAttribute()]
    public interface IVideoCtrl
    {
        /// <summary>
        /// Synchronous pull, separate from the picture sink. The result is typed only as object, so
        /// the caller must unpack it.
        /// </summary>
        [global::System.Runtime.InteropServices.DispIdAttribute(1)]
        [return: global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.Struct)]
        object RequestPicture();

        /// <summary>
        /// Both sinks go in a single call as COM interface pointers, and the matching unregister
        /// call takes the same two objects.
        /// </summary>
        [global::System.Runtime.InteropServices.DispIdAttribute(5)]
        void RegisterEventInterfaces([global::System.Runtime.InteropServices.InAttribute()] [global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.Interface)] JobServerLib._IVideoCtrlStatusEvents pStatusEvents, [global::System.Runtime.InteropServices.InAttribute()] [global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.Interface)] JobServerLib._IVideoCtrlPictureEvents pPictureEvents);

        [global::System.Runtime.InteropServices.DispIdAttribute(6)]
        void UnregisterEventInterfaces([global::System.Runtime.InteropServices.InAttribute()] [global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.Interface)] JobServerLib._IVideoCtrlStatusEvents pStatusEvents, [global::System.Runtime.InteropServices.InAttribute()] [global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.Interface)] JobServerLib._IVideoCtrlPictureEvents pPictureEvents);
    }
}
