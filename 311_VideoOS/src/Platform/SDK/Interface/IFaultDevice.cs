/*
 * Describes one device's failure: its id, a numeric error code, a message and an untyped source
 * object.
 */
namespace VideoOS.Platform.SDK.Interface
{
    public interface IFaultDevice
    {
        System.Guid DeviceId { get; set; }
        int ErrorCode { get; set; }
        string Message { get; set; }
        object Source { get; set; }
    }
}
