/*
 * Creates a database connection for a pool slot, after looking up the offline source info for the
 * given source id in the application's server configuration.
 */
using VideoOS.RemoteClient.Application.Controllers.ControllerManager;
using VideoOS.UI.Common.Data.ConnectionPool;
using VideoOS.UI.Common.Data.ConnectionPool;

namespace VideoOS.RemoteClient.Application.Data.Offline
{
    internal class DatabaseConnectionFactory : ConnectionFactory
    {
        public override ConnectionBase Create(int poolId, System.Guid sourceId)
        {
            var si = Application.ControllerManager.ApplicationController.SystemInformation.ServerConfiguration.GetOfflineSource(sourceId);

            return new DatabaseConnection(poolId, sourceId, si);
        }
    }
}
