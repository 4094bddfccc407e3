/*
 * Searches recordings by asking SequenceSearchHelper for recording-with-trigger sequences on every
 * given item. It raises the helper's results and errors as events for the session. Both public
 * overloads end in the private Search; the item-list overload always sorts ascending, while the
 * SearchInput overload takes its direction from the sort order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using VideoOS.Platform;
using VideoOS.Platform.Data;
using VideoOS.Platform.Search;
using VideoOS.SearchAgents.RecordingsAgent.SearchHelpers;
using VideoOS.SearchAgents.RecordingsAgent.Properties;

namespace VideoOS.SearchAgents.RecordingsAgent
{
    public class RecordingSearchDefinition : SearchDefinition
    {
        public RecordingSearchDefinition(SearchScope searchScope)
            : base(searchScope)
        {
        }

        protected override void Search(Guid sessionId, DateTime from, DateTime to, IEnumerable<Item> items, CancellationToken cancellationToken)
        {
            Search(sessionId, from, to, items, false, cancellationToken);
        }

        protected override void Search(SearchInput searchInput, CancellationToken cancellationToken)
        {
            Search(searchInput.SessionId, searchInput.From, searchInput.To, searchInput.Items, Utils.IsDescending(searchInput.SortOrder), cancellationToken);
        }

        private void Search(Guid sessionId, DateTime from, DateTime to, IEnumerable<Item> items, bool descendingSortOrder, CancellationToken cancellationToken)
        {
            // Null becomes an empty list. With no items nothing is searched and no event is
            // raised, unlike the helper, which reports NoItemsSupportedSearchError when items
            // exist but none is permitted.
            List<Item> itemList = items?.ToList() ?? new List<Item>();

            if (itemList.Any())
            {
                SequenceSearchHelper.Search(RecordingAgentPlugin.SearchAgentPluginId, itemList, from, to, DataType.SequenceTypeGuids.RecordingWithTriggerSequence, descendingSortOrder,
                    cancellationToken,
                    searchResults => FireSearchResultsReadyEvent(sessionId, searchResults),
                    searchError => FireErrorOccurredEvent(sessionId, searchError));
            }
        }
    }
}
