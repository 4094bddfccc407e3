using System;

namespace VideoOS.Common.Interfaces.Licensing
{
    /// <summary>
    /// Technically a disabled device can be licensed as well, but in reality someone needs to enable it before a license can be granted.
    /// </summary>
    public interface IDeviceInfo
    {
        Guid Id { get; }
        Guid OriginalDeviceId { get; }
        string DeviceType { get; }
        /// <summary>
        /// The only settable member; every other device property is read-only through this
        /// interface.
        /// </summary>
        DeviceInfoLicenseState LicenseState { get; set; }
        bool Enabled { get; }
        int DeviceIndex { get; }
        string UniqueIdentifier { get; }
        IHardwareInfo HardwareInfo { get; }
    }
}
