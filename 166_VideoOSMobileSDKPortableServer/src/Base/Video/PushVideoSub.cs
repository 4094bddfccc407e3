using VideoOS.Mobile.SDK.Portable.Server.Base.Connection;

namespace VideoOS.Mobile.SDK.Portable.Server.Base.Video
{
    /// <summary>
    /// Internal sink for frames queued for upload.
    /// </summary>
    internal interface IPushVideoSub
    {
        /// <summary>
        /// Add a new frame to be send
        /// </summary>
        void SendFrame(PushVideoFrame frame, bool blocking = false);
    }

    /// <summary>
    /// Interface for VideoReconnection
    /// </summary>
    internal interface IVideoReconnection
    {
        /// <summary>
        /// Perform a reconnection
        /// </summary>
        void Reconnect();
    }

    /// <summary>
    /// Interface for PushVideo success
    /// </summary>
    public interface IPushVideoSuccess
    {
        /// <summary>
        /// Called when a frame have been succesfull sent or a faile on sending still occured
        /// </summary>
        OnFrameCompletion SuccessCallback { get; set; }
    }

    /// <summary>
    /// Interface for PushVideo fail
    /// </summary>
    public interface IPushVideoFail
    {
        /// <summary>
        /// When frames is trottled due to bad performance this counter will increase. When good network 0. First frame will be delayed 1 second due to initilization.
        /// </summary>
        long TotalFailCount { get; }

        /// <summary>
        /// Called when a frames has been trottled due to bad performance. All frames before, are sended successful!
        /// </summary>
        OnFrameCompletion FailCallback { get; set; }
    }
}
