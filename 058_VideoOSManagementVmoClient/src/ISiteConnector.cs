using System;
using System.Threading;
using System.Threading.Tasks;

namespace VideoOS.Management.VmoClient
{
    /// <summary>
    /// ISiteConnectorFactory interface.
    /// </summary>
    public interface ISiteConnectorFactory
    {
        /// <summary>
        /// Create a ISiteConnector object.
        /// </summary>
        /// <returns>If domain joined machine an ISiteConnector object is returned, else null.</returns>
        ISiteConnector Create();
    }

    /// <summary>
    /// Connects to a VMS site and hands back a VMO client for it.
    /// </summary>
    public interface ISiteConnector : IDisposable
    {
        ISiteConnectionResult GetSiteConnection(ISiteConnectionInfo siteConnectionInfo);
    }

    /// <summary>
    /// ISiteConnector legacy interface.
    /// Note: This interface will be deprecated.
    /// </summary>
    public interface ISiteConnectorLegacy
    {
        /// <summary>
        /// Get site connection result from site connectionInfoWindows info
        /// </summary>
        /// <param name="siteConnectionInfoWindows">Site connection info windows</param>
        /// <param name="cancellationToken">CancellationToken</param>
        /// <returns>Site connection result</returns>
        Task<ISiteConnectionResult> GetSiteConnectionResult(ISiteConnectionInfoWindows siteConnectionInfoWindows, CancellationToken cancellationToken);
    }

    /// <summary>
    /// ISiteConnectorOAuth interface
    /// </summary>
    public interface ISiteConnectorOAuth
    {
        /// <summary>
        /// Get site connection result from siteConnectionInfoTokenExchange info
        /// </summary>
        /// <param name="siteConnectionInfoTokenExchange">Site connection info token exchange</param>
        /// <param name="cancellationToken">CancellationToken</param>
        /// <returns>Site connection result</returns>
        Task<ISiteConnectionResult> GetSiteConnectionResult(ISiteConnectionInfoTokenExchange siteConnectionInfoTokenExchange, CancellationToken cancellationToken);

        /// <summary>
        /// Get site connection result from siteConnectionInfoWindows info
        /// </summary>
        /// <param name="siteConnectionInfoWindows">Site connection info windows</param>
        /// <param name="cancellationToken">CancellationToken</param>
        /// <returns>Site connection result</returns>
        Task<ISiteConnectionResult> GetSiteConnectionResult(ISiteConnectionInfoWindows siteConnectionInfoWindows, CancellationToken cancellationToken);
    }
}
