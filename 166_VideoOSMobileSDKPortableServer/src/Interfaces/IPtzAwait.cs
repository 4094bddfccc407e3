using System;
using System.Threading.Tasks;

using VideoOS.Mobile.Portable.VideoChannel.Params;
using VideoOS.Mobile.SDK.Portable.Server.Base.CommandResults;

namespace VideoOS.Mobile.SDK.Portable.Server.Interfaces
{
    /// <summary>
    /// Task-based form of the pan-tilt-zoom commands. Each call carries its own timeout. Presets
    /// are requested by camera id alone, so the camera must already be known to the caller.
    /// </summary>
    public interface IPtzAwait
    {
        /// <summary>
        /// Command for controlling ptz camera.
        /// </summary>
        /// <param name="ptzParams">Ptz parameters.</param>
        /// <param name="timeout">Break execution after timeout elapse.</param>
        /// <returns>BaseCommandResponse.</returns>
        Task<BaseCommandResponse> ControlPtzAsync(PtzParams ptzParams, TimeSpan timeout);

        /// <summary>
        /// Command for getting Ptz presets.
        /// </summary>
        /// <param name="cameraId">Id of the camera.</param>
        /// <param name="timeout">Break execution after timeout elapse.</param>
        /// <returns>GetPtzPresetsResponse.</returns>
        Task<GetPtzPresetsResponse> GetPtzPresetsAsync(Guid cameraId, TimeSpan timeout);
    }
}
