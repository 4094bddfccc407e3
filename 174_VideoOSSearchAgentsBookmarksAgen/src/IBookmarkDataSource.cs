/*
 * Declares the two bookmark lookups: one starts at a time on a given server, the other starts from
 * an existing bookmark. Both take the same limit, kind, item, user and text filters.
 */
using System;
using System.Collections.Generic;
using VideoOS.Platform;
using VideoOS.Platform.Data;
using VideoOS.SearchAgents.BookmarksAgent.SearchFilters;

namespace VideoOS.SearchAgents.BookmarksAgent
{
    public interface IBookmarkDataSource
    {
        Bookmark[] BookmarkSearchTime(ServerId serverId, DateTime from, TimeSpan duration, int countLimit,
            IEnumerable<Guid> kinds, IEnumerable<FQID> fqids, IEnumerable<string> optUsers, string optSearchStr, WhereToSearchInEnum whereToSearchInEnum);

        /// <summary>
        /// Takes its starting point from the given bookmark's identity instead of a server and
        /// start time.
        /// </summary>
        Bookmark[] BookmarkSearchFromBookmark(FQID fromBookmarkFqid, TimeSpan duration, int countLimit,
            IEnumerable<Guid> kinds, IEnumerable<FQID> fqids, IEnumerable<string> optUsers, string optSearchStr, WhereToSearchInEnum whereToSearchInEnum);
    }
}
