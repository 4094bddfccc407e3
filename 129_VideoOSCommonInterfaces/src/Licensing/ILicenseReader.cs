/*
 * Declares one method that takes already decrypted licence text and returns an SKU string.
 */
namespace VideoOS.Common.Interfaces.Licensing
{
    public interface ILicenseReader
    {
        string GetSkuFromLicense(string decryptedLicenseData);
    }
}
