namespace VideoOS.Mobile.Server.Service.VideoSource
{
    /// <summary>
    /// Represents streaming from remote station streaming server.
    /// </summary>
    internal interface IRsVideo
    {
        /// <summary>
        /// Incoming video data handler.
        /// </summary>
        OnVideoData OnData { get; set; }

        /// <summary>
        /// Incoming event handler.
        /// </summary>
        OnEventData OnEvent { get; set; }

        /// <summary>
        /// Failure handler
        /// </summary>
        OnFailCallback OnFail { get; set; }

        /// <summary>
        /// Gets or sets the IsPaused
        /// </summary>
        bool IsPaused { get; set; }
    }
}
