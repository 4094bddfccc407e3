using VideoOS.Mobile.Portable.VideoChannel.Params;
using VideoOS.Mobile.SDK.Portable.Server.Base.Connection;

namespace VideoOS.Mobile.SDK.Portable.Server.Base
{
    /// <summary>
    /// Interface for Async Video
    /// </summary>
    public interface IAsyncVideo
    {
        /// <summary>
        /// Change the streaming setup for an active connection
        /// </summary>
        System.IAsyncResult ChangeStream(VideoParams tVideoParams, OnResponse onResponse = null);

        /// <summary>
        /// Control the Carousel to show the next, previous or a specific item
        /// </summary>
        System.IAsyncResult ControlCarousel(CarouselParams carouselParams, OnResponse onResponse = null);

        /// <summary>
        /// Pause the stream connection
        /// </summary>
        [System.Obsolete("Not supported - please do not use this method", false)]
        System.IAsyncResult PauseStream(OnResponse onResponse = null);

        /// <summary>
        /// Resume the stream connection after a pause
        /// </summary>
        [System.Obsolete("Not supported - please do not use this method", false)]
        System.IAsyncResult ResumeStream(OnResponse onResponse = null);

        /// <summary>
        /// Request that the next frame is sent from the server
        /// </summary>
        [System.Obsolete("Not supported - please do not use this method", false)]
        System.IAsyncResult RequestNextFrame(OnResponse onResponse = null);
    }

}
