/*
 * Declares the COM view of a pan-tilt-zoom controller. It offers two read-only string lists and
 * six calls: one sends a command string, one moves to a named position, and four drive pan/tilt,
 * iris, focus or zoom at an integer speed. IVideoInput.PTZControl returns an instance. The
 * interface holds no state, so all behaviour lives in the COM object behind it.
 */
namespace Ixdalin.VideoSDKs.DVR.DVRProxy.Live
{
    /// <summary>
    /// ComImport with this Guid binds the declaration to an existing COM interface. Changing the
    /// Guid, any DispId or the member order breaks calls into the server.
    /// </summary>
    [System.Runtime.InteropServices.ComImport]
    [System.Runtime.InteropServices.Guid("C54D95EC-04EE-40FB-A529-D88A39215097")]
    [System.Runtime.InteropServices.TypeIdentifierAttribute()]
    public interface IPTZControl
    {
        string[] Prepositions { [System.Runtime.InteropServices.DispIdAttribute(0x60020000)] get; }
        string[] Commands { [System.Runtime.InteropServices.DispIdAttribute(0x60020001)] get; }
        [System.Runtime.InteropServices.DispIdAttribute(0x60020002)]
        void SendCommand([System.Runtime.InteropServices.InAttribute()][System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)] string command);
        [System.Runtime.InteropServices.DispIdAttribute(0x60020003)]
        void MoveToPreposition([System.Runtime.InteropServices.InAttribute()][System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)] string preposition);
        [System.Runtime.InteropServices.DispIdAttribute(0x60020004)]
        void Move([System.Runtime.InteropServices.InAttribute()] int PanSpeed, [System.Runtime.InteropServices.InAttribute()] int TiltSpeed);
        [System.Runtime.InteropServices.DispIdAttribute(0x60020005)]
        void Iris([System.Runtime.InteropServices.InAttribute()] int IrisSpeed);
        [System.Runtime.InteropServices.DispIdAttribute(0x60020006)]
        void Focus([System.Runtime.InteropServices.InAttribute()] int FocusSpeed);
        [System.Runtime.InteropServices.DispIdAttribute(0x60020007)]
        void Zoom([System.Runtime.InteropServices.InAttribute()] int ZoomSpeed);
    }
}
