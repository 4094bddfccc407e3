using VideoOS.Mobile.SDK.Portable.Server.Base.Connection;

namespace VideoOS.Mobile.SDK.Portable.Server.Base
{
    /// <summary>
    /// Interface for Sync Actions
    /// </summary>
    public interface ISyncActions
    {
        /// <summary>
        /// Return list of available camera Outputs and events that can be triggered on the server.
        /// </summary>
        GetActionsResponse GetActions(VideoOS.Mobile.Portable.VideoChannel.Params.OutputsEventsParams actionsParams, System.TimeSpan timeout);

        /// <summary>
        /// Activate Output or event on the server.
        /// </summary>
        bool ActivateAction(VideoOS.Mobile.Portable.VideoChannel.Params.ActivateParams activateParams, System.TimeSpan timeout);
    }
}
