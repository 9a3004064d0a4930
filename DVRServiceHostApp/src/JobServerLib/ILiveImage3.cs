namespace JobServerLib
{
    /// <summary>
    /// Earlier live image interface; nothing is called through it directly, ILiveImage5 declares the members.
    /// </summary>
    [global::System.Runtime.InteropServices.TypeIdentifierAttribute()]
    [global::System.Runtime.InteropServices.GuidAttribute("040DA7EB-9A6D-4B30-9DC0-7D4C4FE3FE3D")]
    [global::System.Runtime.InteropServices.ComImportAttribute()]
    public interface ILiveImage3
    {
    }
}
