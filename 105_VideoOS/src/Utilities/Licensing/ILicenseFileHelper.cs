using System;
using VideoOS.Common.Crypto;

namespace VideoOS.Utilities.Licensing
{
    /// <summary>
    /// Helper class for decrypting and encrypting a license file
    /// </summary>
    public interface ILicenseFileHelper
    {
        /// <summary>
        /// Gets the contents of an initial license-file - that is signed with the VideoOS internal license key
        /// The format of a initial licensefile is three lines concatenated together:
        /// - RSA Encrypted with VideoOS RSA private key, DES encrypted first line = Option ProductCode
        /// - RSA Encrypted with VideoOS RSA private key - DES encrypted seconds line = Option Safenet id
        /// - DES encrypted rest of file with key from DES encryption
        /// </summary>
        /// <param name="licenseFile">An initial license file in binary format</param>
        /// <returns>Contents of initial license file</returns>
        String GetContentFromInitialLicenseFile(Byte[] licenseFile);
        /// <summary>
        /// Gets the contents of an activated license-file - that is signed with an external key.
        /// The format of a activated licensefile is three lines concatenated together:
        /// - RSA Encrypted with Option ProductCode key
        /// - DES encrypted rest of file with key from DES encryption
        /// </summary>
        /// <param name="licenseFile"> A activated license file in binary format</param>
        /// <param name="asymmetricEncryption">Option ASymmetric encryption object</param>
        /// <returns>Contents of activated license file</returns>
        String GetContentFromActivatedLicenseFile(Byte[] licenseFile, IAsymmetricEncryption asymmetricEncryption);

        /// <summary>
        /// Create a license request file (called .lrq) in correct packaging
        /// </summary>
        /// <param name="requestJsonPayload"></param>
        /// <param name="companyPublicKey"></param>
        /// <param name="sitePublicKey"></param>
        /// <returns></returns>
        byte[] CreateLicenseRequestFile(string requestJsonPayload, string companyPublicKey, string sitePublicKey);
    }
}
