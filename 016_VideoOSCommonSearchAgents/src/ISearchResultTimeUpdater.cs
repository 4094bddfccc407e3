/*
 * Contract for adjusting the times on search results against recorded video sequences, returning
 * nothing.
 */
using System.Collections.Generic;
using VideoOS.Platform.Search;
using VideoOS.Platform.Util;

namespace VideoOS.Common.SearchAgents
{
    public interface ISearchResultTimeUpdater
    {
        void Update(IEnumerable<SearchResultData> results, SequenceEntry[] videoSequences);
    }
}
