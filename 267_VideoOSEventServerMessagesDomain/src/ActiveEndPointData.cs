/*
 * Keeps an endpoint's identity together with the UTC time it was last heard from. Both
 * constructors end in the one taking EndPointIdentityData, which stamps the time. Callers then
 * refresh that stamp with UpdateLastDate each time the endpoint communicates again.
 */
using System;
using VideoOS.Platform;
using VideoOS.Platform.Messaging;

namespace VideoOS.EventServer.Messages.Domain
{
    /// <summary>
    /// Data class containing information about an endpoint
    /// </summary>
    public class ActiveEndPointData
    {
        /// <summary>
        /// Gets last date when the endpoint communicated with the server
        /// </summary>
        public DateTime LastDate { get; private set; }

        /// <summary>
        /// Gets identification data for endpoint
        /// </summary>
        public EndPointIdentityData IdentityData { get; private set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="ActiveEndPointData"/> class
        /// </summary>
        /// <param name="identityName">Name of the endpoint</param>
        /// <param name="fqid">FQID of the endpoint</param>
        public ActiveEndPointData(string identityName, FQID fqid)
            : this(new EndPointIdentityData { EndPointFQID = fqid, IdentityName = identityName })
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ActiveEndPointData"/> class
        /// </summary>
        /// <param name="data">endpoint identification data</param>
        public ActiveEndPointData(EndPointIdentityData data)
        {
            // Stored as given; the name-and-FQID constructor builds this object before passing it
            // on.
            IdentityData = data;
            // A new instance counts as having communicated at creation, so LastDate is never left
            // at its default value.
            UpdateLastDate();
        }

        /// <summary>
        /// Update last communication date to current date/time
        /// </summary>
        public void UpdateLastDate()
        {
            // UTC keeps the stamp free of local time zone and daylight saving shifts, so stamps
            // from different moments compare consistently.
            LastDate = DateTime.UtcNow;
        }
    }
}
