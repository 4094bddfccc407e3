/*
 * Fans four access control system operations (cancel fetch, get, set and delete) out to a set of
 * event servers and gathers the responses into an AggregationResult keyed by ServerId. Each method
 * builds a lambda that passes one shared parameters object to the client that GetClient returns
 * for a server id. Combining the per-server results is left to AggregationHelper.AggregateAsync.
 */
using VideoOS.EventServer.Shared.Aggregation;
using VideoOS.Platform;
using VideoOS.Platform.AccessControl.Plugin;
using VideoOS.EventServer.Communication.AccessControl.Client;
using System.Collections.Generic;
using System.Linq;
using System;
using System.Threading.Tasks;
using VideoOS.Platform.AccessControl.Internal.Data;

namespace VideoOS.EventServer.Communication.AccessControl
{
	public partial class AccessControlAggregator
    {
        /// <summary>
        /// Cancels a pending configuration fetch. The same parameters instance goes to every
        /// per-server call.
        /// </summary>
        public async Task<AggregationResult<ServerId, CancelFetchAccessControlSystemConfigurationResp>> AggregateCancelFetchAccessControlSystemConfigurationAsync(IEnumerable<ServerId> serverIds, CancelFetchAccessControlSystemConfigurationParams parameters)
        {
            // ConfigureAwait(false) lets the continuation run off the caller's synchronization
            // context, which avoids deadlocks when a caller blocks on the task.
            return await AggregationHelper.AggregateAsync(serverIds, (serverId) => GetClient(serverId).CancelFetchAccessControlSystemConfigurationAsync(parameters)).ConfigureAwait(false);
        }

        /// <summary>
        /// Each returned configuration stays keyed by the ServerId that produced it.
        /// </summary>
        public async Task<AggregationResult<ServerId, GetAccessControlSystemConfigurationResp>> AggregateGetAccessControlSystemConfigurationAsync(IEnumerable<ServerId> serverIds, GetAccessControlSystemConfigurationParams parameters)
        {
            return await AggregationHelper.AggregateAsync(serverIds, (serverId) => GetClient(serverId).GetAccessControlSystemConfigurationAsync(parameters)).ConfigureAwait(false);
        }

        /// <summary>
        /// Sends one configuration unchanged to every server id the lambda receives.
        /// </summary>
        public async Task<AggregationResult<ServerId, SetAccessControlSystemConfigurationResp>> AggregateSetAccessControlSystemConfigurationAsync(IEnumerable<ServerId> serverIds, SetAccessControlSystemConfigurationParams parameters)
        {
            return await AggregationHelper.AggregateAsync(serverIds, (serverId) => GetClient(serverId).SetAccessControlSystemConfigurationAsync(parameters)).ConfigureAwait(false);
        }

        /// <summary>
        /// Deletes the access control system through each server's client. The result holds one
        /// entry per server id.
        /// </summary>
        public async Task<AggregationResult<ServerId, DeleteAccessControlSystemResp>> AggregateDeleteAccessControlSystemAsync(IEnumerable<ServerId> serverIds, DeleteAccessControlSystemParams parameters)
        {
            return await AggregationHelper.AggregateAsync(serverIds, (serverId) => GetClient(serverId).DeleteAccessControlSystemAsync(parameters)).ConfigureAwait(false);
        }

    }
}
