/*
 * Pairs an endpoint's identity with the UTC time it was last seen active; the time is set on
 * construction and refreshed by each UpdateLastDate call.
 */
using System;

namespace VideoOS.Platform.Messaging.Internal
{
    internal class ActiveEndPointData
    {
        public DateTime LastDate { get; private set; }
        public EndPointIdentityData IdentityData { get; private set; }

        public ActiveEndPointData(string identityName, FQID fqid) : this(new EndPointIdentityData { EndPointFQID = fqid, IdentityName = identityName }) { }

        public ActiveEndPointData(EndPointIdentityData data)
        {
            IdentityData = data;
            UpdateLastDate();
        }

        public void UpdateLastDate()
        {
            // UTC keeps LastDate comparisons independent of the machine's time zone.
            LastDate = DateTime.UtcNow;
        }
    }
}
