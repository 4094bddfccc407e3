namespace VideoOS.Platform.Data
{
    /// <summary>
    /// Interface that is implemented for the VideoOS.Platform.Data.ThumbnailQueue class that provides access to the internal information.
    /// The interface is marked public but could be changed without future notice.
    /// </summary>
    public interface IThumbnailQueueDiagnostics
    {
        /// <summary>
        /// Max number of request that pr. VideoSource that can be in the queue.
        /// </summary>
        int MaxConcurrentRequests { get; }

        /// <summary>
        /// This is the time that VideoSources with no requests a kept before the VideoSource is killed and the decoder is returned.
        /// </summary>
        int MaxIdleTimeMillisBeforeVideoSourceCleanup { get; }

        /// <summary>
        /// This is the number of request currently in progress.
        /// </summary>
        int ConcurrentRequests { get; }

        /// <summary>
        /// This is the number of VideoSources that currently has request.
        /// </summary>
        int ActiveVideoSources { get; }

        /// <summary>
        /// This is the number of VideoSources that no longer have requests and are in idle mode.
        /// </summary>
        int IdleVideoSources { get; }

        /// <summary>
        /// This is the total number of VideoSource that are currently kept.
        /// </summary>
        int VideoSources { get; }

        /// <summary>
        /// Internally the idle VideoSources have a request queue that is a list of all the requests that came after the MaxConcurrentRequests for that VideoSource.
        /// </summary>
        int RequestsInQueue { get; }
    }
}
