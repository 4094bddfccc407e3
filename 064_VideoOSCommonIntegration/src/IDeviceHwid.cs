using VideoOS.Common.Integration.Definition;

namespace VideoOS.Common.Integration
{
    /// <summary>
    /// Device hardware identification, allowing us to detect hardware-changes (devices that have been physically picked up from
    /// one location and moved to another).
    /// </summary>
    public interface IDeviceHwid
    {
        /// <summary>
        /// Device hardware id
        /// </summary>
        DeviceHwid Hwid { get; }
    }
}
