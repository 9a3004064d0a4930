namespace JobServerLib
{
    /// <summary>
    /// Earlier live image interface; nothing is called through it directly, ILiveImage5 declares the members.
    /// </summary>
    [global::System.Runtime.InteropServices.TypeIdentifierAttribute()]
    [global::System.Runtime.InteropServices.GuidAttribute("421640CF-34B1-4340-BB23-3F1CCD79310A")]
    [global::System.Runtime.InteropServices.ComImportAttribute()]
    public interface ILiveImage2
    {
    }
}
