namespace VideoOS.Mobile.Server.Service.VideoSource
{
    /// <summary>
    /// The interface describes a transcoding settings
    /// </summary>
    public interface IRsTranscodedVideo
    {
        /// <summary>
        /// Start changing the transcoding reconfiguration session.
        /// </summary>
        void BeginParamsChange();

        /// <summary>
        /// Set the target horizontal and vertical sizes for a clip.
        /// </summary>
        void SetWidthHeight(int width, int height);

        /// <summary>
        /// Set the target left, top, width and height for a single clip.
        /// </summary>
        /// <param name="left">The X offset of the clip relatively to the original smaple.</param>
        /// <param name="top">The Y offset of the clip relatively to the original smaple.</param>
        /// <param name="width">Width of the clip.</param>
        /// <param name="height">Height of the clip.</param>
        void SetCropping(double left, double top, double width, double height);

        /// <summary>
        /// Set the target image quality.
        /// </summary>
        void SetQuality(int quality);

        /// <summary>
        /// Set target framerate.
        /// </summary>
        /// <param name="fps">Target FPS(milliFPS).</param>
        void SetFPS(int fps);

        /// <summary>
        /// Set custom data.
        /// </summary>
        void SetCustomData(object data);

        /// <summary>
        /// Accept and cancel parameters change.
        /// </summary>
        void EndParamsChange();
    }
}
