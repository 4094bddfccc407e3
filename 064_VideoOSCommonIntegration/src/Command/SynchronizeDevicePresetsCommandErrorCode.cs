/*
 * Ways synchronizing a device's presets can fail, from a missing or unstarted device to
 * communication errors.
 */
namespace VideoOS.Common.Integration.Command
{
    public enum SynchronizeDevicePresetsCommandErrorCode
    {
        DeviceNotFound,
        DeviceNotStarted,
        DeviceNotImplementIPresetInterface,
        DeviceNotSupportPresets,
        DeviceCommunicationError
    }
}
