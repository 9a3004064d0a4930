/*
 * Live image entry point. It hands out per-ID video and audio controls together with their info
 * objects, returns a list of controls as a VARIANT, checks the connection, and registers a
 * _ILiveImage2Events sink. It inherits ILiveImage4, ILiveImage3 and ILiveImage2, and its own
 * members use dispatch IDs 3 to 10.
 */
namespace JobServerLib
{
    [global::System.Runtime.InteropServices.TypeIdentifierAttribute()]
    [global::System.Runtime.InteropServices.GuidAttribute("86FE3A72-22C0-4AAE-9CC1-ED26C550186E")]
    [global::System.Runtime.InteropServices.ComImportAttribute()]
    public interface ILiveImage5 : JobServerLib.ILiveImage4, JobServerLib.ILiveImage3, JobServerLib.ILiveImage2
    {
        /// <summary>
        /// Unlike the IInputCtrl registration, this parameter carries no In attribute. It is still
        /// an interface pointer passed into the server.
        /// </summary>
        [global::System.Runtime.InteropServices.DispIdAttribute(3)]
        void RegisterEventInterface([global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.Interface)] JobServerLib._ILiveImage2Events pEventInterface);
        
        [global::System.Runtime.InteropServices.DispIdAttribute(4)]
        void UnregisterEventInterface([global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.Interface)] JobServerLib._ILiveImage2Events pEventInterface);
        
        /// <summary>
        /// One VideoID yields two objects: the IVideoInfo and the IVideoCtrl both come back through
        /// out parameters of this single call.
        /// </summary>
        [global::System.Runtime.InteropServices.DispIdAttribute(5)]
        void GetVideoCtrl([global::System.Runtime.InteropServices.InAttribute()] int VideoID, [global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.Interface)] out JobServerLib.IVideoInfo pVideoInfo, [global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.Interface)] out JobServerLib.IVideoCtrl pVideoCtrl);
        
        /// <summary>
        /// Audio version of GetVideoCtrl. The IAudioCtrl returned is where the audio status and
        /// sample sinks are registered.
        /// </summary>
        [global::System.Runtime.InteropServices.DispIdAttribute(6)]
        void GetAudioCtrl([global::System.Runtime.InteropServices.InAttribute()] int AudioID, [global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.Interface)] out JobServerLib.IAudioInfo pAudioInfo, [global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.Interface)] out JobServerLib.IAudioCtrl pIAudioCtrl);
        
        [global::System.Runtime.InteropServices.DispIdAttribute(7)]
        void CheckConnection();

        /// <summary>
        /// saControls comes back as a VARIANT marshalled to object.
        /// </summary>
        [global::System.Runtime.InteropServices.DispIdAttribute(10)]
        void GetControlsEx(
            [global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.Struct)]  out object saControls);
    }
}
