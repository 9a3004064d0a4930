/*
 * Resolution argument for IArchive.GetTimeline. The values follow declaration order rather than
 * size, so Timeline_10Minutes is 3 and Timeline_Second is 4.
 */
namespace DBServerLib
{
    [global::System.Runtime.InteropServices.TypeIdentifierAttribute("a88240d8-fcdd-4859-af92-f4af3a85f311", "DBServerLib.enumTimelineResolution")]
    public enum enumTimelineResolution
    {
        Timeline_Day,
        Timeline_Hour,
        Timeline_Minute,
        Timeline_10Minutes,
        Timeline_Second,
        Timeline_10Seconds,
    }
}
