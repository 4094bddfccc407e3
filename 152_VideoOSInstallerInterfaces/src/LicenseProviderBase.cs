/*
 * Default provider where every check reports Invalid and returns an empty display name and product
 * key.
 */
namespace VideoOS.Installer.Interfaces;

public abstract class LicenseProviderBase : LicenseProviderAbstract
{
    public override LicenseStatus CheckLicense(string license, string licenseType, string productKey)
    {
        return LicenseStatus.Invalid;
    }

    public override LicenseStatus CheckLicenseAndGetDisplayName(string license, string licenseType, out string displayName, out string productKey)
    {
        // C# requires out parameters to be assigned before returning, so both get empty strings.
        displayName = string.Empty;
        productKey = string.Empty;
        return LicenseStatus.Invalid;
    }
}
