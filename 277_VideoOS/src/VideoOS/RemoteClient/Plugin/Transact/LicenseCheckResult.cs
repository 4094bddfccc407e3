/*
 * Lists the possible outcomes of a license check, with OK as zero.
 */
namespace VideoOS.RemoteClient.Plugin.Transact
{
    /// <summary>
    /// The result of a license check
    /// </summary>
    public enum LicenseCheckResult
    {
        OK = 0,
        InvalidLicense = 1,
        InvalidProductCode = 2,
        Error = 3,
    }
}
