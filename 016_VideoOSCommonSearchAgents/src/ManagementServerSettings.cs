/*
 * Holds one management server's identity, which is its FQID, display name and ServerId, in
 * get-only properties set once by the constructor.
 */
using VideoOS.Platform;

namespace VideoOS.Common.SearchAgents
{
    public class ManagementServerSettings
    {
        public FQID FQId { get; }
        public string ServerName { get; }
        public ServerId ServerId { get; }

        public ManagementServerSettings(FQID fqId, string serverName, ServerId serverId)
        {
            FQId = fqId;
            ServerName = serverName;
            ServerId = serverId;
        }
    }
}
