/*
 * Hands out secure folder wrappers; SecureFolderFactory builds a new one on each call.
 */
using VideoOS.Utilities.Security;

namespace VideoOS.GatewayService.Utilities
{
    public interface ISecureFolderFactory
    {
        ISecureFolderWrapper GetSecureFolder();
    }
}
