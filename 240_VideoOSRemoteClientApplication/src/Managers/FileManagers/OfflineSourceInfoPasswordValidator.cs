/*
 * Checks that two XML project trees hold the same offline-source passwords, and strips those
 * passwords once they match. Validate pairs OfflineSourceInfo nodes by position. It decrypts each
 * pair's Password through the inherited helper, using that node's SourceId and the stored
 * versions, and returns false at the first difference. Matched Password elements are removed from
 * both trees, so the inputs are changed in place.
 */
using System.Xml;
using VideoOS.RemoteClient.Application.Data.Offline;

namespace VideoOS.RemoteClient.Application.Managers.FileManagers
{
    internal class OfflineSourceInfoPasswordValidator : PasswordValidatorBase
    {
        public OfflineSourceInfoPasswordValidator(XmlNode originalXml, XmlNode newXml, OfflineEncryptionHelper offlineEncryptionHelper,
            System.Version projectVersion, System.Version encryptionHelperVersion)
            : base(originalXml, newXml, offlineEncryptionHelper, projectVersion, encryptionHelperVersion)
        {
        }

        private const string OfflineSourceInfoPath =
            @"//SystemInformation/Recorders/OfflineRecorderInfo/OfflineSources/OfflineSourceInfo";

        private const string SourceIdPath = "./SourceId";
        private const string PasswordPath = "./Password";

        public override bool Validate()
        {
            var originalOfflineSources = OriginalXml.SelectNodes(OfflineSourceInfoPath);
            var newOfflineSources = NewXml.SelectNodes(OfflineSourceInfoPath);
            // Nodes are paired by index, so unequal counts cannot line up and fail at once; two
            // empty lists pass.
            if (originalOfflineSources.Count != newOfflineSources.Count) return false;
            for (int i = 0; i < originalOfflineSources.Count; i++)
            {
                var originalOfflineSource = originalOfflineSources[i];
                var newOfflineSource = newOfflineSources[i];

                var originalSourceId = originalOfflineSource.SelectSingleNode(SourceIdPath);
                var newSourceId = newOfflineSource.SelectSingleNode(SourceIdPath);

                var originalPasswordElement = originalOfflineSource.SelectSingleNode(PasswordPath);
                var newPasswordElement = newOfflineSource.SelectSingleNode(PasswordPath);

                // Only the original tree decides whether a password is checked. If it has none, a
                // Password in the new node is neither compared nor removed.
                if (originalPasswordElement != null)
                {
                    if (newPasswordElement == null) return false;

                    // Each side decrypts with its own SourceId text, so the comparison is on
                    // plaintext even if the stored ciphertexts differ.
                    string originalPassword = OfflineEncryptionHelper.DecryptData(originalPasswordElement.InnerText,
                        originalSourceId.InnerText,
                        ProjectVersion, EncryptionHelperVersion);
                    string newPassword = OfflineEncryptionHelper.DecryptData(newPasswordElement.InnerText,
                        newSourceId.InnerText,
                        ProjectVersion, EncryptionHelperVersion);

                    if (!originalPassword.Equals(newPassword))
                        return false;

                    // Removal happens only after a match, so an early false can leave earlier
                    // pairs already stripped.
                    originalOfflineSource.RemoveChild(originalPasswordElement);
                    newOfflineSource.RemoveChild(newPasswordElement);
                }
            }

            return true;
        }
    }
}
