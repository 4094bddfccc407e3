using VideoOS.Mobile.Portable.Common;

namespace VideoOS.Mobile.Portable.Upnp.SsdpMessage
{
    /// <summary>
    /// Methods of the SSDP requests; the description is the method name on the wire.
    /// </summary>
    public enum SsdpMessageMethod
    {
        [Description("NOTIFY")]
        Notify,
        [Description("M-SEARCH")]
        Search,
    }
}
