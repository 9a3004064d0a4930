namespace DomeCameraUnitLib
{
    /// <summary>
    /// CreateDomeCamera returns the camera object for the given camera ID; CheckConnection probes
    /// the link.
    /// </summary>
    [global::System.Runtime.InteropServices.TypeIdentifierAttribute()]
    [global::System.Runtime.InteropServices.GuidAttribute("EF41FAFD-72C9-43A6-B1E9-3F776E27117C")]
    [global::System.Runtime.InteropServices.ComImportAttribute()]
    public interface IDomeCameraManager
    {
        /// <summary>
        /// The second argument is unnamed in the type library and carries the name MIDL generated
        /// for it; the proxy passes 0.
        /// </summary>
        [global::System.Runtime.InteropServices.DispIdAttribute(1)]
        [return: global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.Interface)]
        DomeCameraUnitLib.Camera CreateDomeCamera([global::System.Runtime.InteropServices.InAttribute()] uint i_dwCameraID, [global::System.Runtime.InteropServices.InAttribute()] int __MIDL__IDomeCameraManager0000);
        
        [global::System.Runtime.InteropServices.DispIdAttribute(3)]
        void CheckConnection();
    }
}
