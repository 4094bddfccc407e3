/*
 * Applies new host and port properties by restarting the socket receiver on them.
 */
using System.Collections.Generic;
using System.Linq;
using VideoOS.Platform.Transact.Connector.Property;

namespace VideoOS.Transact.Server.Connectors
{
    internal partial class TcpClientConnectorInstance
    {
        /// <summary>
        /// Reads the host and port properties and restarts the receiver on them.
        /// </summary>
        public override void UpdateProperties(IEnumerable<ConnectorProperty> properties)
        {
            // A null list leaves the running receiver untouched.
            if (properties == null)
            {
                return;
            }

            // The first property of the right kind and key wins; a missing one, or one whose value
            // is null, falls back to the connector default.
            var host = properties.OfType<ConnectorStringProperty>().FirstOrDefault(p => p.Key == TcpClientConnector.HostPropertyKey)?.Value ?? TcpClientConnector.HostDefaultValue;
            var port = properties.OfType<ConnectorIntegerProperty>().FirstOrDefault(p => p.Key == TcpClientConnector.PortPropertyKey)?.Value ?? TcpClientConnector.PortDefaultValue;
            // This runs on every non-null update, even when the host and port are unchanged.
            RestartSocketReceiver(host, port);
        }
    }
}
