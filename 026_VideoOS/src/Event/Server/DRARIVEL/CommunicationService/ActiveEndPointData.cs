/*
 * Pairs an endpoint's EndPointIdentityData with the UTC time it was last used. The name-and-FQID
 * constructor only builds the identity object and then defers to the other constructor, so both
 * paths set the timestamp.
 */
using System;
using VideoOS.Platform;
using VideoOS.Platform.Messaging;

namespace VideoOS.Event.Server.DRARIVEL.CommunicationService
{
    /// <summary>
    /// Keeps track of the endpoint
    /// </summary>
    internal class ActiveEndPointData
    {
        /// <summary>
        /// Last time the connection was used
        /// </summary>
        public DateTime LastDate { get; private set; }

        /// <summary>
        /// the endpoint identity data, holding endpoint knowledge
        /// </summary>
        public EndPointIdentityData IdentityData { get; private set; }

        /// <summary>
        /// Ctor
        /// </summary>
        public ActiveEndPointData(string identityName, FQID fqid) : 
          this(new EndPointIdentityData() { EndPointFQID = fqid, IdentityName = identityName })
        {
        }

        /// <summary>
        /// Ctor
        /// </summary>
        public ActiveEndPointData(EndPointIdentityData data)
        {
            IdentityData = data;
            UpdateLastDate();
        }

        /// <summary>
        /// Update timestamp
        /// </summary>
        public void UpdateLastDate()
        {
            // UTC keeps the stamp free of local clock shifts such as daylight saving. The
            // constructor calls this too, so a new entry starts out as just used.
            LastDate = DateTime.UtcNow;
        }
    }
}
