namespace DBServerLib
{
    /// <summary>
    /// Protection runs over a From to To range and is polled with GetStatus; Cancel stops it.
    /// </summary>
    [global::System.Runtime.InteropServices.TypeIdentifierAttribute()]
    [global::System.Runtime.InteropServices.GuidAttribute("9512C6A2-4B5B-43D8-953E-7B43C1DCF48E")]
    [global::System.Runtime.InteropServices.ComImportAttribute()]
    public interface IProtectRange
    {
        [global::System.Runtime.InteropServices.DispIdAttribute(1)]
        void Execute([global::System.Runtime.InteropServices.InAttribute()] ulong From, [global::System.Runtime.InteropServices.InAttribute()] ulong To);
        
        [global::System.Runtime.InteropServices.DispIdAttribute(2)]
        bool GetStatus(out uint Progress);
        
        [global::System.Runtime.InteropServices.DispIdAttribute(3)]
        void Cancel();
    }
}
