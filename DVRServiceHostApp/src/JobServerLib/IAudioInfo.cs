namespace JobServerLib
{
    /// <summary>
    /// The members are those of CommonInterfacesLib.IAudioInfo, which callers convert it to.
    /// </summary>
    [global::System.Runtime.InteropServices.TypeIdentifierAttribute()]
    [global::System.Runtime.InteropServices.GuidAttribute("5220F9DC-4D09-4F72-99EB-FF7039FECB4A")]
    [global::System.Runtime.InteropServices.ComImportAttribute()]
    public interface IAudioInfo : CommonInterfacesLib.IAudioInfo
    {
    }
}
