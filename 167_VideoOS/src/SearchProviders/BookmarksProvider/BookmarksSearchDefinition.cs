/*
 * Runs a bookmark search by grouping the scope's items per server and querying each group through
 * an IBookmarkDataSource. Each server group except the first runs on its own task, while the first
 * runs on the calling thread, and Search waits for all of them. Results and errors leave through
 * the base class events, so several servers produce separate result batches.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using System.Threading;
using System.Threading.Tasks;
using VideoOS.Platform;
using VideoOS.Platform.Data;
using VideoOS.Platform.Search;
using VideoOS.Platform.Search.Exceptions;

namespace VideoOS.SearchProviders.BookmarksProvider
{
    public class BookmarksSearchDefinition : SearchDefinition
    {
        private IBookmarkDataSource _bookmarkDataSource;

        public BookmarksSearchDefinition(IBookmarkDataSource bookmarkDataSource)
        {
            if (bookmarkDataSource == null) throw new ArgumentNullException("bookmarkDataSource");
            _bookmarkDataSource = bookmarkDataSource;
        }

        protected override void Search(SearchScope searchScope, int limit, CancellationToken cancellationToken)
        {
            if (searchScope.Items == null)
            {
                throw new ArgumentException("searchScope.Items is null", "searchScope");
            }

            if (!searchScope.Items.Any()) return;

            var itemsByServerGroup = searchScope.Items.GroupBy(x => x.FQID.ServerId.Id);

            var tasks = new List<Task>();

            // Skip(1) keeps the first group for the calling thread. For example, servers A, B and
            // C start tasks for B and C, then A is fetched inline.
            foreach (var group in itemsByServerGroup.Skip(1))
            {
                var items = group.ToList();
                // Each group is materialized with ToList and passed as task state, so each task
                // works on its own list.
                tasks.Add(Task.Factory.StartNew(state => FetchAndReturnData(state as IEnumerable<Item>, searchScope, limit, cancellationToken), items, cancellationToken));
            }

            var firstItemByServerGroup = itemsByServerGroup.First();

            var firstItems = firstItemByServerGroup.ToList();
            FetchAndReturnData(firstItems, searchScope, limit, cancellationToken);

            if (tasks.Any())
            {
                // Waiting here stops Search from returning before every server has reported
                // results or an error.
                Task.WaitAll(tasks.ToArray());
            }
        }

        private void FetchAndReturnData(IEnumerable<Item> items, SearchScope searchScope, int limit, CancellationToken cancellationToken)
        {
            if (cancellationToken.IsCancellationRequested) return;

            // The hostname is read before the try block so the catch handlers can name the server.
            // GroupBy never yields an empty group, so element 0 exists.
            var serverHostname = items.ElementAt(0).FQID.ServerId.ServerHostname;

            try
            {
                // Keeps each distinct FQID.Kind once, in first-seen order. For example, kinds K1,
                // K1, K2 give [K1, K2].
                var distinctUserTypes = items.GroupBy(x => x.FQID.Kind).Select(x => x.First()).Select(x => x.FQID.Kind).ToList();

                // No users and an empty search string are passed, so the query is narrowed only by
                // time, kinds and items. The limit applies per server.
                var bookmarks =
                    _bookmarkDataSource.BookmarkSearchTime(
                        items.ElementAt(0).FQID.ServerId,
                        searchScope.From,
                        searchScope.To,
                        limit,
                        distinctUserTypes.ToArray(),
                        items.Select(x => x.FQID),
                        new string[0],
                        string.Empty);

                if (cancellationToken.IsCancellationRequested) return;

                if (bookmarks.Any())
                {
                    FireSearchResultsReadyEvent(CreateSearchResultData(bookmarks));
                }
            }
            catch (CommunicationException)
            {
                var ex = new ServerNotAvailableSearchException(serverHostname);
                FireErrorOccurredEvent(ex);
            }
            catch (Exception exception)
            {
                // A CommunicationException wrapped one level deep is also reported as the server
                // being unavailable.
                if (exception.InnerException != null && exception.InnerException is CommunicationException)
                {
                    var ex = new ServerNotAvailableSearchException(serverHostname);
                    FireErrorOccurredEvent(ex);
                }
                else
                {
                    FireErrorOccurredEvent(exception);
                }
            }
        }

        private IEnumerable<SearchResultData> CreateSearchResultData(IEnumerable<Bookmark> bookmarkData)
        {
            return bookmarkData.Select(x => new SearchResultData
            {
                BeginTime = x.TimeBegin,
                EndTime = x.TimeEnd,
                TriggerTime = x.TimeTrigged,
                Item = x.GetDeviceItem(),
                RelatedItems = Enumerable.Empty<Item>()
            });
        }
    }
}
