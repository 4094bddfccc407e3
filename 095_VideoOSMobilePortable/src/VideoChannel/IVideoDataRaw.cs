namespace VideoOS.Mobile.Portable.VideoChannel {
	/// <summary>
	/// IVideoDataRaw interface represents structure carrying single video frame.
	/// </summary>
    public interface IVideoDataRaw : IStreamData{
        /// <summary>
        /// The raw frame payload.
        /// </summary>
        RawVideoData RawVideo { get; }
    }
}
