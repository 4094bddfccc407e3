/*
 * Abstracts the bookmark query so BookmarksSearchDefinition can take any source.
 * BookmarkDataSource turns the from-to span into microseconds for the platform service.
 */
using System;
using System.Collections.Generic;
using VideoOS.Platform;
using VideoOS.Platform.Data;

namespace VideoOS.SearchProviders.BookmarksProvider
{
    public interface IBookmarkDataSource
    {
        Bookmark[] BookmarkSearchTime(
            ServerId serverId,
            DateTime from,
            DateTime to,
            int countLimit,
            IEnumerable<Guid> kinds,
            IEnumerable<FQID> fqids,
            IEnumerable<string> optUsers,
            string optSearchStr);
    }
}
