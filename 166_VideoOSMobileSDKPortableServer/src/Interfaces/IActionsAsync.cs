using System;
using VideoOS.Mobile.Portable.VideoChannel.Params;
using VideoOS.Mobile.SDK.Portable.Server.Base.CommandResults;

namespace VideoOS.Mobile.SDK.Portable.Server.Interfaces
{
    /// <summary>
    /// This interface allows asynchronous access to actions
    /// </summary>
    public interface IActionsAsync
    {
        /// <summary>
        /// Get list of actions, the logged in user has access to
        /// 
        /// Responds with GetActionsResponse - gets all actions
        /// </summary>
        /// <param name="actionsParams">Parameters containing actions request</param>
        /// <param name="onSuccess">Called if request successful</param>
        /// <param name="onFail">Called if request failed</param>
        /// <returns>Async result</returns>
        IAsyncResult GetActions(OutputsEventsParams actionsParams,
            OnResponse<GetActionsResponse> onSuccess = null,
            OnResponse<GetActionsResponse> onFail = null);

        /// <summary>
        /// Activate action
        /// 
        /// Responds with BaseCommandResponse - basic response
        /// </summary>
        /// <param name="activateParams">Parameters containing action to activate</param>
        /// <param name="onSuccess">Called if request successful</param>
        /// <param name="onFail">Called if request failed</param>
        /// <returns>Async result</returns>
        IAsyncResult ActivateAction(ActivateParams activateParams,
            OnResponse<BaseCommandResponse> onSuccess = null,
            OnResponse<BaseCommandResponse> onFail = null);
    }
}
