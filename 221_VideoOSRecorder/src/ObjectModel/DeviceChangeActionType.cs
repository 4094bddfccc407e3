/*
 * Enumerates the two device changes: a device added or removed.
 */
namespace VideoOS.Recorder.ObjectModel
{
    internal enum DeviceChangeActionType
    {
        DeviceAdded,
        DeviceRemoved
    }
}
