/*
 * Provides the shared view-model logic for a log tab that loads loglines of one LogType from an
 * ILogReader in pages. ApplyFiltersAsync starts a query session on the reader with the time range,
 * language and filters, records the reader's total count and clears Loglines. It then calls
 * FetchLoglinesAsync, which later calls also use to append more pages until Loglines.Count equals
 * TotalLoglinesCount. Derived tabs supply the actual reader call as a delegate and build their
 * selector lists with GetFilterItemsList. A cancellation source that is replaced on every request
 * makes older results be dropped, and one fetch task kept under a lock stops fetches from
 * overlapping.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using VideoOS.LogServer.Communication;
using VideoOS.LogServer.Communication.LogReaderServiceReference;
using VideoOS.LogServer.Communication.Readers;
using VideoOS.LogViewer.Communication;
using VideoOS.LogViewer.Resources;
using VideoOS.LogViewer.UI.Models;
using VideoOS.UI.Common.WPF.Utils.MvvmHelpers;

namespace VideoOS.LogViewer.UI.ViewModels
{
    internal abstract class LogTabViewModelBase<T> : ViewModelBase, IExportLoglines where T : LoglineBase
    {
        private readonly ILogReader _logReader;
        private DateTime _fromTime;
        private DateTime _toTime;
        private ObservableCollection<Filter> _filters;
        private string _errorMessage;
        /// <summary>
        /// -1 means no query session has reported a total yet; FetchLoglinesAsync treats any value
        /// above -1 as a known total.
        /// </summary>
        private int _totalLoglinesCount = -1;
        private bool _isLoading;
        // The default maximal difference between the from and to DateTimeUtcPicker values
        private readonly TimeSpan TimeAdjustment = TimeSpan.FromSeconds(5);
        /// <summary>
        /// Replaced on each fetch or apply request; cancelling the old source marks any request
        /// still awaiting as stale.
        /// </summary>
        private CancellationTokenSource _cts;
        private readonly object _ctsPadlock = new object();
        private readonly object _fetchLoglinesTaskLock = new object();
        /// <summary>
        /// The fetch that is running or ran last, guarded by _fetchLoglinesTaskLock;
        /// ApplyFiltersAsync waits on it before starting a new query.
        /// </summary>
        private Task<IEnumerable<T>> _fetchLoglinesTask;

        public string Language { get; } = "en-US";
        public LogType LogType { get; }
        public DateTime FromTime
        {
            get
            {
                return _fromTime;
            }
            set
            {
                SetProperty(ref _fromTime, value);
                // SetProperty stores the value first, so the check compares against the new start.
                // Example: with ToTime 10:00:00, setting FromTime to 10:00:00.5 moves ToTime to
                // 10:00:05.5; that five-second gap passes ToTime's own check, so the two setters
                // do not keep calling each other.
                if (value >= ToTime || ToTime - value < TimeSpan.FromSeconds(1))
                {
                    ToTime = value.Add(TimeAdjustment);
                }
            }
        }
        public DateTime ToTime
        {
            get
            {
                return _toTime;
            }
            set
            {
                SetProperty(ref _toTime, value);
                // Mirror of the FromTime rule: an end at or before the start, or less than one
                // second after it, moves FromTime to five seconds before the new end.
                if (value <= FromTime || value - FromTime < TimeSpan.FromSeconds(1))
                {
                    FromTime = value.Add(-TimeAdjustment);
                }
            }
        }
        public ObservableCollection<Filter> Filters
        {
            get
            {
                return _filters;
            }
            set
            {
                SetProperty(ref _filters, value);
            }
        }
        public string ErrorMessage
        {
            get
            {
                return _errorMessage;
            }
            protected set
            {
                SetProperty(ref _errorMessage, value);
            }
        }
        /// <summary>
        /// Represents the number of loglines after the applying filters.
        /// </summary>
        public int TotalLoglinesCount
        {
            get
            {
                return _totalLoglinesCount;
            }
            private set
            {
                SetProperty(ref _totalLoglinesCount, value);
            }
        }
        public ObservableCollection<T> Loglines { get; } = new ObservableCollection<T>();
        public bool IsLoading
        {
            get
            {
                return _isLoading;
            }
            private set
            {
                SetProperty(ref _isLoading, value);
            }
        }
        /// <summary>
        /// The asynchronous command used to apply filters to the results and fetch them.
        /// </summary>
        public IAsyncCommand ApplyFiltersCommand { get; protected set; }
        /// <summary>
        /// The asynchronous command used to filter select lists.
        /// </summary>
        public IAsyncCommand LoadFilterValuesCommand { get; protected set; }
        /// <summary>
        /// The asynchronous command used to trigger an initial load of all values.
        /// </summary>
        public IAsyncCommand InitializeCommand { get; protected set; }

        public LogTabViewModelBase(LogType logType, ILogReader logReader, string language)
        {
            if (logReader == null)
            {
                throw new ArgumentNullException(nameof(logReader));
            }
            if (language == null)
            {
                throw new ArgumentNullException(nameof(language));
            }

            LogType = logType;
            _logReader = logReader;
            Language = language;

            // The default window is the last day; the fields are set directly, so the setters'
            // one-second adjustment and change notifications do not run during construction.
            _fromTime = DateTime.UtcNow.AddDays(-1);
            _toTime = DateTime.UtcNow;
            _filters = new ObservableCollection<Filter>();
        }

        public async Task FetchLoglinesAsync(Func<ILogReader, Task<IEnumerable<T>>> fetchLoglines)
        {
            lock (_fetchLoglinesTaskLock)
            {
                // Only a single instance may ever run at the same time.
                if (_fetchLoglinesTask?.IsCompleted == false)
                {
                    return;
                }
                // The data has been fetched completely. The TotalLoglinesCount can't be zero. In this case
                // it would be set to -1 and not 0.
                if (TotalLoglinesCount > -1 && Loglines.Count == TotalLoglinesCount)
                {
                    // For example, with TotalLoglinesCount 250 and 250 lines held, nothing more is
                    // requested; while the count is still -1 no total is known and fetching goes
                    // ahead.
                    return;
                }

                // The delegate is invoked inside the lock, so the check and the start of the new
                // task cannot interleave with another caller.
                _fetchLoglinesTask = fetchLoglines(_logReader);
            }

            ErrorMessage = null;
            try
            {
                // Created after the fetch has started; if another fetch or apply creates a newer
                // token while this one awaits, the result below is discarded instead of appended.
                var cancellationToken = CreateCancellationToken();
                var logLines = await _fetchLoglinesTask;
                if (cancellationToken.IsCancellationRequested)
                {
                    return;
                }

                foreach (var logLine in logLines)
                {
                    // Only the first line without message text sets the notice; every line is
                    // still added.
                    if (string.IsNullOrEmpty(logLine.MessageText) && ErrorMessage == null)
                    {
                        ErrorMessage = Strings.NotAllSystemComponentsRegisteredLogMessages;
                    }
                    Loglines.Add(logLine);
                }
            }
            catch (CommunicationServiceException c)
            {
                // Only communication errors become a message here; other exceptions reach the
                // caller.
                ErrorMessage = c.LookupLocalizedErrorMessage();
            }
        }

        protected async Task ApplyFiltersAsync(Func<ILogReader, Task<IEnumerable<T>>> fetchLoglines)
        {
            ErrorMessage = null;
            IsLoading = true;
            try
            {
                var cancellationToken = CreateCancellationToken();
                // A fetch from the previous query must finish first, or the fetch below would return early.
                Task<IEnumerable<T>> previousFetch;
                lock (_fetchLoglinesTaskLock)
                {
                    previousFetch = _fetchLoglinesTask;
                }
                if (previousFetch != null)
                {
                    // WhenAny completes once the previous fetch ends and does not rethrow that
                    // fetch's fault.
                    await Task.WhenAny(previousFetch);
                }
                // An empty or null filter collection is sent as null, and both times are converted
                // to UTC.
                await _logReader.StartQuerySessionAsync(new QueryFilters()
                {
                    LogType = LogType,
                    FromTime = FromTime.ToUniversalTime(),
                    ToTime = ToTime.ToUniversalTime(),
                    Filters = (Filters == null || Filters.Count == 0) ? null : Filters.ToArray()
                }, Language);
                // A newer apply or fetch replaced the token while the session was starting, so
                // this run stops before touching the list.
                if (cancellationToken.IsCancellationRequested)
                {
                    return;
                }

                // The total is read after the session starts and the list is cleared before
                // fetching, so the first page is requested against an empty list and the
                // completeness check compares against this query's total.
                TotalLoglinesCount = _logReader.TotalLoglinesCount;
                Loglines.Clear();
                await FetchLoglinesAsync(fetchLoglines);
            }
            catch (CommunicationServiceException c)
            {
                ErrorMessage = c.LookupLocalizedErrorMessage();
            }
            catch (InvalidOperationException)
            {
                // Normally the _loglines reader doesn't throw an InvalidOperationException, because we ensure the correct state of the data.
                // However it can happen that multiple asynchronous calls are running in the moment a new set of data has been applied and we
                // Remove the old session prior to starting a new one. This exception then indicates the property concurrent call that
                // the old data is not valid.
                throw new CommunicationServiceException(CommunicationExceptionMessage.UnknownError);
            }
            finally
            {
                // Runs on every exit, including the early return and the rethrown exception.
                IsLoading = false;
            }
        }

        /// <summary>
        /// Runs the derived tab's filter-value loader with this tab's reader and language;
        /// exceptions are not caught here.
        /// </summary>
        protected async Task LoadFilterValues(Func<ILogReader, string, Task> action)
        {
            await action(_logReader, Language);
        }

        protected List<FilterItem> GetFilterItemsList(
            IDictionary<FilterType, FilterValue[]> filters, FilterType filterType,
            IReadOnlyCollection<FilterItem> oldFilterItems)
        {
            // Sort order is specified in stored procedure GetFilterValues.sql
            List<FilterItem> items = null;
            // A filter type missing from the server's answer yields an empty list and an error
            // message instead of a failing dictionary lookup.
            if (!filters.ContainsKey(filterType))
            {
                ErrorMessage = Strings.ErrorVersionsOutOfSync;
                return new List<FilterItem>();
            }

            // With earlier items given, each new item takes IsSelected from the old item with the
            // same Value, and values with no match start unselected, so selections survive a
            // reload for a new time range.
            if (oldFilterItems != null)
            {
                items = filters[filterType].Select(f => new FilterItem
                {
                    Value = f.FilterId,
                    DisplayValue = string.IsNullOrWhiteSpace(f.DisplayValue) ? Strings.EmptyFilter : f.DisplayValue,
                    IsSelected = oldFilterItems.Where(fi => fi.Value == f.FilterId)?.FirstOrDefault()?.IsSelected ?? false
                }).ToList();
                // Remove old filter selections
                oldFilterItems.Select(f => f.IsSelected = false);
            }
            else
            {
                // In both branches a blank or whitespace display value is shown as
                // Strings.EmptyFilter.
                items = filters[filterType].Select(f => new FilterItem
                {
                    Value = f.FilterId,
                    DisplayValue = string.IsNullOrWhiteSpace(f.DisplayValue) ? Strings.EmptyFilter : f.DisplayValue,
                }).ToList();
            }

            // Sadly the DataTemplate we are using on UI can't handle too many items properly, so we have to put a limit
            if (items.Count > 1000)
            {
                // Example: 1,500 values give the first 1,000 in server order, together with an
                // error message.
                ErrorMessage = Strings.ErrorFilterItemResults2Many;
                return items.Take(1000).ToList();
            }

            return items.ToList();
        }

        /// <summary>
        /// Overload for a first load, where there are no earlier selections to keep.
        /// </summary>
        protected List<FilterItem> GetFilterItemsList(IDictionary<FilterType, FilterValue[]> filters, FilterType filterType)
        {
            return GetFilterItemsList(filters, filterType, null);
        }

        /// <summary>
        /// async void, so callers cannot await it; communication failures while ending the session
        /// are ignored.
        /// </summary>
        private async void EndQuerySession()
        {
            try
            {
                await _logReader.EndQuerySessionAsync();
            }
            catch (CommunicationServiceException) { }
        }

        /// <summary>
        /// Cancels and disposes the previous source under the lock, then returns a token from a
        /// fresh one, so only the latest caller's token stays uncancelled.
        /// </summary>
        private CancellationToken CreateCancellationToken()
        {
            lock (_ctsPadlock)
            {
                _cts?.Cancel();
                _cts?.Dispose();
                _cts = new CancellationTokenSource();
                return _cts.Token;
            }
        }

        private bool _disposed;

        /// <summary>
        /// The body runs only once and only when disposing: it disposes the cancellation source
        /// and, if a query session is open, starts ending it without waiting.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (_disposed)
            {
                return;
            }
            if (disposing)
            {
                _disposed = true;
                lock (_ctsPadlock)
                {
                    if (_cts != null)
                    {
                        _cts.Dispose();
                        _cts = null;
                    }
                }

                if (_logReader.IsQuerySessionStarted)
                {
                    EndQuerySession();
                }
            }
        }

        /// <summary>
        /// Calls the virtual overload with true, so overrides in derived tabs run as well.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
        }
    }
}
