using System.ServiceModel;
using VideoOS.Platform;
using System.Web.Http;

namespace VideoOS.Management.Server
{
    /// <summary>
    /// Provide a windows service for remote processes
    /// </summary>
    internal class ServerProxyServiceOAuth : ServerProxyService
    {
        /// <summary>
        /// Adds nothing to the base; all behaviour comes from ServerProxyService.
        /// </summary>
        public ServerProxyServiceOAuth() : base()
        {
        }
    }
}
