/*
 * Runs a recordings search over the cameras in a search scope and reports each camera's trigger
 * sequences as search results. Search gives every camera after the first its own task, handles the
 * first camera on the calling thread, then waits for the tasks. Each camera goes through
 * FetchAndReturnData, which queries a data source made by CreateDataSource via FetchData. It then
 * raises one results-ready event for that camera if anything was found, or an error event on an
 * exception.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using VideoOS.Platform;
using VideoOS.Platform.Data;
using VideoOS.Platform.Search;

namespace VideoOS.SearchProviders.RecordingsProvider
{
    public class RecordingsSearchDefinition : SearchDefinition
    {
        private readonly SearchCriteria _searchCriteria = new RecordingsSearchCriteria();

        public override SearchCriteria SearchCriteria
        {
            get { return _searchCriteria; }
        }

        private IEnumerable<SequenceData> FetchData(Item item, SearchScope camerasSearchScope, int limit)
        {
            var dataSource = CreateDataSource(item);

            // Scope width in UTC, e.g. From 10:00 to To 12:00 gives two hours, which limits how
            // far the query reaches from its anchor time.
            var span = camerasSearchScope.To.ToUniversalTime() - camerasSearchScope.From.ToUniversalTime();
            // Backward anchors at To and reads up to limit sequences before it; forward anchors at
            // From and reads up to limit after it.
            if (camerasSearchScope.Ordering == Direction.Backward) // BACKWARD query
            {
                var data = dataSource.GetData(
                    time: camerasSearchScope.To.ToUniversalTime(),
                    maxTimeBefore: span,
                    maxCountBefore: limit,
                    maxTimeAfter: TimeSpan.Zero,
                    maxCountAfter: 0,
                    typeOfData: DataType.SequenceTypeGuids.RecordingWithTriggerSequence);

                // The null-conditional turns a null reply into a null result, and OfType drops any
                // entry that is not SequenceData.
                return data?.OfType<SequenceData>();
            }
            else // FORWARD query
            {
                var data = dataSource.GetData(
                    time: camerasSearchScope.From.ToUniversalTime(),
                    maxTimeBefore: TimeSpan.Zero,
                    maxCountBefore: 0,
                    maxTimeAfter: span,
                    maxCountAfter: limit,
                    typeOfData: DataType.SequenceTypeGuids.RecordingWithTriggerSequence);

                return data?.OfType<SequenceData>();
            }
        }

        private void FetchAndReturnData(Item item, SearchScope camerasSearchScope, int limit, CancellationToken cancellationToken)
        {
            if (cancellationToken.IsCancellationRequested) return;

            try
            {
                var sequenceData = FetchData(item, camerasSearchScope, limit);

                // Checked again after the fetch, so a search cancelled meanwhile raises no results
                // event.
                if (cancellationToken.IsCancellationRequested) return;

                // check if data fetched
                if (sequenceData != null && sequenceData.Any())
                {
                    FireSearchResultsReadyEvent(CreateSearchResultData(item, sequenceData));
                }
            }
            catch (Exception ex)
            {
                FireErrorOccurredEvent(ex);
            }
        }

        private IEnumerable<SearchResultData> CreateSearchResultData(Item item, IEnumerable<SequenceData> sequenceData)
        {
            // The projection is lazy, so each result is built when the event's receiver enumerates
            // it; begin and end come from the sequence, trigger time from the event header.
            return sequenceData.Select(x => new SearchResultData
            {
                BeginTime = x.EventSequence.StartDateTime,
                EndTime = x.EventSequence.EndDateTime,
                TriggerTime = x.EventHeader.Timestamp,
                Item = item,
                RelatedItems = Enumerable.Empty<Item>()
            });
        }

        protected virtual DataSource CreateDataSource(Item item)
        {
            return new RecordingsSequenceDataSource(item);
        }

        protected override void Search(SearchScope searchScope, int limit, CancellationToken cancellationToken)
        {
            // A null item list throws, while an empty one returns without raising any event.
            if (searchScope.Items == null) throw new ArgumentException("searchScope.Items is null", nameof(searchScope));
            if (searchScope.Items.Any())
            {
                List<Task> tasks = new List<Task>();

                foreach (var item in searchScope.Items.Skip(1))
                {
                    tasks.Add(Task.Factory.StartNew((state) =>
                    {
                        // The item is passed as task state, and limit applies per camera, so three
                        // cameras with limit 10 can yield up to 30 results.
                        FetchAndReturnData(state as Item, searchScope, limit, cancellationToken);
                    }, item, cancellationToken));
                }

                var tempItem = searchScope.Items.First();
                FetchAndReturnData(tempItem, searchScope, limit, cancellationToken);

                // Search returns only after every camera's task has finished.
                if (tasks.Any())
                    Task.WaitAll(tasks.ToArray());
            }
        }
    }
}
