using System;
using System.Collections.Generic;
using VideoOS.Shared.ServerAPI;

namespace VideoOS.RemoteClient.Application.UI.GlobalTools.EvidenceLock
{
    // Data object which contains search results
    internal class EvidenceLockSearchResult : EventArgs
    {
        /// <summary>
        /// Matches the Guid that Search returned for this request.
        /// </summary>
        public Guid SearchId { get; set; }
        /// <summary>
        /// Holds at most one page of rows, already sorted and sliced.
        /// </summary>
        public List<MarkedData> MarkedDatas { get; set; }

        /// <summary>
        /// True if one or more of the markeddata search requests failed (e.g. timeout, exception, server offline etc.)
        /// </summary>
        public bool SearchErrorOccurred { get; set; }
    }
}
