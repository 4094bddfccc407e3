/*
 * Validates user credentials by sending the same parameters to each given server through the
 * shared aggregation helper, and gathers every server's response into one result keyed by server
 * id.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using VideoOS.Platform;
using VideoOS.Platform.AccessControl.Internal.Data;
using VideoOS.EventServer.Shared.Aggregation;

namespace VideoOS.EventServer.Communication.AccessControl {
    public partial class AccessControlAggregator {
        public async Task<AggregationResult<ServerId, ValidateUserCredentialsResp>> AggregateAsyncValidateUserCredentialsAsync(IEnumerable<ServerId> serverIds, ValidateUserCredentialsParams parameters) {
            CheckAtMostOneServer(serverIds);
            // ConfigureAwait(false) lets the rest of the method continue without going back to the
            // caller's synchronization context.
            return await AggregationHelper.AggregateAsync(serverIds,
                serverId => GetInterface(serverId).ExecuteAsync(null, parameters)).ConfigureAwait(false);
        }
    }
}
