using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

using VideoOS.EventServer.Shared.Aggregation;
using VideoOS.Platform;
using VideoOS.Platform.AccessControl.Internal.Data;

namespace VideoOS.Mobile.Server.Service.AccessControl
{
	/// <summary>
	/// AccessControlAggregator handles aggregation of AccessControl requests to EventServers. This aggregation works by collecting AccessControl requests from a single user to multiple
	/// EventServers. It also contains aggregation of requests initiated by a ExecuteCommand request. 
	/// </summary>
	internal class AccessControlAggregator: EventServer.Communication.AccessControl.AccessControlAggregator 
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="AccessControlAggregator"/> class.
		/// </summary>
		/// <param name="manager">AccessControl client manager.</param>
		public AccessControlAggregator(AccessControlClientManager manager) : base(manager)
		{
		}

		/// <summary>
		/// Request to the given Event Servers to execute a custom command (usually defined in a plugin/DRARIVEL component).
		/// </summary>
		/// <param name="serverIds">The collection of recorders to forward the call to.</param>
		/// <param name="parameters">Parameters containing filters and drill down data for narrowing down the executed command.</param>
		/// <param name="userContext">The user context represents a particular user/user session. Used for some multi user connection requests.</param>
		/// <returns>An awaitable task that will contain the result of the execution.</returns>
		public async Task<AggregationResult<ServerId, ExecuteCommandResp>> AggregateExecuteCommandAsync(IEnumerable<ServerId> serverIds, ExecuteCommandParams parameters, UserContext userContext)
		{
			// This is a base-class guard on the server list, called before any client is used.
			CheckAtMostOneServer(serverIds);
			return await AggregationHelper.AggregateAsync(
				serverIds,
				async serverId =>
				{
					EventServer.Communication.AccessControl.AccessControlClient client = GetClient(serverId);
					// Only multi-user token clients can act on behalf of a specific user session.
					// Other clients run the command under their own connection.
					if ((client as AccessControlMultiUserClientToken) is AccessControlMultiUserClientToken)
					{
						return await (client as AccessControlMultiUserClientToken).ExecuteCommandAsync(parameters, userContext).ConfigureAwait(continueOnCapturedContext: false);
					}
					// ConfigureAwait(false) avoids resuming on a captured context, so callers
					// blocking on this task do not deadlock.
					return await client.ExecuteCommandAsync(parameters).ConfigureAwait(continueOnCapturedContext: false);
				})
				.ConfigureAwait(false);
		}
	}
}
