using System;
using VideoOS.Mobile.Portable.VideoChannel.Params;
using VideoOS.Mobile.SDK.Portable.Server.Base.CommandResults;

namespace VideoOS.Mobile.SDK.Portable.Server.Interfaces
{
    /// <summary>
    /// This interface allows synchronous access to events/actions
    /// </summary>
    public interface IActionsSync
    {
        /// <summary>
        /// Get list of actions, the logged in user has access to
        ///
        /// </summary>
        /// <param name="actionsParams">Parameters containing actions request</param>
        /// <param name="timeout">Request timeout</param>
        /// <returns>Async request identifier and server response containing action data</returns>
        GetActionsResponse GetActions(OutputsEventsParams actionsParams, TimeSpan timeout);

        /// <summary>
        /// Activate action
        /// </summary>
        /// <param name="activateParams">Parameters containing action to activate</param>
        /// <param name="timeout">Request timeout</param>
        /// <returns>Async request identifier and server response containing status for the activate request</returns>
        BaseCommandResponse ActivateAction(ActivateParams activateParams, TimeSpan timeout);
    }
}
