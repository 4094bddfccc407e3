namespace VideoOS.Mobile.SDK.Server
{
    /// <summary>
    /// IPushVideo is the SDK interface to pushing video frames to the client.
    /// 
    /// The implementer of this interface is OVER the SDK.
    /// </summary>
    public interface IPushVideo
    {
        /// <summary>
        /// Current frame queue size.
        /// </summary>
        int QueueSize { get; }

        /// <summary>
        /// The desired maximum frames queued at any one time.
        /// </summary>
        int MaxQueueSize { get; set; }

        /// <summary>
        /// Enqueue a frame to send to the client.
        /// </summary>
        /// <param name="frame">Frame to send.</param>
        void EnqueueFrame(PushVideoFrame frame);
    }
}
