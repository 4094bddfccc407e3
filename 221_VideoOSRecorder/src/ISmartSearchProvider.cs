/*
 * Declares smart searches identified by a Guid from StartSearch, then polled for status, read for
 * results with an option to continue, or cancelled. SmartSearchStatusType lists an error state, an
 * in-progress state and three other outcomes.
 */
using System;
using VideoOS.Common.Integration.Media.Search;
using VideoOS.Platform.Primitives;

namespace VideoOS.Recorder
{
    interface ISmartSearchProvider
    {
        Guid StartSearch(SmartSearchParams smartSearchParams);
        SmartSearchStatus GetStatus(Guid smartSearchId);
        SmartSearchResult GetResult(Guid smartSearchId, bool continueSearch);
        void CancelSearch(Guid smartSearchId);
    }

    enum SmartSearchStatusType
    {
        UnspecifiedError,
        SearchInProgress,
        SearchResultReady,
        SearchEndTimeReached,
        SearchCancelled
    }
}
