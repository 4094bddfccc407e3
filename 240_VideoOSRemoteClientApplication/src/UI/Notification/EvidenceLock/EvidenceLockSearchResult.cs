using System;
using System.Collections.Generic;
using VideoOS.Shared.ServerAPI;

namespace VideoOS.RemoteClient.Application.UI.Notification.EvidenceLock
{
    /// <summary>
    /// The result of evidence lock search
    /// </summary>
    internal class EvidenceLockSearchResult : EventArgs
    {
        /// <summary>
        /// This ID we received from GUI instance when we launched the search
        /// </summary>
        public Guid SearchId
        {
            // Set from the Guid returned by EvidenceLockSearcher.Search, so a handler can discard
            // results from older searches.
            get;
            set;
        }

        /// <summary>
        /// List of evidence locks
        /// </summary>
        public List<MarkedData> MarkedDatas
        {
            // Holds at most one page of results, already sorted; empty when no server is eligible.
            get;
            set;
        }

        /// <summary>
        /// Whether an error occurred contacting the servers
        /// </summary>
        public bool SearchErrorOccurred
        {
            // True when any server's task did not complete, even if other servers returned rows.
            get;
            set;
        }
    }
}
