/*
 * Subscription point for input changes. A _IInputCtrlEvents sink registered here receives
 * OnChanged with a VARIANT status until it is unregistered.
 */
namespace JobServerLib
{
    [global::System.Runtime.InteropServices.TypeIdentifierAttribute()]
    [global::System.Runtime.InteropServices.GuidAttribute("C05FF155-31F7-4E9A-A6C6-63D2FEECAA35")]
    [global::System.Runtime.InteropServices.ComImportAttribute()]
    public interface IInputCtrl
    {
        [global::System.Runtime.InteropServices.DispIdAttribute(2)]
        void RegisterEventInterface([global::System.Runtime.InteropServices.InAttribute()] [global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.Interface)] JobServerLib._IInputCtrlEvents pIInputCtrlEvents);
        
        /// <summary>
        /// Takes the sink by interface pointer, so the object passed should be the same one that
        /// was registered.
        /// </summary>
        [global::System.Runtime.InteropServices.DispIdAttribute(3)]
        void UnregisterEventInterface([global::System.Runtime.InteropServices.InAttribute()] [global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.Interface)] JobServerLib._IInputCtrlEvents pIInputCtrlEvents);
    }
}
