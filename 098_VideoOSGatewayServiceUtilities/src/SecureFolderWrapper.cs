/*
 * Forwards the three CreateSecureFolder overloads to one SecureFolder created in the constructor,
 * passing every argument unchanged. The read-only and exclusive flags exist only on the longer
 * overloads.
 */
using VideoOS.Utilities.Security;

namespace VideoOS.GatewayService.Utilities
{
    public class SecureFolderWrapper : ISecureFolderWrapper
    {
        private SecureFolder _secureFolder;

        public SecureFolderWrapper()
        {
            _secureFolder = new SecureFolder();
        }

        public void CreateSecureFolder(string folderPath, string accountValue)
        {
            _secureFolder.CreateSecureFolder(folderPath, accountValue);
        }

        public void CreateSecureFolder(string folderPath, string accountValue, bool userAccountReadOnly)
        {
            _secureFolder.CreateSecureFolder(folderPath, accountValue, userAccountReadOnly);
        }

        public void CreateSecureFolder(string folderPath, string accountValue, bool userAccountReadOnly, bool exclusive)
        {
            // Same as the three-argument overload plus the exclusive flag, which is handed
            // straight to SecureFolder.
            _secureFolder.CreateSecureFolder(folderPath, accountValue, userAccountReadOnly, exclusive);
        }
    }
}
