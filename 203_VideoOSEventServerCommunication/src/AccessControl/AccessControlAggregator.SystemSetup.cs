using System.Collections.Generic;
using System.Threading.Tasks;

using VideoOS.EventServer.Shared.Aggregation;
using VideoOS.Platform;
using VideoOS.Platform.AccessControl.Internal.Data;

namespace VideoOS.EventServer.Communication.AccessControl
{
    // ReSharper disable once UnusedMember.Global
    /// <summary>
    /// Helper class for aggregating client requests from multiple servers
    /// </summary>
    public partial class AccessControlAggregator
    {
        /// <summary>
        /// Aggregate CreateAccessControlSystem
        /// </summary>
        /// <param name="serverIds">List of servers to aggregate from</param>
        /// <param name="parameters">Parameters</param>
        /// <returns>Aggregation results</returns>
        public async Task<AggregationResult<ServerId ,CreateAccessControlSystemResp>> AggregateCreateAccessControlSystemAsync(IEnumerable<ServerId> serverIds, CreateAccessControlSystemParams parameters)
        {
            // CheckAtMostOneServer runs before any client call, so a request naming several
            // servers is refused before anything reaches a server; the aggregation below then
            // covers zero or one server.
            CheckAtMostOneServer(serverIds);
            // ConfigureAwait(false) keeps the continuation off the caller's synchronization
            // context, so a caller that blocks on the returned task does not deadlock waiting for
            // that context.
            return await AggregationHelper.AggregateAsync(serverIds, serverId => GetClient(serverId).CreateAccessControlSystemAsync(parameters)).ConfigureAwait(false);
        }
        /// <summary>
        /// Aggregate GetAccessControlPluginIcons
        /// </summary>
        /// <param name="serverIds">List of servers to aggregate from</param>
        /// <param name="parameters">Parameters</param>
        /// <returns>Aggregation results</returns>
        public async Task<AggregationResult<ServerId ,GetAccessControlPluginIconsResp>> AggregateGetAccessControlPluginIconsAsync(IEnumerable<ServerId> serverIds, GetAccessControlPluginIconsParams parameters)
        {
            // The same single-server check applies even though fetching icons only reads data;
            // every method in this class keeps the rule that a request targets at most one server.
            CheckAtMostOneServer(serverIds);
            // The result stays keyed by ServerId, so callers read the one entry by id, not by
            // position.
            return await AggregationHelper.AggregateAsync(serverIds, serverId => GetClient(serverId).GetAccessControlPluginIconsAsync(parameters)).ConfigureAwait(false);
        }
        /// <summary>
        /// Aggregate GetAccessControlPluginCategories
        /// </summary>
        /// <param name="serverIds">List of servers to aggregate from</param>
        /// <param name="parameters">Parameters</param>
        /// <returns>Aggregation results</returns>
        public async Task<AggregationResult<ServerId ,GetAccessControlPluginCategoriesResp>> AggregateGetAccessControlPluginCategoriesAsync(IEnumerable<ServerId> serverIds, GetAccessControlPluginCategoriesParams parameters)
        {
            CheckAtMostOneServer(serverIds);
            return await AggregationHelper.AggregateAsync(serverIds, serverId => GetClient(serverId).GetAccessControlPluginCategoriesAsync(parameters)).ConfigureAwait(false);
        }
        /// <summary>
        /// Aggregate ValidateAccessControlSystemProperties
        /// </summary>
        /// <param name="serverIds">List of servers to aggregate from</param>
        /// <param name="parameters">Parameters</param>
        /// <returns>Aggregation results</returns>
        public async Task<AggregationResult<ServerId ,ValidateAccessControlSystemPropertiesResp>> AggregateValidateAccessControlSystemPropertiesAsync(IEnumerable<ServerId> serverIds, ValidateAccessControlSystemPropertiesParams parameters)
        {
            // Validation goes to the one target server only, so the answer reflects that server's
            // plugin and no other.
            CheckAtMostOneServer(serverIds);
            return await AggregationHelper.AggregateAsync(serverIds, serverId => GetClient(serverId).ValidateAccessControlSystemPropertiesAsync(parameters)).ConfigureAwait(false);
        }
        /// <summary>
        /// Aggregate SetCredentialHolderImage
        /// </summary>
        /// <param name="serverIds">List of servers to aggregate from</param>
        /// <param name="parameters">Parameters</param>
        /// <returns>Aggregation results</returns>
        public async Task<AggregationResult<ServerId ,SetCredentialHolderImageResp>> AggregateSetCredentialHolderImageAsync(IEnumerable<ServerId> serverIds, SetCredentialHolderImageParams parameters)
        {
            // The image reaches at most one server here, so the credential holder is updated on
            // that server alone and no other server gets a copy.
            CheckAtMostOneServer(serverIds);
            return await AggregationHelper.AggregateAsync(serverIds, serverId => GetClient(serverId).SetCredentialHolderImageAsync(parameters)).ConfigureAwait(false);
        }
        /// <summary>
        /// Aggregate ValidateUserCredentials
        /// </summary>
        /// <param name="serverIds">List of servers to aggregate from</param>
        /// <param name="parameters">Parameters</param>
        /// <returns>Aggregation results</returns>
        public async Task<AggregationResult<ServerId ,ValidateUserCredentialsResp>> AggregateValidateUserCredentialsAsync(IEnumerable<ServerId> serverIds, ValidateUserCredentialsParams parameters)
        {
            CheckAtMostOneServer(serverIds);
            // The same parameters object is passed unchanged to the client for the selected
            // server; this method adds no checks of its own on the credentials.
            return await AggregationHelper.AggregateAsync(serverIds, serverId => GetClient(serverId).ValidateUserCredentialsAsync(parameters)).ConfigureAwait(false);
        }
    }
}
