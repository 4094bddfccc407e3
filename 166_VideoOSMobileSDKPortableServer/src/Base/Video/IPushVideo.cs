namespace VideoOS.Mobile.SDK.Portable.Server.Base.Video
{
    /// <summary>
    /// QueueSize is read-only; callers can only change the MaxQueueSize limit.
    /// </summary>
    public interface IPushVideo
    {
        /// <summary>
        /// Queue size
        /// </summary>
        int QueueSize { get; }

        /// <summary>
        /// Max configured queue size
        /// </summary>
        int MaxQueueSize { get; set; }
    }
}
