using System;

namespace VideoOS.Mobile.SDK.Server
{
    /// <summary>
    /// Asynchronous message handling for sync video commands. See IAsyncModeCallback for information about
    /// how to processes commands that is sent asyncronously.
    /// </summary>
    public interface IAsyncVideo
    {
        /// <summary>
        /// Use with ISyncVideo.ChangeStream
        /// </summary>
        IAsyncResult ChangeStream(VideoChannel.VideoParams tVideoParams);

        /// <summary>
        /// Use with ISyncVideo.PauseStream
        /// </summary>
        IAsyncResult PauseStream();

        /// <summary>
        /// Use with ISyncVideo.ResumeStream
        /// </summary>
        IAsyncResult ResumeStream();

        /// <summary>
        /// Use with ISyncVideo.RequestNextFrame
        /// </summary>
        IAsyncResult RequestNextFrame();
    }
}
