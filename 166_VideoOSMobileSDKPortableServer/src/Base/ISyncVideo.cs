using VideoOS.Mobile.Portable.VideoChannel.Params;

namespace VideoOS.Mobile.SDK.Portable.Server.Base
{
    /// <summary>
    /// Interface for Sync Video
    /// </summary>
    public interface ISyncVideo
    {
        /// <summary>
        /// Change the streaming setup for an active connection
        /// </summary>
        bool ChangeStream(VideoParams tVideoParams, System.TimeSpan timeout);

        /// <summary>
        /// Control the Carousel to show the next, previous or a specific item
        /// </summary>
        bool ControlCarousel(CarouselParams carouselParams, System.TimeSpan timeout);

        /// <summary>
        /// Pause the stream connection
        /// </summary>
        [System.Obsolete]
        bool PauseStream(System.TimeSpan timeout);

        /// <summary>
        /// Resume the stream connection after a pause
        /// </summary>
        [System.Obsolete]
        bool ResumeStream(System.TimeSpan timeout);

        /// <summary>
        /// Request that the next frame is sent from the server
        /// </summary>
        [System.Obsolete]
        bool RequestNextFrame(System.TimeSpan timeout);
    }
}
