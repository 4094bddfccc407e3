using VideoOS.Common.Crypto;

namespace VideoOS.Common.Integration.Licensing
{
    /// <summary>
    /// Interface describing helper functions to handle DRARIVEL compliant Calbevia license files
    /// </summary>
    public interface ILicenseFileHelper
    {
        /// <summary>
        /// Extract the content of an initial license file, and return the decrypted license XML content
        /// </summary>
        /// <param name="licenseFile">The full content of an initial license file that should be parsed and decrypted</param>
        /// <returns></returns>
        string GetContentFromInitialLicenseFile(byte[] licenseFile);

        /// <summary>
        /// Extract the content of an activated license file, and return the decrypted license XML content
        /// </summary>
        /// <param name="licenseFile">The full content of an activated license file that should be parsed and decrypted</param>
        /// <param name="asymmetricEncryption">The <see cref="IAsymmetricEncryption"/> that can decrypt the key in the license file.</param>
        /// <returns></returns>
        string GetContentFromActivatedLicenseFile(byte[] licenseFile, IAsymmetricEncryption asymmetricEncryption);

        /// <summary>
        /// Create a License Request file from the supplied (JSON) payload, .
        /// This license request file can be sent to Calbevias License Management Service (LMS) to obtain an activated license
        /// </summary>
        /// <param name="requestJsonPayload">Content of the license request file as a JSON payload</param>
        /// <param name="lrqPublicKey">Public key from the LMS instance that will processes this license request</param>
        /// <param name="sitePublicKey">Public key that LMS will use to encrypt the activated license with before sending it back</param>
        /// <returns></returns>
        byte[] CreateLicenseRequestFile(string requestJsonPayload, string lrqPublicKey, string sitePublicKey);
    }
}
