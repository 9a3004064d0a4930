/*
 * Event kinds passed to GetNextEvent and GetPreviousEvent. Event_Undefined is 0 and
 * Event_Protected is 6.
 */
namespace DBServerLib
{
    [global::System.Runtime.InteropServices.TypeIdentifierAttribute("a88240d8-fcdd-4859-af92-f4af3a85f311", "DBServerLib.enumEventType")]
    public enum enumEventType
    {
        Event_Undefined,
        Event_Motion,
        Event_VideoLoss,
        Event_AudioLoss,
        Event_Trigger,
        Event_Continuous,
        Event_Protected,
    }
}
