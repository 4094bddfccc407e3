/*
 * Result containers handed back by the event, event-page, event-count and cardholder searches.
 * Apart from DowntimeData, they are plain settable property bags with no validation. DowntimeData
 * is fixed at construction.
 */
using System;
using System.Collections.Generic;
using VideoOS.EventServer.Communication.AccessControl.Client;
using VideoOS.Platform;
using VideoOS.Platform.AccessControl.Internal.Data;

namespace VideoOS.RemoteClient.AccessControl
{
    public class SearchEventsResult
    {
        public Guid SearchId { get; set; }
        /// <summary>
        /// The whole-search result reports failure as two flags, while the page and count results
        /// below report it per event server.
        /// </summary>
        public bool SearchError { get; set; }
        public bool SearchTimeout { get; set; }
        public IEnumerable<AccessControlEventLine> AccessControlEvents { get; set; }
        public IEnumerable<DowntimeData> DowntimeData { get; set; }
    }

    public class SearchEventPageResult
    {
        public Guid SearchId { get; set; }
        public IEnumerable<ServerId> FaultedServers { get; set; }
        /// <summary>
        /// The servers that have no more events after this page (the faulted ones included).
        /// </summary>
        public IEnumerable<ServerId> CompletedServers { get; set; }
        public IEnumerable<AccessControlEventLine> AccessControlEvents { get; set; }
        public IEnumerable<DowntimeData> DowntimeData { get; set; }
    }

    public class SearchEventCountResult
    {
        public Guid SearchId { get; set; }
        public IEnumerable<ServerId> FaultedServers { get; set; }
        public int Count { get; set; }
    }

    public class SearchCredentialHoldersResult
    {
        /// <summary>
        /// CardholdersTabViewModel copies this into its own PartialResult and uses false when the
        /// whole result is null.
        /// </summary>
        public bool PartialResult { get; set; }
        public IEnumerable<AccessControlCredentialHolderSearchResult> CredentialHolders { get; set; }
    }

    /// <summary>
    /// A period in which an access control system was down; an open period has no end.
    /// </summary>
    public class DowntimeData
    {
        public DowntimeData(Guid id, string name, DateTime start, DateTime? end)
        {
            Id = id;
            Name = name;
            Start = start;
            End = end;
        }

        public Guid Id { get; }
        public string Name { get; }
        public DateTime Start { get; }
        public DateTime? End { get; }
    }
}
