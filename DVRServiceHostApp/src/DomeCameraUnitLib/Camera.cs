namespace DomeCameraUnitLib
{
    /// <summary>
    /// Coclass interface returned by CreateDomeCamera; it adds nothing to ICamera.
    /// </summary>
    [global::System.Runtime.InteropServices.TypeIdentifierAttribute()]
    [global::System.Runtime.InteropServices.GuidAttribute("BCFC588F-AF6C-4020-8B05-5C6263D0D01B")]
    [global::System.Runtime.InteropServices.ComImportAttribute()]
    public interface Camera : DomeCameraUnitLib.ICamera
    {
    }
}
