namespace VideoOS.Mobile.SDK.Server
{
    /// <summary>
    /// Class to handle the IVideo/IVideoSub binding. See Pull API documentation. The purpose is to handle the TCP type binding internals.
    /// </summary>
    public class VideoPullProxy : IVideo
    {
        private readonly IVideo _video;
        private readonly IVideoSub _videoSub;

        /// <summary>
        /// Bind the two interfaces.
        /// </summary>
        /// <param name="video">IVideo interface.</param>
        /// <param name="videoSub">IVideoSub interface.</param>
        public VideoPullProxy(IVideo video, IVideoSub videoSub)
        {
            _video = video;
            _videoSub = videoSub;
            // This proxy replaces any NewFrame handler already set on the wrapped video.
            _video.NewFrame = OnVideoFrame;
        }

        private void OnVideoFrame(VideoFrame frame)
        {
            if (NewFrame != null)
                NewFrame(frame);
            // Requests the next frame only after the current one is handled, so frames are pulled
            // one at a time.
            _videoSub.GetNextFrame();
        }

        /// <summary>
        /// Callback for new video frames.
        /// </summary>
        public OnVideoFrame NewFrame { get; set; }
    }
}
