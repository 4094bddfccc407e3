/*
 * Three overloads of secure folder creation. SecureFolderWrapper forwards each one unchanged to
 * the SecureFolder method with the same parameters.
 */
using VideoOS.Utilities.Security;

namespace VideoOS.GatewayService.Utilities
{
    public interface ISecureFolderWrapper
    {
        void CreateSecureFolder(string folderPath, string accountValue);

        void CreateSecureFolder(string folderPath, string accountValue, bool userAccountReadOnly);

        void CreateSecureFolder(string folderPath, string accountValue, bool userAccountReadOnly, bool exclusive);
    }
}
