using System;

namespace VideoOS.Mobile.SDK.Server
{
    /// <summary>
    /// Synchronous message handling for playback commands.
    /// </summary>
    public interface ISyncPlayback
    {
        /// <summary>
        /// Change the current video playback command based on changed PlaybackParams request attributes.
        /// This allows for rapid playback changes in a PTZ application or channel switching.
        /// </summary>
        /// <param name="tPlaybackParams">Requested playback changes as part of the REST call.</param>
        /// <param name="timeout">How long operation has to go.</param>
        /// <returns>Was the change successful.</returns>
        bool ChangePlayback(VideoChannel.PlaybackParams tPlaybackParams, TimeSpan timeout);
    }
}
