namespace JobServerLib
{
    /// <summary>
    /// The members are those of CommonInterfacesLib.IVideoInfo2, which callers convert it to.
    /// </summary>
    [global::System.Runtime.InteropServices.TypeIdentifierAttribute()]
    [global::System.Runtime.InteropServices.GuidAttribute("AD5A889A-C8AC-43A6-8DA7-56F9CC66164A")]
    [global::System.Runtime.InteropServices.ComImportAttribute()]
    public interface IVideoInfo : CommonInterfacesLib.IVideoInfo2
    {
    }
}
