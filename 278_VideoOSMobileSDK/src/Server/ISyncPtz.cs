using System;

namespace VideoOS.Mobile.SDK.Server
{
    /// <summary>
    /// Synchronous message handling for ptz commands.
    /// </summary>
    public interface ISyncPtz
    {
        /// <summary>
        /// This operation sends a pan, tilt, or zoom (PTZ) command to a camera. Refer to your camera's documentation
        /// to determine which PTZ operations that are available for you to use.
        /// </summary>
        /// <param name="tPtzParams">PTZ parameters.</param>
        /// <param name="timeout">How long operation has to go.</param>
        /// <returns>If successful state change.</returns>
        bool DoPtz(VideoChannel.PtzParams tPtzParams, TimeSpan timeout);

        /// <summary>
        /// Returns the presets of a camera that supports presets.
        /// </summary>
        /// <param name="timeout">How long operation has to go.</param>
        /// <returns>PTZ presets.</returns>
        GetPtzPresetsResponse GetPtzPresets(TimeSpan timeout);
    }
}
