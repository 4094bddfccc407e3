/*
 * Holds a MAC address paired with a device id; the constructor sets both, and other types can only
 * read them.
 */
namespace VideoOS.Server.Licensing
{
    internal sealed class HardwareDeviceItem
    {
        internal HardwareDeviceItem(string macAddress, string deviceId)
        {
            MacAddress = macAddress;
            DeviceId = deviceId;
        }
        internal string MacAddress { get; private set;}
        internal string DeviceId { get; private set; }
    }
}
