/*
 * Creates and deletes IIS virtual directories. Creation returns an IVirtualDirectoryWrapper
 * exposing Authorization and CommitChanges on the new directory.
 */
using Microsoft.Extensions.Logging;
using VideoOS.Server.Admin.Utilities;

namespace VideoOS.GatewayService.Utilities
{
    public interface IVirtualDirectoryHelper
    {
        IVirtualDirectoryWrapper CreateVirtualDirectory(string websiteId, string appPoolId, string virtualApplicationPath, string physicalPath);

        void DeleteVirtualDirectory(string websiteId, string webPath);
    }
}
