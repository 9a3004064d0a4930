namespace Interop.DVRProxyInterfaces
{
    /// <summary>
    /// Coclass interface of the field objects passed to an application data query; it adds
    /// nothing to IAppDataField.
    /// </summary>
    [global::System.Runtime.InteropServices.TypeIdentifierAttribute()]
    [global::System.Runtime.InteropServices.GuidAttribute("8C2B4244-6452-4AA9-81F7-99CB9F5FAED6")]
    [global::System.Runtime.InteropServices.ComImportAttribute()]
    public interface AppDataField : Ixdalin.VideoSDKs.DVR.DVRProxy.Playback.IAppDataField
    {
    }
}
