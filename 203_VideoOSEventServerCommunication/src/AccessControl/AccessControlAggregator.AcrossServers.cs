using System.Collections.Generic;
using System.Threading.Tasks;
using VideoOS.EventServer.Shared.Aggregation;
using VideoOS.Platform;
using VideoOS.Platform.AccessControl.Internal.Data;

namespace VideoOS.EventServer.Communication.AccessControl
{
	/// <summary>
	/// Aggregates Access Control queries across multiple servers.
	/// The same query is sent to each server and the per-server results are collected.
	/// </summary>
	public partial class AccessControlAggregator
	{
		/// <summary>
		/// Searches credential holders across multiple servers.
		/// </summary>
		public async Task<AggregationResult<ServerId, SearchCredentialHoldersResp>> SearchCredentialHoldersAcrossServersAsync(
			IEnumerable<ServerId> serverIds,
			SearchCredentialHoldersParams parameters)
		{
			// ConfigureAwait(false) lets the continuation run without the caller's synchronization
			// context, which matters when a WCF or UI thread awaits this.
			return await AggregationHelper.AggregateAsync(serverIds, serverId => 
				GetClient(serverId).SearchCredentialHoldersAsync(parameters)).ConfigureAwait(false);
		}

		/// <summary>
		/// Gets downtimes across multiple servers.
		/// </summary>
		public async Task<AggregationResult<ServerId, GetDowntimesResp>> GetDowntimesAcrossServersAsync(
			IEnumerable<ServerId> serverIds,
			GetDowntimesParams parameters)
		{
			return await AggregationHelper.AggregateAsync(serverIds, serverId => 
				GetClient(serverId).GetDowntimesAsync(parameters)).ConfigureAwait(false);
		}

		/// <summary>
		/// Gets access control systems across multiple servers.
		/// </summary>
		public async Task<AggregationResult<ServerId, GetAccessControlSystemsResp>> GetAccessControlSystemsAcrossServersAsync(
			IEnumerable<ServerId> serverIds,
			GetAccessControlSystemsParams parameters)
		{
			return await AggregationHelper.AggregateAsync(serverIds, serverId => 
				GetClient(serverId).GetAccessControlSystemsAsync(parameters)).ConfigureAwait(false);
		}

		/// <summary>
		/// Executes a command on at most one server.
		/// </summary>
		public async Task<AggregationResult<ServerId, ExecuteCommandResp>> ExecuteCommandAcrossServersAsync(
			IEnumerable<ServerId> serverIds,
			ExecuteCommandParams parameters)
		{
			// Runs before any request is sent, so a call naming two or more servers is refused
			// without the command reaching any of them. CheckAtMostOneServer itself is not shown,
			// so how it refuses is not stated here.
			CheckAtMostOneServer(serverIds);
			// The same parameters object is handed to every per-server call, so each server
			// receives an identical query and answers are keyed by ServerId in the
			// AggregationResult.
			return await AggregationHelper.AggregateAsync(serverIds, serverId => 
				GetClient(serverId).ExecuteCommandAsync(parameters)).ConfigureAwait(false);
		}

		/// <summary>
		/// Gets states from at most one server.
		/// </summary>
		public async Task<AggregationResult<ServerId, GetStatesResp>> GetStatesAcrossServersAsync(
			IEnumerable<ServerId> serverIds,
			GetStatesParams parameters)
		{
			// Same single-server guard as for commands; states are only gathered from one server.
			CheckAtMostOneServer(serverIds);
			return await AggregationHelper.AggregateAsync(serverIds, serverId => 
				GetClient(serverId).GetStatesAsync(parameters)).ConfigureAwait(false);
		}

		/// <summary>
		/// Gets credential holders from at most one server.
		/// </summary>
		public async Task<AggregationResult<ServerId, GetCredentialHoldersResp>> GetCredentialHoldersAcrossServersAsync(
			IEnumerable<ServerId> serverIds,
			GetCredentialHoldersParams parameters)
		{
			// Lookups of specific credential holders are limited to one server, while searches
			// above may span several.
			CheckAtMostOneServer(serverIds);
			return await AggregationHelper.AggregateAsync(serverIds, serverId => 
				GetClient(serverId).GetCredentialHoldersAsync(parameters)).ConfigureAwait(false);
		}
	}
}
