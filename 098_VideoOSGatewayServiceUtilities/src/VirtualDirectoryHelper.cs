/*
 * Creates IIS virtual directories through the VirtualDirectory constructor and wraps the result.
 * Deletion goes through the static VirtualDirectory.DeleteVirtualDirectory.
 */
using Microsoft.Extensions.Logging;
using VideoOS.Server.Admin.Utilities;

namespace VideoOS.GatewayService.Utilities
{
    public class VirtualDirectoryHelper : IVirtualDirectoryHelper
    {
        public IVirtualDirectoryWrapper  CreateVirtualDirectory(string websiteId, string appPoolId, string virtualApplicationPath, string physicalPath)
        {
           // Arguments go to the constructor in the same order: site, app pool, virtual path,
           // physical path.
           return new VirtualDirectoryWrapper(new VirtualDirectory(websiteId, appPoolId, virtualApplicationPath, physicalPath));
        }

        public void DeleteVirtualDirectory(string websiteId, string webPath)
        {
            VirtualDirectory.DeleteVirtualDirectory(websiteId, webPath);
        }
    }
}
