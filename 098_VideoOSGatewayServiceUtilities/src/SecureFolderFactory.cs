/*
 * Returns a new SecureFolderWrapper, with its own SecureFolder, on every call.
 */
namespace VideoOS.GatewayService.Utilities
{
    public class SecureFolderFactory : ISecureFolderFactory
    {
        public ISecureFolderWrapper GetSecureFolder()
        {
            return new SecureFolderWrapper();
        }
    }
}
