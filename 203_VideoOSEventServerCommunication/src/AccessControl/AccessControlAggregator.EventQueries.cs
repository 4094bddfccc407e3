using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using VideoOS.EventServer.Communication.AccessControl.Client;
using VideoOS.EventServer.Shared.Aggregation;
using VideoOS.Platform;
using VideoOS.Platform.AccessControl.Internal.Data;

namespace VideoOS.EventServer.Communication.AccessControl
{
	/// <summary>
	/// This class allows querying of access control data accross multiple Event Server services in a VMS.
	/// </summary>
	public partial class AccessControlAggregator
	{
		/// <summary>
		/// Get a list of access control events for a number of Event Servers aggregated into a single result.
		/// </summary>
		public async Task<AggregationResult<ServerId, GetAccessControlEventsResp>> GetAccessControlEvents(IEnumerable<ServerId> serverIds, GetAccessControlEventsParams parameters)
		{
			// The same parameters instance is passed to every server's call, so it must not be
			// changed while the aggregation is running. ConfigureAwait(false) lets the
			// continuation run without the caller's synchronization context, which avoids
			// deadlocks when a UI thread blocks on the result.
			return await AggregationHelper.AggregateAsync(serverIds, serverId => GetClient(serverId).GetAccessControlEventsAsync(parameters)).ConfigureAwait(false);
		}

		/// <summary>
		/// Get a list of access control events with downtimes for a number of Event Servers aggregated into a single result.
		/// </summary>
		public async Task<AggregationResult<ServerId, GetAccessControlEventsWithDowntimesResp>> GetAccessControlEventsWithDowntimes(IEnumerable<ServerId> serverIds, GetAccessControlEventsWithDowntimesParams parameters)
		{
			return await AggregationHelper.AggregateAsync(serverIds, serverId => GetClient(serverId).GetAccessControlEventsWithDowntimesAsync(parameters)).ConfigureAwait(false);
		}

		/// <summary>
		/// Get a list of access control events using a paging pattern for a number of Event Servers aggregated into a single result.
		/// </summary>
		public async Task<AggregationResult<ServerId, GetAccessControlEventPageResp>> GetAccessControlEventPage(IEnumerable<ServerId> serverIds, GetAccessControlEventPageParams parameters)
		{
			// Each server gets the same paging parameters and answers with its own page, keyed by
			// its ServerId. Pages are not merged into one global page here, so the caller must
			// combine and order them across servers.
			return await AggregationHelper.AggregateAsync(serverIds, serverId => GetClient(serverId).GetAccessControlEventPageAsync(parameters)).ConfigureAwait(false);
		}

		/// <summary>
		/// Get a list of access control events with downtimes using a paging pattern for a number of Event Servers aggregated into a single result.
		/// </summary>
		public async Task<AggregationResult<ServerId, GetAccessControlEventPageWithDowntimesResp>> GetAccessControlEventPageWithDowntimes(IEnumerable<ServerId> serverIds, GetAccessControlEventPageWithDowntimesParams parameters)
		{
			return await AggregationHelper.AggregateAsync(serverIds, serverId => GetClient(serverId).GetAccessControlEventPageWithDowntimesAsync(parameters)).ConfigureAwait(false);
		}

		/// <summary>
		/// Count the number of access control events for a number of Event Servers aggregated into a single result.
		/// </summary>
		public async Task<AggregationResult<ServerId, GetAccessControlEventCountResp>> GetAccessControlEventCount(IEnumerable<ServerId> serverIds, GetAccessControlEventCountParams parameters)
		{
			// Each server's count is kept as a separate entry under its ServerId. No total is
			// computed here, so a grand total is the caller's sum.
			return await AggregationHelper.AggregateAsync(serverIds, serverId => GetClient(serverId).GetAccessControlEventCountAsync(parameters)).ConfigureAwait(false);
		}

		/// <summary>
		/// Search for CredentialHolders for a number of Event Servers aggregated into a single result.
		/// </summary>
		public async Task<AggregationResult<ServerId, SearchCredentialHoldersResp>> SearchCredentialHolders(IEnumerable<ServerId> serverIds, SearchCredentialHoldersParams parameters)
		{
			// GetClient runs inside the lambda, once for each server, so a client is resolved only
			// for the servers actually listed.
			return await AggregationHelper.AggregateAsync(serverIds, serverId => GetClient(serverId).SearchCredentialHoldersAsync(parameters)).ConfigureAwait(false);
		}
	}
}
