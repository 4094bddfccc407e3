using System;
using System.IO;
using System.Text;
using VideoOS.Common.Interfaces.Licensing;
using VideoOS.Licensing;

namespace VideoOS.Common.Integration.LicenseInfo
{
    /// <summary>
    /// This class is responsible for loading and parsing a license file
    /// </summary>
    internal sealed class LicenseLoader : ILicenseLoader
    {
        /// <summary>
        /// Creates license document from given plain text license
        /// </summary>
        /// <param name="plainTextLicense">plain text license</param>
        /// <returns></returns>
        public ILicenseDocument CreateLicenseDocument(string plainTextLicense)
        {
            return new LicenseDocument(plainTextLicense);
        }

        /// <summary>
        /// Creates license document from Unicode encoded license data
        /// </summary>
        /// <param name="unicodeLicense">license encoded with Unicode</param>
        /// <returns></returns>
        public ILicenseDocument CreateLicenseDocument(byte[] unicodeLicense)
        {
            // Input must be UTF-16 little-endian, the same encoding ConvertLicenseForStorage
            // writes.
            string licenseContent = Encoding.Unicode.GetString(unicodeLicense);
            return CreateLicenseDocument(licenseContent);
        }

        /// <summary>
        /// Decrypts the license and returns its content encoded with Unicode, ready for storage
        /// </summary>
        /// <param name="licenseForStorage">license</param>
        /// <returns></returns>
        public byte[] ConvertLicenseForStorage(byte[] licenseForStorage)
        {
            // Null or empty input is returned unchanged without decrypting.
            if (licenseForStorage == null || licenseForStorage.Length == 0)
            {
                return licenseForStorage;
            }

            string decryptedLicense = null;
            try
            {
                // A LicenseException from the importer is wrapped again, so callers see a decrypt
                // failure with the original as inner exception.
                decryptedLicense = LicenseFactory.CreateLicenseImporter().UpdateLicense(licenseForStorage);
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception exception)
            {
                throw new LicenseException("License decrypt failure", LicenseErrorNumber.LicenseDecryptFailure, exception);
            }

            // Stored as UTF-16 so CreateLicenseDocument(byte[]) can read it back.
            return Encoding.Unicode.GetBytes(decryptedLicense);
        }

        /// <summary>
        /// Converts "externally encrypted"/"externally protected" license to plain text version
        /// </summary>
        /// <param name="externallyEncryptedLicense">license</param>
        /// <returns></returns>
        public ILicenseDocument ImportLicenseFile(byte[] externallyEncryptedLicense)
        {
            string licenseContent = null;
            try
            {
                licenseContent = LicenseFactory.CreateLicenseImporter().UpdateLicense(externallyEncryptedLicense);
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception exception)
            {
                throw new LicenseException("License decrypt failure", LicenseErrorNumber.LicenseDecryptFailure, exception);
            }

            return new LicenseDocument(licenseContent);
        }

        /// <summary>
        /// Loads a license from file and returns a LicenseDocument
        /// </summary>
        /// <param name="filename">license file name</param>
        /// <returns>object</returns>
        public ILicenseDocument ImportLicenseFile(string filename)
        {
            // The existence check gives a clear FileNotFoundException; ReadAllBytes can still fail
            // if the file goes away between the two calls.
            if (!File.Exists(filename))
            {
                throw new FileNotFoundException("the license file could not be found", filename);
            }

            return ImportLicenseFile(File.ReadAllBytes(filename));
        }
    }
}
