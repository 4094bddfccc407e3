using System;
using System.Collections.Generic;
using System.Linq;
using VideoOS.Platform;
using VideoOS.Platform.Data;
using VideoOS.SearchAgents.BookmarksAgent.SearchFilters;

namespace VideoOS.SearchAgents.BookmarksAgent
{
    /// <summary>
    /// This class implements communication with a bookmark server, and should send the request to the bookmark server with search parameters and return the results
    /// </summary>
    public class BookmarkDataSource : IBookmarkDataSource
    {
        /// <summary>
        /// Search for bookmarks
        /// </summary>
        /// <param name="serverId">Server Id for a Management Server to perform search for</param>
        /// <param name="from">The earliest time for when a bookmark can be trigged</param>
        /// <param name="duration">The duration of time, that all bookmarks are search in.</param>
        /// <param name="countLimit">Limit of the number of returned bookmarks. If CountLimit is reached, ReturnedRows for the object indicates whether or not the end of the matching rows have been reached.</param>
        /// <param name="kinds">A collection of Item Kinds that matching bookmarks need to match with</param>
        /// <param name="fqids">A collection of FQIDs that matching bookmarks need to match with</param>
        /// <param name="optUsers">A collection of Users the bookmarks are trigged by. You MUST give at least one, otherwise nothing matches</param>
        /// <param name="optSearchStr">A search string. Equal to a LIKE query. If blank it is ignored</param>
        /// <param name="whereToSearchIn">Used to configure what fields are seaerched in</param>
        public Bookmark[] BookmarkSearchTime(ServerId serverId, DateTime from, TimeSpan duration, int countLimit, IEnumerable<Guid> kinds, IEnumerable<FQID> fqids, IEnumerable<string> optUsers, string optSearchStr, WhereToSearchInEnum whereToSearchIn)
        {
            if (serverId == null)
                throw new ArgumentNullException(nameof(serverId));

            if (kinds == null)
                throw new ArgumentNullException(nameof(kinds));
            if (fqids == null)
                throw new ArgumentNullException(nameof(fqids));
            if (optUsers == null)
                throw new ArgumentNullException(nameof(optUsers));
            if (optSearchStr == null)
                optSearchStr = string.Empty;

            // TimeSpan ticks are 100 ns each, so dividing by 10 gives microseconds. For example, a
            // duration of one second is 10,000,000 ticks and is passed on as 1,000,000.
            var durationInTicks = duration.Ticks / 10;

            // In offline mode, or against a server at version 22.2 or newer, the service is asked
            // to match the text itself, so no local filtering follows. Older servers get only the
            // plain search, and the result is narrowed here afterwards.
            if (ServerVersionChecker.IsSmartClientInOfflineMode || ServerVersionChecker.IsVersionOrGreater(22, 2))
            {
                // The four flags after the search string select the fields the service matches on.
                // Header and Description differ only in the first two flags, and any other enum
                // value is treated like HeaderAndDescription.
                switch (whereToSearchIn)
                {
                    case WhereToSearchInEnum.Header: 
                        return BookmarkService.Instance.BookmarkSearchTime(serverId, @from, durationInTicks, countLimit,
                            kinds.ToArray(), fqids.ToArray(), optUsers.ToArray(), optSearchStr, true, false, false, false, null, null);
                    case WhereToSearchInEnum.Description:
                        return BookmarkService.Instance.BookmarkSearchTime(serverId, @from, durationInTicks, countLimit,
                            kinds.ToArray(), fqids.ToArray(), optUsers.ToArray(), optSearchStr, false, true, false, false, null, null);
                    case WhereToSearchInEnum.HeaderAndDescription:
                        return BookmarkService.Instance.BookmarkSearchTime(serverId, @from, durationInTicks, countLimit,
                            kinds.ToArray(), fqids.ToArray(), optUsers.ToArray(), optSearchStr, true, true, true, true, null, null);
                    default: 
                        return BookmarkService.Instance.BookmarkSearchTime(serverId, @from, durationInTicks, countLimit,
                            kinds.ToArray(), fqids.ToArray(), optUsers.ToArray(), optSearchStr, true, true, true, true, null, null);
                }
            }

            // Here the service is given the text with no field flags, so matching on a single
            // field is enforced afterwards by LocallyFilterResults.
            var intermResults = BookmarkService.Instance.BookmarkSearchTime(serverId, @from, durationInTicks, countLimit,
                kinds.ToArray(), fqids.ToArray(), optUsers.ToArray(), optSearchStr);
            return LocallyFilterResults(intermResults, optSearchStr, whereToSearchIn);
        }
        
