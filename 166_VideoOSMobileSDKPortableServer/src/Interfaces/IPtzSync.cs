using System;

using VideoOS.Mobile.Portable.VideoChannel.Params;
using VideoOS.Mobile.SDK.Portable.Server.Base.CommandResults;

namespace VideoOS.Mobile.SDK.Portable.Server.Interfaces
{
    /// <summary>
    /// The sync interface.
    /// </summary>
    public interface IPtzSync
    {
        /// <summary>
        /// Command for controlling ptz camera.
        /// </summary>
        /// <param name="ptzParams">Ptz parameters.</param>
        /// <param name="timeout">Break execution after timeout elapse.</param>
        /// <returns>BaseCommandResponse.</returns>
        BaseCommandResponse ControlPtz(PtzParams ptzParams, TimeSpan timeout);

        /// <summary>
        /// Command for getting Ptz presets.
        /// </summary>
        /// <param name="cameraId">Id of the camera.</param>
        /// <param name="timeout">Break execution after timeout elapse.</param>
        /// <returns>GetPtzPresetsResponse.</returns>
        GetPtzPresetsResponse GetPtzPresets(Guid cameraId, TimeSpan timeout);
    }
}
