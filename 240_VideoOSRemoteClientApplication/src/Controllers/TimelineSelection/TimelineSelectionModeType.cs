/*
 * Two states deciding whether TimelineSelection exposes its stored interval.
 */
namespace VideoOS.RemoteClient.Application.Controllers.TimelineSelection
{
    public enum TimelineSelectionModeType
    {
        TimelineSelectionModeEnabled,
        TimelineSelectionModeDisabled
    }
}
