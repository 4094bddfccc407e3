/*
 * Actions on a video wall: apply a preset, set a monitor's cameras, view or text, or remove its
 * cameras.
 */
namespace VideoOS.Common.Integration.Command
{

    public enum VideoWallOperation
    {
        SetPreset,
        SetMonitorCameras,
        SetMonitorView,
        SetMonitorText,
        RemoveMonitorCameras
    }
}
