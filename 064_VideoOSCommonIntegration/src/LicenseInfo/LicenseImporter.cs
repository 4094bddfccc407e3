/*
 * Turns raw license file bytes into their content string. LicenseFileHelper classifies the bytes
 * by file header. Activated files are read with an asymmetric key object built from the
 * site-specific key, and initial files are read without one. Request files and unknown files are
 * rejected. Every failure except OutOfMemoryException leaves as a LicenseException carrying
 * LicenseDecryptFailure.
 */
using System;
using System.Security.Cryptography;
using VideoOS.Common.Crypto;
using VideoOS.Common.Interfaces.Licensing;
using VideoOS.Licensing;
using VideoOS.Utilities.Cryptography;
using VideoOS.Utilities.Licensing;

namespace VideoOS.Common.Integration.LicenseInfo
{
    /// <summary>
    /// This class is responsible for decrypting a licence and returning the plain text license content
    /// </summary>
    internal sealed class LicenseImporter : ILicenseImporter
    {
        /// <summary>
        /// Determines the type of the license file by file header and returns its content
        /// </summary>
        /// <param name="newLicense"></param>
        /// <returns>the license content</returns>
        public string UpdateLicense(byte[] newLicense)
        {
            // This null check sits before the try block, so it surfaces as ArgumentNullException
            // rather than as a LicenseException.
            if (newLicense == null)
            {
                throw new ArgumentNullException("newLicense");
            }

            string encrypted = null;
            try
            {
                LicenseFileHelper.ContentType contentType = LicenseFileHelper.ContentType.Unknown;
                contentType = LicenseFileHelper.DetermineLicenseType(newLicense);

                LicenseFileHelper licenseFileHelper = new LicenseFileHelper();
                switch (contentType)
                {
                    case LicenseFileHelper.ContentType.Unknown:
                    // Licence request files are rejected here like unknown content.
                    case LicenseFileHelper.ContentType.Request:
                        // This throw is inside the try, so the general catch below rewraps it:
                        // callers receive LicenseDecryptFailure with this InvalidLicenseFile
                        // exception as the inner exception.
                        throw new LicenseException("Invalid license", LicenseErrorNumber.InvalidLicenseFile);

                    case LicenseFileHelper.ContentType.Activated:
                        // The using block disposes the key object once the content has been
                        // extracted, also when extraction throws.
                        using (IAsymmetricEncryption asymm = EncryptionFactory.CreateAsymmetricForLicense(VideoOS.Common.Crypto.Keys.SiteSpecificPrivatePublicKey, CngKeyBlobFormat.GenericPrivateBlob))
                        {
                            encrypted = licenseFileHelper.GetContentFromActivatedLicenseFile(newLicense, asymm);
                        }

                        break;

                    case LicenseFileHelper.ContentType.Initial:
                        encrypted = licenseFileHelper.GetContentFromInitialLicenseFile(newLicense);
                        break;
                }
            }
            catch (OutOfMemoryException)
            {
                // Rethrown unchanged, so running out of memory is not reported as a license error.
                throw;
            }
            catch (Exception exception)
            {
                throw new LicenseException("License decrypt failure", LicenseErrorNumber.LicenseDecryptFailure, exception);
            }

            // A content type without a case in the switch leaves encrypted null, and null is
            // returned.
            return encrypted;
        }
    }
}
