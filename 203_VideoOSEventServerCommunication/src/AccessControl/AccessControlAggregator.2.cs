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
        /// Runs one event search across several servers and returns a single merged, sorted page
        /// together with the per-server outcome.
        /// </summary>
        public async Task<SyntheticResponse<GetAccessControlEventsResp>> AggregateGetAccessControlEventsAsync(IEnumerable<ServerId> serverIds, GetAccessControlEventsParams parameters)
        {
            // Sends the same parameters to every server, including Page and PageSize, and waits
            // for all of them before merging.
            var serverResponses = await AggregationHelper.AggregateAsync(serverIds, (serverId) => GetClient(serverId).GetAccessControlEventsAsync(parameters)).ConfigureAwait(false);

            List<AccessControlEventLine> resultList = new List<AccessControlEventLine>();
            // Only proper results are merged; servers that failed are left out of the list but
            // stay visible to the caller through AggregationResult.
            foreach (var response in serverResponses.ProperResults)
                resultList.AddRange(response.Value.Result);
            // Paging is applied only after every server's lines are merged and sorted, so each
            // server must return at least its first (Page + 1) * PageSize lines for the page to be
            // correct. Example: Page 2, PageSize 50 skips the first 100 merged lines and takes the
            // next 50; a short tail yields fewer than 50, and a PageSize of 0 yields an empty
            // page.
            IEnumerable<AccessControlEventLine> resultToSend = AggregateOrderAccessControlEvents(resultList, parameters.SearchOrders).Skip(parameters.Page * parameters.PageSize).Take(parameters.PageSize);

            return new SyntheticResponse<GetAccessControlEventsResp>
            {
                AggregationResult = serverResponses,
                Response = new GetAccessControlEventsResp
                {
                    SearchId = parameters.SearchId,
                    Result = resultToSend.ToArray()
                }
            };
        }

        /// <summary>
        /// Like the plain event search, but also collects each server's downtime data alongside the
        /// events.
        /// </summary>
        public async Task<SyntheticResponse<GetAccessControlEventsWithDowntimesResp>> AggregateGetAccessControlEventsWithDowntimesAsync(IEnumerable<ServerId> serverIds, GetAccessControlEventsWithDowntimesParams parameters)
        {
            var serverResponses = await AggregationHelper.AggregateAsync(serverIds, (serverId) => GetClient(serverId).GetAccessControlEventsWithDowntimesAsync(parameters)).ConfigureAwait(false);

            List<AccessControlEventLine> resultEventList = new List<AccessControlEventLine>();
            List<AccessControlDowntimeData> resultDowntimeDataList = new List<AccessControlDowntimeData>();
            foreach (var response in serverResponses.ProperResults)
            {
                resultEventList.AddRange(response.Value.Result);
                // Downtime data is neither sorted nor paged; every server's entries are returned
                // in full, in the order the servers' results are enumerated.
                resultDowntimeDataList.AddRange(response.Value.DowntimeData);
            }

            // Same merge-then-page rule as the plain event search: paging counts across all
            // servers together, not per server.
            IEnumerable<AccessControlEventLine> resultToSendEvents = AggregateOrderAccessControlEvents(resultEventList, parameters.SearchOrders).Skip(parameters.Page * parameters.PageSize).Take(parameters.PageSize);

            return new SyntheticResponse<GetAccessControlEventsWithDowntimesResp>
            {
                AggregationResult = serverResponses,
                Response = new GetAccessControlEventsWithDowntimesResp
                {
                    SearchId = parameters.SearchId,
                    Result = resultToSendEvents.ToArray(),
                    DowntimeData = resultDowntimeDataList.ToArray()
                }
            };
        }

        /// <summary>
        /// The calls from here on do no merging; each returns the per-server results exactly as
        /// AggregationHelper gathered them, so the caller must inspect each server's outcome
        /// itself.
        /// </summary>
        public async Task<AggregationResult<ServerId, CancelFetchAccessControlSystemConfigurationResp>> AggregateCancelFetchAccessControlSystemConfigurationAsync(IEnumerable<ServerId> serverIds, CancelFetchAccessControlSystemConfigurationParams parameters)
        {
            var serverResponses = await AggregationHelper.AggregateAsync(serverIds, (serverId) => GetClient(serverId).CancelFetchAccessControlSystemConfigurationAsync(parameters)).ConfigureAwait(false);

            return serverResponses;
        }

        public async Task<AggregationResult<ServerId, GetAccessControlSystemConfigurationResp>> AggregateGetAccessControlSystemConfigurationAsync(IEnumerable<ServerId> serverIds, GetAccessControlSystemConfigurationParams parameters)
        {
            var serverResponses = await AggregationHelper.AggregateAsync(serverIds, (serverId) => GetClient(serverId).GetAccessControlSystemConfigurationAsync(parameters)).ConfigureAwait(false);

            return serverResponses;
        }

        public async Task<AggregationResult<ServerId, SetAccessControlSystemConfigurationResp>> AggregateSetAccessControlSystemConfigurationAsync(IEnumerable<ServerId> serverIds, SetAccessControlSystemConfigurationParams parameters)
        {
            // The same configuration is sent to every server in serverIds, so a partial failure
            // leaves servers with different configurations; the result shows which ones took it.
            var serverResponses = await AggregationHelper.AggregateAsync(serverIds, (serverId) => GetClient(serverId).SetAccessControlSystemConfigurationAsync(parameters)).ConfigureAwait(false);

            return serverResponses;
        }

        public async Task<AggregationResult<ServerId, DeleteAccessControlSystemResp>> AggregateDeleteAccessControlSystemAsync(IEnumerable<ServerId> serverIds, DeleteAccessControlSystemParams parameters)
        {
            // Deletion is likewise attempted on every listed server independently; one server
            // failing does not keep the others from deleting.
            var serverResponses = await AggregationHelper.AggregateAsync(serverIds, (serverId) => GetClient(serverId).DeleteAccessControlSystemAsync(parameters)).ConfigureAwait(false);

            return serverResponses;
        }

        public async Task<AggregationResult<ServerId, CreateAccessControlSystemResp>> AggregateCreateAccessControlSystemAsync(IEnumerable<ServerId> serverIds, CreateAccessControlSystemParams parameters)
        {
            var serverResponses = await AggregationHelper.AggregateAsync(serverIds, (serverId) => GetClient(serverId).CreateAccessControlSystemAsync(parameters)).ConfigureAwait(false);

            return serverResponses;
        }

        public async Task<AggregationResult<ServerId, GetAccessControlPluginIconsResp>> AggregateGetAccessControlPluginIconsAsync(IEnumerable<ServerId> serverIds, GetAccessControlPluginIconsParams parameters)
        {
            var serverResponses = await AggregationHelper.AggregateAsync(serverIds, (serverId) => GetClient(serverId).GetAccessControlPluginIconsAsync(parameters)).ConfigureAwait(false);

            return serverResponses;
        }

        public async Task<AggregationResult<ServerId, GetAccessControlPluginCategoriesResp>> AggregateGetAccessControlPluginCategoriesAsync(IEnumerable<ServerId> serverIds, GetAccessControlPluginCategoriesParams parameters)
        {
            var serverResponses = await AggregationHelper.AggregateAsync(serverIds, (serverId) => GetClient(serverId).GetAccessControlPluginCategoriesAsync(parameters)).ConfigureAwait(false);

            return serverResponses;
        }

        public async Task<AggregationResult<ServerId, ValidateAccessControlSystemPropertiesResp>> AggregateValidateAccessControlSystemPropertiesAsync(IEnumerable<ServerId> serverIds, ValidateAccessControlSystemPropertiesParams parameters)
        {
            var serverResponses = await AggregationHelper.AggregateAsync(serverIds, (serverId) => GetClient(serverId).ValidateAccessControlSystemPropertiesAsync(parameters)).ConfigureAwait(false);

            return serverResponses;
        }

        public async Task<AggregationResult<ServerId, SetCredentialHolderImageResp>> AggregateSetCredentialHolderImageAsync(IEnumerable<ServerId> serverIds, SetCredentialHolderImageParams parameters)
        {
            var serverResponses = await AggregationHelper.AggregateAsync(serverIds, (serverId) => GetClient(serverId).SetCredentialHolderImageAsync(parameters)).ConfigureAwait(false);

            return serverResponses;
        }

        public async Task<AggregationResult<ServerId, ValidateUserCredentialsResp>> AggregateValidateUserCredentialsAsync(IEnumerable<ServerId> serverIds, ValidateUserCredentialsParams parameters)
        {
            // Each server validates the credentials on its own, so the caller decides how to
            // combine differing answers.
            var serverResponses = await AggregationHelper.AggregateAsync(serverIds, (serverId) => GetClient(serverId).ValidateUserCredentialsAsync(parameters)).ConfigureAwait(false);

            return serverResponses;
        }
    }
}
