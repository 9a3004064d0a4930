namespace DBServerLib
{
    /// <summary>
    /// ResetArchiveList makes the database server read its archive list again; false means it
    /// failed.
    /// </summary>
    [global::System.Runtime.InteropServices.TypeIdentifierAttribute()]
    [global::System.Runtime.InteropServices.GuidAttribute("81285B2A-7482-44C8-B570-EEBF45FB4A40")]
    [global::System.Runtime.InteropServices.ComImportAttribute()]
    public interface IConfigArchives
    {
        [global::System.Runtime.InteropServices.DispIdAttribute(1)]
        bool ResetArchiveList();
    }
}
