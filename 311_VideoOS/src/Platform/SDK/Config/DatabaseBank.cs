using System.IO;
using VideoOS.Utilities.Xml;

namespace VideoOS.Platform.SDK.Config
{
    /// <summary>
    /// An exported database bank folder: whether its recordings are encrypted (the "bank/encryption" setting of
    /// its config.xml), and the check of a password against it. The key check is the native media database's,
    /// which is not in this tree: the password of an encrypted bank is never taken as valid here.
    /// </summary>
    internal class DatabaseBank
    {
        private readonly string _folderPath;

        internal DatabaseBank(string folderPath)
        {
            _folderPath = folderPath;
        }

        /// <summary>
        /// True when the bank's config.xml names an encryption other than none.
        /// </summary>
        internal bool IsEncrypted
        {
            get
            {
                var configXmlPath = Path.Combine(_folderPath ?? string.Empty, "config.xml");
                if (!File.Exists(configXmlPath))
                    return false;
                var node = SafeXmlDocument.Load(configXmlPath).SelectSingleNode("bank/encryption");
                var encryption = node?.InnerText?.Trim();
                return !string.IsNullOrEmpty(encryption) && !string.Equals(encryption, "none", System.StringComparison.OrdinalIgnoreCase);
            }
        }

        /// <summary>
        /// Checks the password against an encrypted bank's key; without the media database no key is read,
        /// so only an unencrypted bank passes.
        /// </summary>
        internal bool IsPasswordValid(string password)
        {
            return !IsEncrypted;
        }
    }
}
