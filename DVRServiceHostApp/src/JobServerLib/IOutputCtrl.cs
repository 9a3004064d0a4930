/*
 * Switches an output through two calls with no arguments, Activate and Deactivate. No member here
 * reads the current state back.
 */
namespace JobServerLib
{
    [global::System.Runtime.InteropServices.TypeIdentifierAttribute()]
    [global::System.Runtime.InteropServices.GuidAttribute("6BEB5D93-2815-4E6A-AF09-7B732883801C")]
    [global::System.Runtime.InteropServices.ComImportAttribute()]
    public interface IOutputCtrl
    {
        [global::System.Runtime.InteropServices.DispIdAttribute(1)]
        void Activate();
        
        [global::System.Runtime.InteropServices.DispIdAttribute(2)]
        void Deactivate();
    }
}
