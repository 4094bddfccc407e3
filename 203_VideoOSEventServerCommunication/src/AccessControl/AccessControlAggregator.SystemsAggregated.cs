/*
 * Sends access control system operations to event servers and returns each server's outcome in an
 * AggregationResult keyed by ServerId. The operations are reading and writing configuration,
 * creating and deleting systems, and starting and cancelling a configuration fetch. Every method
 * follows the same order: it passes the server list to CheckAtMostOneServer, then gives the same
 * list to AggregationHelper.AggregateAsync. The lambda it supplies gets one server's client
 * through GetClient and forwards the caller's parameters unchanged.
 */
using System.Threading.Tasks;
using System.Linq;
using System.Collections.Generic;
using System;
using System.Runtime.CompilerServices;
using VideoOS.Platform;
using VideoOS.Platform.AccessControl.Internal.Data;
using VideoOS.EventServer.Shared.Aggregation;
using VideoOS.EventServer.Communication;

namespace VideoOS.EventServer.Communication.AccessControl
{
    using ServerId = VideoOS.Platform.ServerId;

    public partial class AccessControlAggregator
    {
        #region Aggregation methods

        /// <summary>
        /// The lambda captures the single parameters reference, so every server call receives the
        /// same instance.
        /// </summary>
        public async Task<AggregationResult<ServerId, GetAccessControlSystemConfigurationResp>> GetAccessControlSystemConfigurationAggregatedAsync(GetAccessControlSystemConfigurationParams
            parameters, IEnumerable<ServerId> serverIds)
        {
            // This check runs before AggregateAsync is called, so its verdict on the server list
            // comes before any client lookup or remote call.
            AccessControlAggregator.CheckAtMostOneServer(serverIds);

            // ConfigureAwait(false) lets the method resume without the caller's synchronization
            // context, which avoids deadlocks when a caller blocks on the returned task.
            return await AggregationHelper.AggregateAsync(serverIds, serverId =>
                this.GetClient(serverId).GetAccessControlSystemConfigurationAsync(parameters)).ConfigureAwait(false);
        }

        /// <summary>
        /// The write has the same shape as the read, so any change to the check or to the
        /// aggregation pattern must be repeated in all six methods.
        /// </summary>
        public async Task<AggregationResult<ServerId, SetAccessControlSystemConfigurationResp>> SetAccessControlSystemConfigurationAggregatedAsync(SetAccessControlSystemConfigurationParams
            parameters, IEnumerable<ServerId> serverIds)
        {
            AccessControlAggregator.CheckAtMostOneServer(serverIds);

            return await AggregationHelper.AggregateAsync(serverIds, serverId =>
                this.GetClient(serverId).SetAccessControlSystemConfigurationAsync(parameters)).ConfigureAwait(false);
        }

        public async Task<AggregationResult<ServerId, DeleteAccessControlSystemResp>> DeleteAccessControlSystemAggregatedAsync(DeleteAccessControlSystemParams
            parameters, IEnumerable<ServerId> serverIds)
        {
            AccessControlAggregator.CheckAtMostOneServer(serverIds);

            return await AggregationHelper.AggregateAsync(serverIds, serverId =>
                this.GetClient(serverId).DeleteAccessControlSystemAsync(parameters)).ConfigureAwait(false);
        }

        public async Task<AggregationResult<ServerId, CreateAccessControlSystemResp>> CreateAccessControlSystemAggregatedAsync(CreateAccessControlSystemParams
            parameters, IEnumerable<ServerId> serverIds)
        {
            AccessControlAggregator.CheckAtMostOneServer(serverIds);

            return await AggregationHelper.AggregateAsync(serverIds, serverId =>
                this.GetClient(serverId).CreateAccessControlSystemAsync(parameters)).ConfigureAwait(false);
        }

        /// <summary>
        /// This starts a configuration fetch whose counterpart,
        /// CancelFetchAccessControlSystemConfigurationAggregatedAsync, is routed through the same
        /// server-count check.
        /// </summary>
        public async Task<AggregationResult<ServerId, StartFetchAccessControlSystemConfigurationResp>> StartFetchAccessControlSystemConfigurationAggregatedAsync(StartFetchAccessControlSystemConfigurationParams
            parameters, IEnumerable<ServerId> serverIds)
        {
            AccessControlAggregator.CheckAtMostOneServer(serverIds);

            return await AggregationHelper.AggregateAsync(serverIds, serverId =>
                this.GetClient(serverId).StartFetchAccessControlSystemConfigurationAsync(parameters)).ConfigureAwait(false);
        }

        /// <summary>
        /// The cancel request goes through GetClient for each listed server, like the start
        /// request.
        /// </summary>
        public async Task<AggregationResult<ServerId, CancelFetchAccessControlSystemConfigurationResp>> CancelFetchAccessControlSystemConfigurationAggregatedAsync(CancelFetchAccessControlSystemConfigurationParams
            parameters, IEnumerable<ServerId> serverIds)
        {
            AccessControlAggregator.CheckAtMostOneServer(serverIds);

            return await AggregationHelper.AggregateAsync(serverIds, serverId =>
                this.GetClient(serverId).CancelFetchAccessControlSystemConfigurationAsync(parameters)).ConfigureAwait(false);
        }

        #endregion

    }
}
