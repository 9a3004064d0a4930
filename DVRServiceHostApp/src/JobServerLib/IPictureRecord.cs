namespace JobServerLib
{
    /// <summary>
    /// The members are those of CommonInterfacesLib.IPictureRecord, which callers cast it to.
    /// </summary>
    [global::System.Runtime.InteropServices.TypeIdentifierAttribute()]
    [global::System.Runtime.InteropServices.GuidAttribute("199BA625-4678-4A27-858C-A785C009BEDF")]
    [global::System.Runtime.InteropServices.ComImportAttribute()]
    public interface IPictureRecord : CommonInterfacesLib.IPictureRecord
    {
    }
}
