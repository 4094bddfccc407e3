using VideoOS.Event.Server.Communication;
using VideoOS.Management.VmoClient;

namespace VideoOS.Event.Server.Clients
{
    /// <summary>
    /// VmoClientFactory implementation used by the EventServer only
    /// </summary>
    internal static class EventServerVmoClientFactory
    {
        /// <summary>
        /// Creates the vmo client for communicating with the managementserver
        /// </summary>
        /// <returns>The vmo client</returns>
        public static IVmoClient CreateVmoClient()
        {
            // A configuration host must exist for the default host GUID; if it does not, a
            // VmoException is thrown.
            var conConfig = ServerConfigManager.Instance.GetConfigHost(ServerConfigManager.Instance.DefaultHostGuid);

            if (conConfig == null)
            {
                var failMsg = "Unable to retrieve DefaultHostGuid";
                throw new VmoException(failMsg);
            }

            var serverConnection = new ServerConnection(conConfig.Address);
            serverConnection.ServerPort = conConfig.Port;

            var vmoClient = new VideoOS.Management.VmoClient.VmoClient(serverConnection);

            try
            {
                // Connects at once, so the client that is returned is already connected.
                vmoClient.ServerConnection.Connect();
            }
            catch (VmoException)
            {
                // Only VmoException is caught, and it is rethrown unchanged.
                throw;
            }

            return vmoClient;
        }
    }
}
