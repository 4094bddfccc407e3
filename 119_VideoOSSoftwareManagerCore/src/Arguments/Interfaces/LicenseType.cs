/*
 * License modes; Unspecified is zero, so it is the value of an uninitialised field.
 */
namespace VideoOS.SoftwareManager.Core.Arguments.Interfaces
{
    public enum LicenseType
    {
        Unspecified = 0,
        LicenseKey,
        LicenseService,
        LicenseFile,
        Trial,
        None
    }
}
