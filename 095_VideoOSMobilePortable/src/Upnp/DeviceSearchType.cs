/*
 * Targets of a UPnP device search, from all devices to one device type.
 */
namespace VideoOS.Mobile.Portable.Upnp {
    public enum DeviceSearchType {
        All,
        RootDevice,
        InternetGateway,
        MobileServer,
        BasicDevice
    }
}
