using VideoOS.Common.Integration.LicenseInfo;

namespace VideoOS.Server.Licensing.LicenseManager
{
    /// <summary>
    /// Holds license information that can be read and replaced through the property.
    /// </summary>
    internal interface ICachedLicenseInfo
    {
        LicenseInformation CachedLicenseInfo { get; set; }
    }
}
