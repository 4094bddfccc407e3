using System;

using VideoOS.Mobile.Portable.VideoChannel.Params;
using VideoOS.Mobile.SDK.Portable.Server.Base.CommandResults;

namespace VideoOS.Mobile.SDK.Portable.Server.Interfaces
{
    /// <summary>
    /// The async interface.
    /// </summary>
    public interface IPtzAsync
    {
        /// <summary>
        /// Command for controlling Ptz camera.
        /// </summary>
        /// <param name="ptzParams">Ptz parameters.</param>
        /// <param name="onSuccess">The on success action.</param>
        /// <param name="onFail">The on fail action.</param>
        /// <returns>IAsyncResult.</returns>
        IAsyncResult ControlPtz(PtzParams ptzParams,
            OnResponse<BaseCommandResponse> onSuccess = null,
            OnResponse<BaseCommandResponse> onFail = null);

        /// <summary>
        /// Command for getting Ptz presets.
        /// </summary>
        /// <param name="cameraId">Camera id.</param>
        /// <param name="onSuccess">The on success action.</param>
        /// <param name="onFail">The on fail action.</param>
        /// <returns>IAsyncResult.</returns>
        IAsyncResult GetPtzPresets(Guid cameraId, 
            OnResponse<GetPtzPresetsResponse> onSuccess = null,
            OnResponse<GetPtzPresetsResponse>  onFail = null);
    }
}
