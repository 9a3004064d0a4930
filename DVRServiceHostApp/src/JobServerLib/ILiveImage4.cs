namespace JobServerLib
{
    /// <summary>
    /// Earlier live image interface; nothing is called through it directly, ILiveImage5 declares the members.
    /// </summary>
    [global::System.Runtime.InteropServices.TypeIdentifierAttribute()]
    [global::System.Runtime.InteropServices.GuidAttribute("0E628311-35E5-4CA2-8090-CA7CCAE78DD4")]
    [global::System.Runtime.InteropServices.ComImportAttribute()]
    public interface ILiveImage4
    {
    }
}
