namespace JobServerLib
{
    /// <summary>
    /// The members are those of CommonInterfacesLib.IAudioRecord, which callers cast it to.
    /// </summary>
    [global::System.Runtime.InteropServices.TypeIdentifierAttribute()]
    [global::System.Runtime.InteropServices.GuidAttribute("1A292CA9-31A1-4574-AB1D-FE5565E5C269")]
    [global::System.Runtime.InteropServices.ComImportAttribute()]
    public interface IAudioRecord : CommonInterfacesLib.IAudioRecord
    {
    }
}
