namespace ConnectionServerLib
{
    /// <summary>
    /// Rights of the logged-on user; each call takes the recorder's own device ID, not the
    /// service's Guid.
    /// </summary>
    [global::System.Runtime.InteropServices.TypeIdentifierAttribute()]
    [global::System.Runtime.InteropServices.GuidAttribute("F5BBB18F-6A55-4955-9D07-4E1E148827E6")]
    [global::System.Runtime.InteropServices.ComImportAttribute()]
    public interface IUserPermission
    {
        [global::System.Runtime.InteropServices.DispIdAttribute(1)]
        bool LiveStreamingAllowed([global::System.Runtime.InteropServices.InAttribute()] int CameraID);
        
        /// <summary>
        /// Playback of the recorded pictures of the camera's archive.
        /// </summary>
        [global::System.Runtime.InteropServices.DispIdAttribute(2)]
        bool ArchiveAllowed([global::System.Runtime.InteropServices.InAttribute()] int CameraID);
        
        [global::System.Runtime.InteropServices.DispIdAttribute(3)]
        bool ArchiveDataAllowed([global::System.Runtime.InteropServices.InAttribute()] int CameraID);
        
        [global::System.Runtime.InteropServices.DispIdAttribute(4)]
        bool ArchiveDeleteAllowed([global::System.Runtime.InteropServices.InAttribute()] int CameraID);
        
        [global::System.Runtime.InteropServices.DispIdAttribute(5)]
        bool RelayAllowed([global::System.Runtime.InteropServices.InAttribute()] int RelayID);
    }
}
