/*
 * Converts a UPnP device description to a string and parses one back.
 */
namespace VideoOS.Mobile.Portable.Upnp {
    public interface IUpnpDeviceDescriptionSerializer {
        string SerializeToString(UpnpDeviceDescription deviceDescription);
        UpnpDeviceDescription Deserialize(string description);
    }
}
