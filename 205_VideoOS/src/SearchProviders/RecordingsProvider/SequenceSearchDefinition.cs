/*
 * Runs a sequence search over the items in a scope. Search starts one task for each item after the
 * first, handles the first on the calling thread, and then waits for the rest. Each item goes
 * through FetchAndReturnData, which builds a data source and queries the scope's time range for
 * the configured sequence type. It raises a results event for each item with hits, or an error
 * event if the fetch throws.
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
    public class SequenceSearchDefinition : SearchDefinition
    {
        private readonly Guid _sequenceType;
        
        /// <summary>
        /// Lower bound for query dates, and earlier scope dates are raised to it.
        /// </summary>
        private static readonly DateTime MIN_DATE = new DateTime(1900, 1, 1);
        
        public SequenceSearchDefinition(Guid sequenceType)
        {
            _sequenceType = sequenceType;
        }
        
        private IEnumerable<SequenceData> FetchData(Item item, SearchScope camerasSearchScope, int limit)
        {
            var source = CreateDataSource(item);
            // Only a forward window is requested. It starts at the clamped From, with no time or
            // count before it, and after it a span up to the clamped To and at most limit entries.
            // Example: From in 1850 and To at 1900-01-02 give start 1900-01-01 and a one-day span.
            var start = ValidateAndReturnDate(camerasSearchScope.From.ToUniversalTime());
            var timeSpan = ValidateAndReturnDate(camerasSearchScope.To.ToUniversalTime()) - start;
            var result = source.GetData(start, TimeSpan.Zero, 0, timeSpan, limit, _sequenceType);
            return result?.OfType<SequenceData>();
        }
        
        protected DateTime ValidateAndReturnDate(DateTime date)
        {
            return date < MIN_DATE ? MIN_DATE : date;
        }
        
        private void FetchAndReturnData(Item item, SearchScope camerasSearchScope, int limit, CancellationToken cancellationToken)
        {
            if (cancellationToken.IsCancellationRequested)
                return;

            try
            {
                var results = FetchData(item, camerasSearchScope, limit)?.ToList();
                // Results fetched after cancellation are dropped rather than reported.
                if (cancellationToken.IsCancellationRequested)
                    return;
                if (results != null && results.Any())
                    FireSearchResultsReadyEvent(CreateSearchResultData(item, results));
            }
            catch (Exception e)
            {
                // Errors are reported per item, so one failing item does not stop the other items'
                // searches.
                FireErrorOccurredEvent(e);
            }
        }
        
        private IEnumerable<SearchResultData> CreateSearchResultData(Item item, IEnumerable<SequenceData> sequenceData)
        {
            return sequenceData.Select(x => new SearchResultData
            {
                BeginTime = x.EventSequence.StartDateTime,
                EndTime =   x.EventSequence.EndDateTime,
                TriggerTime = x.EventHeader.Timestamp,
                Item = item,
                RelatedItems = Enumerable.Empty<Item>()
            });
        }

        /// <summary>
        /// Subclasses can override this to supply another DataSource. The default throws for items
        /// that are not cameras, and that exception is caught in FetchAndReturnData and raised as
        /// an error event.
        /// </summary>
        protected virtual DataSource CreateDataSource(Item item)
        {
            return new SequenceDataSource(item);
        }

        protected override void Search(SearchScope searchScope, int limit, CancellationToken cancellationToken)
        {
            if (searchScope.Items == null)
            {
                throw new ArgumentException("searchScope.Items is null", "searchScope");
            }

            if (searchScope.Items.Any())
            {
                var t = new List<Task>();

                // run task for all items (but not the first)
                foreach (var item in searchScope.Items.Skip(1))
                {
                    t.Add(Task.Factory.StartNew(state =>
                    {
                        FetchAndReturnData(state as Item, searchScope, limit, cancellationToken);
                    }, item, cancellationToken));
                }

                // run task for the first item in current thread
                var firstItem = searchScope.Items.First();
                FetchAndReturnData(firstItem, searchScope,limit, cancellationToken);

                if (t.Any())
                {
                    Task.WaitAll(t.ToArray());
                }
            }
        }
    }
}
