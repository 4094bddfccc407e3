/*
 * Holds the configuration of one failover server: host and UDP port, group position, enabled
 * state, certificate state, and private and public web-server endpoints. The static
 * QueryFailoverServers creates a FailoverServerComponent and returns its array of servers. The
 * using block disposes the component afterwards, even when the query throws.
 */
using System;
using VideoOS.Server.DataComponents;

namespace VideoOS.Server.DataComponents.ConfigurationObjects
{
    internal sealed class FailoverServer
    {
        public Guid Id { get; set; }

        public Guid ParentId { get; set; }

        public string Name { get; set; }

        public string Description { get; set; }

        public string HostName { get; set; }

        public ushort UdpPort { get; set; }

        public short GroupSequence { get; set; }

        public bool Enabled { get; set; }

        public string DatabaseLocation { get; set; }

        public DateTime LastModified { get; set; }

        public bool CertificateConfigured { get; set; }

        public string WebServerHostName { get; set; }

        public int WebServerPort { get; set; }

        public bool PublicAccessEnabled { get; set; }

        public string PublicWebServerHostName { get; set; }

        public int PublicWebServerPort { get; set; }

        public static FailoverServer[] QueryFailoverServers()
        {
            using (FailoverServerComponent comp = new FailoverServerComponent())
            {
                return comp.QueryFailoverServers();
            }
        }
    }
}
