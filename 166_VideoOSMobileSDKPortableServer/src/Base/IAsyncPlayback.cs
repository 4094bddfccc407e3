using VideoOS.Mobile.Portable.VideoChannel.Params;

namespace VideoOS.Mobile.SDK.Portable.Server.Base
{
    /// <summary>
    /// Changes a playback stream that is already running.
    /// </summary>
    public interface IAsyncPlayback
    {
        /// <summary>
        /// ChangePlayback manipulates an already running playback stream.
        /// PLease reffer to the VMS port documentation for detail.
        /// </summary>
        /// <param name="tPlaybackParams"> Reference to playback settings. </param>
        /// <param name="onResponse"> The callback method to be called once the result becomes available. </param>
        /// <returns>
        /// The result object that may be waited on to be sure the command has completed successfully.
        /// </returns>
        System.IAsyncResult ChangePlayback(PlaybackParams tPlaybackParams, OnResponse onResponse = null);
    }
}
