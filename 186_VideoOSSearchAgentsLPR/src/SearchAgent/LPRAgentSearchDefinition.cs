/*
 * Runs an LPR search across every server that reports an LPR server, one task per server, and
 * blocks until all are done. Each task gets event lines from the result provider using the base
 * search criteria, turns them into result data and raises a results event for that server alone,
 * so results arrive per server, not merged. A filter exception is reported as an invalid-filter
 * error rather than ending the search.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using VideoOS.Common.SearchAgents;
using VideoOS.Common.SearchAgents.SearchExceptions;
using VideoOS.LPR.Common.Communication;
using VideoOS.Platform;
using VideoOS.Platform.Proxy.Alarm;
using VideoOS.Platform.Search;
using VideoOS.Platform.Search.Errors;

namespace VideoOS.SearchAgents.LPR.SearchAgent
{
	public class LPRAgentSearchDefinition : SearchDefinition
	{
		private readonly ISearchResultProvider<EventLine> _searchResultProvider;
		private readonly ISearchResultDataCreator<EventLine> _searchResultDataCreator;

		/// <summary>
		/// Both collaborators are required; null for either throws at construction.
		/// </summary>
		public LPRAgentSearchDefinition(SearchScope searchScope, ISearchResultProvider<EventLine> searchResultProvider, ISearchResultDataCreator<EventLine> searchResultDataCreator) : base(searchScope)
		{
			if (searchResultProvider == null)
			{
				throw new ArgumentNullException(nameof(searchResultProvider));
			}

			_searchResultProvider = searchResultProvider;

			if (searchResultDataCreator == null)
			{
				throw new ArgumentNullException(nameof(searchResultDataCreator));
			}

			_searchResultDataCreator = searchResultDataCreator;
		}

		/// <summary>
		/// ServerId stays null when a server has no FQID.
		/// </summary>
		private static List<ManagementServerSettings> GetLPRServers()
		{
			return ServerReceiver.ServersWithLPRServer()
				.Select(x => new ManagementServerSettings(x.FQID, x.Name, x.FQID?.ServerId))
				.ToList();
		}

		/// <summary>
		/// WaitAll with the token throws OperationCanceledException on cancellation, and a failing
		/// fetch surfaces as an AggregateException, since only filter exceptions are caught inside.
		/// </summary>
		protected override void Search(Guid sessionId, DateTime from, DateTime to, IEnumerable<Item> items, CancellationToken cancellationToken)
		{
			Task.WaitAll(GetLPRServers().Select(serverId =>
				Task.Factory.StartNew(() => FetchDataFromEventServer(serverId, sessionId, from, to, items, cancellationToken), cancellationToken)).ToArray(), cancellationToken);
		}

		private void FetchDataFromEventServer(ManagementServerSettings managementServerSettings, Guid sessionId, DateTime from, DateTime to, IEnumerable<Item> cameras, CancellationToken cancellationToken)
		{
			EventLine[] eventLines = null;
			try
			{
				eventLines = _searchResultProvider.Get(managementServerSettings, base.SearchCriteria, from, to, cameras);
			}
			catch (FilterException fx)
			{
				// The error is raised and eventLines stays null, so this server then returns
				// without results.
				FireErrorOccurredEvent(sessionId, new InvalidFilterSearchError(fx.FilterName, fx.FilterValue));
			}

			if (eventLines == null)
			{
				return;
			}

			var resultItems = _searchResultDataCreator.Create(eventLines, cameras, managementServerSettings).ToList();

			// Cancelled searches and empty results raise no event; a cancelled server's lines are
			// still fetched and converted first.
			if (cancellationToken.IsCancellationRequested || resultItems.Count == 0)
				return;

			FireSearchResultsReadyEvent(sessionId, resultItems);
		}
	}
}
