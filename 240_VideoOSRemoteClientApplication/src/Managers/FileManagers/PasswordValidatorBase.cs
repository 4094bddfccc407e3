using System.Xml;
using VideoOS.RemoteClient.Application.Data.Offline;

namespace VideoOS.RemoteClient.Application.Managers.FileManagers
{
    /// <summary>
    /// Holds the two XML trees to compare and the helper plus both versions that decrypting stored
    /// passwords needs; subclasses decide which elements carry a password.
    /// </summary>
    internal abstract class PasswordValidatorBase
    {
        public XmlNode OriginalXml { get; }
        public XmlNode NewXml { get; }
        public OfflineEncryptionHelper OfflineEncryptionHelper { get; }

        public System.Version ProjectVersion { get; }

        public System.Version EncryptionHelperVersion { get; }

        /// <summary>
        /// All values are kept as given, with no null checks, so a subclass meets any null only
        /// when it dereferences it.
        /// </summary>
        protected PasswordValidatorBase(XmlNode originalXml, XmlNode newXml, OfflineEncryptionHelper offlineEncryptionHelper,
            System.Version projectVersion, System.Version encryptionHelperVersion)
        {
            OriginalXml = originalXml;
            NewXml = newXml;
            OfflineEncryptionHelper = offlineEncryptionHelper;
            ProjectVersion = projectVersion;
            EncryptionHelperVersion = encryptionHelperVersion;
        }

        /// <summary>
        /// Validates the XML and removes password elements if both are present and match.
        /// </summary>
        /// <returns>true if passwords match or no passwords present, false otherwise</returns>
        public abstract bool Validate();
    }
}