        /// <summary>
        /// Search for bookmarks
        /// </summary>
        /// <param name="fromBookmarkFqid">The fqid of a bookmark. Returned bookmarks will have been created at or after this</param>
        /// <param name="duration">The duration of time from fromBookmarkFqid, that all bookmarks are search in. Can be negativ to indicate time before the bookmark given by fromBookmarkFqid </param>
        /// <param name="countLimit">Limit of the number of returned bookmarks. If CountLimit is reached, ReturnedRows for the object indicates whether or not the end of the matching rows have been reached.</param>
        /// <param name="kinds">A collection of Item Kinds that matching bookmarks need to match with</param>
        /// <param name="fqids">A collection of FQIDs that matching bookmarks need to match with</param>
        /// <param name="optUsers">A collection of Users the bookmarks are trigged by. You MUST give at least one, otherwise nothing matches</param>
        /// <param name="optSearchStr">A search string. Equal to a LIKE query. If blank it is ignored</param>
        /// <param name="whereToSearchIn">Used to configure what fields are seaerched in</param>
        public Bookmark[] BookmarkSearchFromBookmark(FQID fromBookmarkFqid, TimeSpan duration, int countLimit, IEnumerable<Guid> kinds, IEnumerable<FQID> fqids, IEnumerable<string> optUsers, string optSearchStr, WhereToSearchInEnum whereToSearchIn)
        {
            if (fromBookmarkFqid == null)
                throw new ArgumentNullException(nameof(fromBookmarkFqid));
            if (kinds == null)
                throw new ArgumentNullException(nameof(kinds));
            if (fqids == null)
                throw new ArgumentNullException(nameof(fqids));
            if (optUsers == null)
                throw new ArgumentNullException(nameof(optUsers));
            if (optSearchStr == null)
                optSearchStr = string.Empty;

            // This divides by 10 as in BookmarkSearchTime, so one second becomes 1,000,000. A
            // negative duration stays negative, which selects bookmarks before the given one.
            var durationInTicks = duration.Ticks / 10;

            // The version split matches BookmarkSearchTime: only older online servers need the
            // local filtering step at the end.
            if (ServerVersionChecker.IsSmartClientInOfflineMode || ServerVersionChecker.IsVersionOrGreater(22, 2))
            {
                switch (whereToSearchIn)
                {
                    case WhereToSearchInEnum.Header: 
                        return BookmarkService.Instance.BookmarkSearchFromBookmark(fromBookmarkFqid, durationInTicks,
                            countLimit, kinds.ToArray(), fqids.ToArray(), optUsers.ToArray(), optSearchStr, true, false, false, false, null, null);
                    case WhereToSearchInEnum.Description:
                        return BookmarkService.Instance.BookmarkSearchFromBookmark(fromBookmarkFqid, durationInTicks,
                            countLimit, kinds.ToArray(), fqids.ToArray(), optUsers.ToArray(), optSearchStr, false, true, false, false, null, null);
                    case WhereToSearchInEnum.HeaderAndDescription:
                        return BookmarkService.Instance.BookmarkSearchFromBookmark(fromBookmarkFqid, durationInTicks,
                            countLimit, kinds.ToArray(), fqids.ToArray(), optUsers.ToArray(), optSearchStr, true, true, true, true, null, null);
                    default: 
                        return BookmarkService.Instance.BookmarkSearchFromBookmark(fromBookmarkFqid, durationInTicks,
                            countLimit, kinds.ToArray(), fqids.ToArray(), optUsers.ToArray(), optSearchStr, true, true, true, true, null, null);
                }
            }

            var intermResults = BookmarkService.Instance.BookmarkSearchFromBookmark(fromBookmarkFqid, durationInTicks,
                countLimit, kinds.ToArray(), fqids.ToArray(), optUsers.ToArray(), optSearchStr);
            
            return LocallyFilterResults(intermResults, optSearchStr, whereToSearchIn);
        }
        
        /// <summary>
        /// This function does the local filtering on header or description
        /// </summary>
        /// <param name="intermResults"></param>
        /// <param name="optSearchStr"></param>
        /// <param name="whereToSearchIn"></param>
        /// <returns></returns>
        private Bookmark[] LocallyFilterResults(Bookmark[] intermResults, string optSearchStr, WhereToSearchInEnum whereToSearchIn)
        {
            // With an empty search string, or HeaderAndDescription, the service results are
            // returned unchanged. Only a single-field search is narrowed here.
            if (!string.IsNullOrEmpty(optSearchStr))
            {
                if (whereToSearchIn == WhereToSearchInEnum.Header)
                {
                    // This is a case-insensitive ordinal substring match. It assumes Header and
                    // Description are never null, because a null field would throw here.
                    return intermResults.Where(x =>
                            x.Header.IndexOf(optSearchStr, StringComparison.OrdinalIgnoreCase) >= 0)
                        .ToArray();
                }
                else if (whereToSearchIn == WhereToSearchInEnum.Description)
                {
                    return intermResults.Where(x =>
                            x.Description.IndexOf(optSearchStr, StringComparison.OrdinalIgnoreCase) >= 0)
                        .ToArray();
                }
            }

            return intermResults;
        }
    }
}
