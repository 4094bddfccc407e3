using System;
using System.Collections.Generic;
using System.Linq;
using VideoOS.Platform;
using VideoOS.Platform.Data;

namespace VideoOS.SearchProviders.BookmarksProvider
{
    /// <summary>
    /// Adapter from the search definition's argument shape to BookmarkService: materializes the
    /// sequences into arrays and turns the to-time into a duration.
    /// </summary>
    public class BookmarkDataSource : IBookmarkDataSource
    {
        /// <summary>
        /// Retrieves <see cref="Bookmark"/>s between the specified from and to <see cref="DateTime"/>.
        /// </summary>
        /// <param name="serverId">The ID of the server to process.</param>
        /// <param name="from">The date/time the search should start on.</param>
        /// <param name="to">The date/time the search should end on.</param>
        /// <param name="countLimit">The limit on the amount of <see cref="Bookmark"/>s to search for.</param>
        /// <param name="kinds">The groups of items kind values to search for <see cref="Bookmark"/>s for.</param>
        /// <param name="fqids">Query for Bookmarks only for the selected items.</param>
        /// <param name="optUsers">Retrieves <see cref="Bookmark"/>s where the UserName should contain a value in the backing <see cref="IEnumerable{T}"/>.</param>
        /// <param name="optSearchStr">Query only for <see cref="Bookmark"/>s where HeadLine or Description contains the text searched for.</param>
        /// <returns>An array of <see cref="Bookmark"/>s which match the supplied parameters.</returns>
        /// <exception cref="System.ArgumentNullException">
        /// serverId
        /// or
        /// kinds
        /// or
        /// fqids
        /// or
        /// optUsers
        /// </exception>
        public Bookmark[] BookmarkSearchTime(
            ServerId serverId, 
            DateTime from, 
            DateTime to, 
            int countLimit,
            IEnumerable<Guid> kinds, 
            IEnumerable<FQID> fqids,
            IEnumerable<string> optUsers, 
            string optSearchStr)
        {
            // Null sequences are rejected here rather than passed on, because each is enumerated
            // with ToArray below; an empty sequence is accepted.
            if (serverId == null) throw new ArgumentNullException("serverId");
            if (kinds == null) throw new ArgumentNullException("kinds");
            if (fqids == null) throw new ArgumentNullException("fqids");
            if (optUsers == null) throw new ArgumentNullException("optUsers");
            // A null search string is treated as no text filter, so the service always receives a
            // non-null string.
            if (optSearchStr == null) optSearchStr = string.Empty;

            // The service takes a start plus a length in microseconds, not an end time. A tick is
            // 100 ns, so 10 ticks make one microsecond: a one-hour range is 36,000,000,000 ticks,
            // giving 3,600,000,000. If to is before from the value is negative.
            var microSeconds = (to - from).Ticks / 10L;

            return BookmarkService.Instance.BookmarkSearchTime(serverId, from, microSeconds, countLimit, kinds.ToArray(), fqids.ToArray(), optUsers.ToArray(), optSearchStr);
        }
    }
}
