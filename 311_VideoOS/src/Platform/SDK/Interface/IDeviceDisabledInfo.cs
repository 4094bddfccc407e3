/*
 * Describes a disabled device by its own id, name and type, plus the ids of its hardware and
 * recorder.
 */
namespace VideoOS.Platform.SDK.Interface
{
    public interface IDeviceDisabledInfo
    {
        System.Guid DeviceId { get; set; }
        string DeviceName { get; set; }
        string DeviceType { get; set; }
        System.Guid HardwareId { get; set; }
        System.Guid RecorderId { get; set; }
    }
}
