/*
 * Declares two read-only strings, a MAC address and a device id.
 */
namespace VideoOS.Common.Interfaces.Licensing
{
    public interface IHardwareDeviceItem
    {
        string MacAddress { get; }
        string DeviceId { get; }
    }
}
