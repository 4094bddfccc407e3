/*
 * Declares ways to build an ILicenseDocument from plain text, UTF-8 bytes, externally encrypted
 * bytes or a file name, and to convert licence bytes for storage.
 */
namespace VideoOS.Common.Interfaces.Licensing
{
    public interface ILicenseLoader
    {
        ILicenseDocument CreateLicenseDocument(string plainTextLicense);
        ILicenseDocument CreateLicenseDocument(byte[] utf8LicenseBytes);
        byte[] ConvertLicenseForStorage(byte[] licenseForStorage);
        ILicenseDocument ImportLicenseFile(byte[] externallyEncryptedLicense);
        ILicenseDocument ImportLicenseFile(string fileName);
    }
}
