namespace ConnectionServerLib
{
    /// <summary>
    /// Fire_OnReset tells the recorder's modules that the named one (for example "DBServer.exe")
    /// must restart.
    /// </summary>
    [global::System.Runtime.InteropServices.TypeIdentifierAttribute()]
    [global::System.Runtime.InteropServices.GuidAttribute("24B6B4AA-084C-4210-BF4C-BE1397264CFD")]
    [global::System.Runtime.InteropServices.ComImportAttribute()]
    public interface IInterfaceMgr
    {
        [global::System.Runtime.InteropServices.DispIdAttribute(1)]
        void Fire_OnReset([global::System.Runtime.InteropServices.InAttribute()] [global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.BStr)] string ModuleName);
    }
}
