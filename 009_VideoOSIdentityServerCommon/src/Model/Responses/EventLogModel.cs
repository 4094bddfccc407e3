using System;

// This model will be used by IDP event log service. IDPEventTypes are the unique events that are
// captured. 

namespace VideoOS.IdentityServer.Common.Model.Responses
{
    /// <summary>
    /// Id must stay unique across shelved logs, so it cannot be reassigned when entries are moved
    /// or resent.
    /// </summary>
    public class EventLogModel
    {
        // Unique Id that needs to be conserved across shelved logs
        public long Id { get; set; }

        // Timestamp of the event
        public DateTimeOffset TimeStamp { get; set; }

        // Event refers to the Id in the IDP Events
        // Logging the IDP Event Names
        // so that the name will be sent to the remote
        public string Event { get; set; }

        // The subject name
        public string UserName { get; set; }

        // The remote IP Address of the client, caller is sending
        public string RemoteIpAddress { get; set; }

        // reference keys for corresponding roles, clients, api resources
        public string ObjectId { get; set; }

        // name of the corresponding roles, clients, api resources
        public string ObjectName { get; set; }

        // Required for exchange token or other token management
        public string ClientId { get; set; }

        // Required for exchange token or other token management
        public string ClientName { get; set; }
    }
}
