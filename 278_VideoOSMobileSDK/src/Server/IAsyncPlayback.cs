using System;

namespace VideoOS.Mobile.SDK.Server
{
    /// <summary>
    /// Asynchronous message handling for sync playback commands. See IAsyncModeCallback for information about
    /// how to processes commands that is sent asyncronously.
    /// </summary>
    public interface IAsyncPlayback
    {
        /// <summary>
        /// Use with ISyncPlayback.ChangePlayback
        /// </summary>
        IAsyncResult ChangePlayback(VideoChannel.PlaybackParams tPlaybackParams);
    }
}
