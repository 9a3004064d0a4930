/*
 * Sink registered with ILiveImage5.RegisterEventInterface. OnReset takes no arguments.
 */
namespace JobServerLib
{
    [global::System.Runtime.InteropServices.TypeIdentifierAttribute()]
    [global::System.Runtime.InteropServices.GuidAttribute("456DA7AE-17B1-4A60-A876-68357C1DC049")]
    [global::System.Runtime.InteropServices.ComImportAttribute()]
    public interface _ILiveImage2Events
    {
        [global::System.Runtime.InteropServices.DispIdAttribute(1)]
        void OnReset();
    }
}
