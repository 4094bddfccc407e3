using VideoOS.Installer.Common.Utilities;

namespace VideoOS.GatewayService.Utilities
{
    /// <summary>
    /// Interface of wrapper class for utilizing encrypt and decrypt methods in EncryptHelper
    /// </summary>
    public interface IEncryptHelperWrapper
    {
        /// <summary>
        /// The unicodePassword flag must match between encrypt and decrypt.
        /// </summary>
        string EncryptPassword(string password, bool unicodePassword);

        string DecryptPassword(string encryptedPass, bool unicodePassword);
    }
}
