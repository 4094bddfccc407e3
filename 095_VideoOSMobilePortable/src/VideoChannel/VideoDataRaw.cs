using VideoOS.Mobile.Portable.VideoChannel.Params;

namespace VideoOS.Mobile.Portable.VideoChannel
{
    /// <summary>
    /// VideoData class conainst video info
    /// </summary>
    public class VideoDataRaw : StreamData, IVideoDataRaw
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public VideoDataRaw()
        {
        }

        ///<summary>
        /// Raw, uncompressed video data of this frame
        /// </summary>
        public RawVideoData RawVideo { get; set; }
    }
}
