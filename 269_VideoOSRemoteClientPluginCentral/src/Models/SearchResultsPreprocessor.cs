/*
 * Gathers single search results from callers and, on background tasks, turns them into a sorted,
 * combined list delivered through ResultsProcessed. AddResults only queues items in the pending
 * holder. A timer schedules a pass when items are pending and none is scheduled, while Clear,
 * EvaluateResultsProcessedEvent and changes to Comparer, IncludePartialResults or
 * SearchDefinitionCount schedule one directly. Each pass merges pending items into the retained
 * list, drops partial results unless included, combines, sorts, and reports which results match
 * ids awaiting reselection. One lock guards scheduling state and another guards reselection ids.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

using Microsoft.Extensions.Logging;

using VideoOS.Platform.Search;
using VideoOS.RemoteClient.Plugin.CentralizedSearch.Models.Combiners;
using VideoOS.RemoteClient.Plugin.CentralizedSearch.Models.Wrappers;
using VideoOS.Utilities.Validation;

namespace VideoOS.RemoteClient.Plugin.CentralizedSearch.Models
{
	/// <summary>
	/// Class for combines results the factory created
	/// </summary>
	internal class SearchResultsPreprocessor : ISearchResultsPreprocessor, IDisposable
	{
		/// <summary>
		/// Due time zero makes the first tick immediate; later ticks come every interval on
		/// thread-pool threads.
		/// </summary>
		private readonly Timer _timer;
		private readonly ISearchResultCombiner _searchResultCombiner;
		private readonly ILogger _logger;
		/// <summary>
		/// Replaced at the start of every pass, so a Cancel issued before a pass begins is dropped,
		/// and only a pass already running sees it.
		/// </summary>
		private CancellationTokenSource _cancellationTokenSource;
		private readonly PendingProcessResultsInfo _pendingProcessResultsInfo = new PendingProcessResultsInfo();
		/// <summary>
		/// Ids stay here until a pass produces a result with that id, so they survive passes in
		/// which the result is absent.
		/// </summary>
		private readonly HashSet<Guid> _searchResultIdsToReselect = new HashSet<Guid>();
		private readonly object _searchResultIdsToReselectLock = new object();
		private bool __isProcessing = false;
		public event EventHandler<ResultsProcessedEventArgs> ResultsProcessed;
		public event EventHandler<EventArgs> IsProcessingChanged;
		public bool IsProcessing
		{
			// Every write to the setter below happens while the pending-holder lock is held, so
			// IsProcessingChanged handlers run inside that lock.
			get => __isProcessing;
			private set
			{
				if (__isProcessing == value) return;
				__isProcessing = value;
				IsProcessingChanged?.Invoke(this, EventArgs.Empty);
			}
		}

		private System.Collections.Generic.IComparer<ISearchResultDataWrapper> __comparer;
		public System.Collections.Generic.IComparer<ISearchResultDataWrapper> Comparer
		{
			get => __comparer;
			set
			{
				// If a pass is already scheduled but not started, no new one is needed because the
				// pass reads the current comparer when it runs.
				if (object.Equals(Comparer, value)) return;
				__comparer = value;
				lock (_pendingProcessResultsInfo)
				{
					if (!_pendingProcessResultsInfo.IsProcessResultScheduled)
					{
						IsProcessing = true;
						_pendingProcessResultsInfo.ProcessResultScheduled();
						ScheduleAction(ProcessResults);
					}
				}
			}
		}

		/// <summary>
		/// Changing this schedules no pass; the new value is used by the next pass that runs.
		/// </summary>
		public SearchResultCombineType SearchResultCombineType { get; set; } = SearchResultCombineType.And;

		private bool __includePartialResults = false;
		public bool IncludePartialResults
		{
			get => __includePartialResults;
			// Set only through SetIncludePartialResults, which records the reselection ids before
			// this triggers a pass.
			private set
			{
				if (__includePartialResults == value) return;
				__includePartialResults = value;
				lock (_pendingProcessResultsInfo)
				{
					if (!_pendingProcessResultsInfo.IsProcessResultScheduled)
					{
						IsProcessing = true;
						_pendingProcessResultsInfo.ProcessResultScheduled();
						ScheduleAction(ProcessResults);
					}
				}
			}
		}

		private int __searchDefinitionCount = 0;

		public int SearchDefinitionCount
		{
			get => __searchDefinitionCount;
			set
			{
				if (__searchDefinitionCount == value) return;
				__searchDefinitionCount = value;
				lock (_pendingProcessResultsInfo)
				{
					if (!_pendingProcessResultsInfo.IsProcessResultScheduled)
					{
						IsProcessing = true;
						_pendingProcessResultsInfo.ProcessResultScheduled();
						ScheduleAction(ProcessResults);
					}
				}
			}
		}


		public SearchResultsPreprocessor(ISearchResultCombiner searchResultCombiner, ILogger logger) : this(searchResultCombiner, logger, TimeSpan.FromMilliseconds(100))
		{
		}

		/// <summary>
		/// Every single result gathered since the last clear; it is read and written only inside
		/// ProcessResults.
		/// </summary>
		private readonly List<ISingleSearchResultDataWrapper> _results = new List<ISingleSearchResultDataWrapper>();

		public SearchResultsPreprocessor(ISearchResultCombiner searchResultCombiner, ILogger logger, TimeSpan timerTimeSpan)
		{
			searchResultCombiner.NullCheck();
			_searchResultCombiner = searchResultCombiner;
			_logger = logger;
			_timer = new Timer(TimerOnElapsed, null, TimeSpan.Zero, timerTimeSpan);
			_cancellationTokenSource = new CancellationTokenSource();
		}

		private void TimerOnElapsed(object state)
		{
			lock (_pendingProcessResultsInfo)
			{
				// Property changes schedule their own passes, so the timer only reacts to queued
				// results.
				if (_pendingProcessResultsInfo.ResultsPending && !_pendingProcessResultsInfo.IsProcessResultScheduled)
				{
					
					IsProcessing = true;
					_pendingProcessResultsInfo.ProcessResultScheduled();
					ScheduleAction(ProcessResults);
				}
			}
		}

		/// <summary>
		/// Synchronized locks the instance, so two scheduled tasks never run passes at once; the
		/// later one waits and then picks up whatever is pending.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
		private void ProcessResults()
		{

			bool doClearExistingResults = false;
			IReadOnlyCollection<ISingleSearchResultDataWrapper> pendingResults = null;

			lock (_pendingProcessResultsInfo)
			{
				_cancellationTokenSource.Dispose();
				_cancellationTokenSource = new CancellationTokenSource();


				// Read before Reset, which clears the flag. Reset also clears the scheduled flag,
				// so anything queued from here on triggers a further pass.
				doClearExistingResults = _pendingProcessResultsInfo.DoClearExistingResults;
				pendingResults = _pendingProcessResultsInfo.Reset();
			}

			if (doClearExistingResults)
			{
				_results.Clear();
			}

			_results.AddRange(pendingResults);

			// Filtering starts from the full retained list each time, so turning
			// IncludePartialResults on brings back partial results hidden earlier.
			List<ISingleSearchResultDataWrapper> results = FilterOutPartialResultsIfNeeded(
				_results, 
				IncludePartialResults, 
				out HashSet<SearchFilter> ignoredSearchFilters, 
				out List<ISingleSearchResultDataWrapper> filteredOutResults);

			List<ISearchResultDataWrapper> combinedResults = CombineResults(_searchResultCombiner, results, SearchResultCombineType, SearchDefinitionCount, _cancellationTokenSource.Token);

			// Sorts a copy; a null Comparer falls back to the default comparer for the element
			// type.
			List<ISearchResultDataWrapper> sortedResults = SortResults(combinedResults, Comparer);

			ISet<ISearchResultDataWrapper> searchResultsToReselect = new HashSet<ISearchResultDataWrapper>();
			// Matching, raising the event and removing found ids all happen under one lock, so
			// other threads cannot change the id set in between.
			lock (_searchResultIdsToReselectLock)
			{
				ISet<Guid> processedIds = new HashSet<Guid>();
				foreach (ISearchResultDataWrapper result in sortedResults)
				{
					if (_searchResultIdsToReselect.Contains(result.Id))
					{
						processedIds.Add(result.Id);
						searchResultsToReselect.Add(result);
					}
				}

				ResultsProcessed?.Invoke(
					this, 
					new ResultsProcessedEventArgs(
						sortedResults.AsReadOnly(), 
						searchResultsToReselect, 
						ignoredSearchFilters.ToList().AsReadOnly(), 
						filteredOutResults.AsReadOnly(),
						_results.Count));

				//Only remove ids that has been found
				if (processedIds.Any())
				{
					// Example: with ids A and B waiting and only A in this pass, A is reported and
					// removed while B waits for a later pass.
					_searchResultIdsToReselect.ExceptWith(processedIds);
				}
			}

			lock (_pendingProcessResultsInfo)
			{
				// AddResults sets IsProcessing without scheduling, so items queued during this
				// pass keep it true until the timer's pass handles them.
				if (!_pendingProcessResultsInfo.ResultsPending && !_pendingProcessResultsInfo.IsProcessResultScheduled)
				{
					IsProcessing = false;
				}
			}
		}

		/// <summary>
		/// Partial results add their ignored filters to the reported set whether they are kept or
		/// not. Example: three results, one partial ignoring filter F, with includePartialResults
		/// false, gives two returned, ignored {F}, and one filtered out.
		/// </summary>
		private static List<ISingleSearchResultDataWrapper> FilterOutPartialResultsIfNeeded(
			List<ISingleSearchResultDataWrapper> results, 
			bool includePartialResults,
			out HashSet<SearchFilter> ignoredSearchFilters,
			out List<ISingleSearchResultDataWrapper> filteredOutResults)
		{
			ignoredSearchFilters = new HashSet<SearchFilter>();
			List<ISingleSearchResultDataWrapper> returnResults = new List<ISingleSearchResultDataWrapper>();
			filteredOutResults = new List<ISingleSearchResultDataWrapper>();
			foreach (ISingleSearchResultDataWrapper wrapper in results)
			{
				if (wrapper.IsPartialResult)
				{
					ignoredSearchFilters.UnionWith(wrapper.IgnoredSearchFilters);
					if (includePartialResults)
					{
						returnResults.Add(wrapper);
					}
					else
					{
						filteredOutResults.Add(wrapper);
					}
				}
				else
				{
					returnResults.Add(wrapper);
				}
			}

			return returnResults;
		}

		/// <summary>
		/// Scheduling state shared by the timer, the public methods and the passes; every access
		/// locks this instance.
		/// </summary>
		private class PendingProcessResultsInfo
		{
			public bool ResultsPending => _pendingAddedResults.Any();
			public bool DoClearExistingResults { get; private set; } = false;
			public bool IsProcessResultScheduled { get; private set; } = false;
			List<ISingleSearchResultDataWrapper> _pendingAddedResults = new List<ISingleSearchResultDataWrapper>();

			public void AddPendingResults(IEnumerable<ISingleSearchResultDataWrapper> pendingResults)
			{
				_pendingAddedResults.AddRange(pendingResults);
			}

			public void ClearExistingResults()
			{
				// Items queued before Clear are discarded, so only results added afterwards reach
				// the next pass.
				_pendingAddedResults = new List<ISingleSearchResultDataWrapper>();
				DoClearExistingResults = true;
			}

			public void ProcessResultScheduled()
			{
				IsProcessResultScheduled = true;
			}

			public IReadOnlyCollection<ISingleSearchResultDataWrapper> Reset()
			{
				// The field is then pointed at a new list rather than cleared, so the returned
				// wrapper keeps exactly the handed-off items.
				IReadOnlyCollection<ISingleSearchResultDataWrapper> returnList = _pendingAddedResults.AsReadOnly();
				_pendingAddedResults = new List<ISingleSearchResultDataWrapper>();
				DoClearExistingResults = false;
				IsProcessResultScheduled = false;
				return returnList;
			}

		}



		private static List<ISearchResultDataWrapper> CombineResults(
			ISearchResultCombiner searchResultCombiner,
			List<ISingleSearchResultDataWrapper> results,
			SearchResultCombineType searchResultCombineType,
			int searchDefinitionCount, 
			CancellationToken cancellationToken)
		{
			return searchResultCombiner.Combine(results, searchResultCombineType, searchDefinitionCount, cancellationToken);
		}

		private static List<ISearchResultDataWrapper> SortResults(List<ISearchResultDataWrapper> results, IComparer<ISearchResultDataWrapper> comparer)
		{
			List<ISearchResultDataWrapper> sortedResults = new List<ISearchResultDataWrapper>(results);
			sortedResults.Sort(comparer);
			return sortedResults;
		}

		public void AddResults(IEnumerable<ISingleSearchResultDataWrapper> items)
		{
			// Null or empty input returns without touching IsProcessing or the queue.
			if (items == null || !items.Any())
			{
				return;
			}

			lock (_pendingProcessResultsInfo)
			{
				// No pass is scheduled here; the next timer tick picks the items up.
				_pendingProcessResultsInfo.AddPendingResults(items);
				IsProcessing = true;
			}
		}

		public void Cancel()
		{
			lock (_pendingProcessResultsInfo)
			{
				_cancellationTokenSource.Cancel();
			}
		}

		public void SetIncludePartialResults(bool includePartialResults, IEnumerable<Guid> searchResultIdsToReselect)
		{
			lock (_searchResultIdsToReselectLock)
			{
				// Adds to the existing ids rather than replacing them; if the flag is unchanged,
				// no pass is triggered and the ids wait for a later one.
				_searchResultIdsToReselect.UnionWith(searchResultIdsToReselect ?? new List<Guid>());
			}
			IncludePartialResults = includePartialResults;
		}

		/// <summary>
		/// Replaces the whole id set and schedules no pass; the ids are matched by the next pass
		/// that runs.
		/// </summary>
		public void SetResultsToReselect(IEnumerable<Guid> searchResultIdsToReselect)
		{
			lock (_searchResultIdsToReselectLock)
			{
				_searchResultIdsToReselect.Clear();
				_searchResultIdsToReselect.UnionWith(searchResultIdsToReselect ?? new List<Guid>());
			}
		}

		public void Clear(IEnumerable<Guid> searchResultIdsToReselect)
		{
			lock (_searchResultIdsToReselectLock)
			{
				_searchResultIdsToReselect.UnionWith(searchResultIdsToReselect ?? new List<Guid>());
			}

			lock (_pendingProcessResultsInfo)
			{
				// The clear takes effect in the next pass, which empties the retained list before
				// adding newer items.
				_pendingProcessResultsInfo.ClearExistingResults();

				if (!_pendingProcessResultsInfo.IsProcessResultScheduled)
				{
					IsProcessing = true;
					_pendingProcessResultsInfo.ProcessResultScheduled();
					ScheduleAction(ProcessResults);
				}
			}


		}

		/// <summary>
		/// With forceEvent true, a pass runs even with nothing pending, so subscribers receive the
		/// current results again.
		/// </summary>
		public void EvaluateResultsProcessedEvent(bool forceEvent = false)
		{
			lock (_pendingProcessResultsInfo)
			{
				if (!forceEvent && !_pendingProcessResultsInfo.ResultsPending)
				{
					return;
				}

				if (!_pendingProcessResultsInfo.IsProcessResultScheduled)
				{
					IsProcessing = true;
					_pendingProcessResultsInfo.ProcessResultScheduled();
					ScheduleAction(ProcessResults);
				}
			}
		}

		/// <summary>
		/// Runs the action on the thread pool. An exception is logged, and IsProcessing is reset
		/// only if nothing is pending or scheduled.
		/// </summary>
		private void ScheduleAction(Action action)
		{
			Task.Run(() =>
			{
				try
				{
					action();
				}
				catch (Exception ex)
				{
					_logger?.LogError(ex, "Processing search results failed");
					lock (_pendingProcessResultsInfo)
					{
						if (!_pendingProcessResultsInfo.ResultsPending && !_pendingProcessResultsInfo.IsProcessResultScheduled)
						{
							IsProcessing = false;
						}
					}
				}
			});
		}

		private bool _disposed;
		public void Dispose()
		{
			Dispose(disposing: true);
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// The flag makes repeat calls do nothing; it is set only for the disposing path, which
		/// releases the timer and the current token source.
		/// </summary>
		protected virtual void Dispose(bool disposing)
		{
			if (_disposed)
			{
				return;
			}


			if (!disposing) return;
			_disposed = true;
			_timer.Dispose();
			_cancellationTokenSource.Dispose();
		}
	}
}
