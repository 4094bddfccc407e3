using VideoOS.Common.Integration.Media;

namespace VideoOS.Common.Media
{
    /// <summary>
    /// Basic information about a video frame.
    /// </summary>
    public class VideoFrameJpegInfo
    {
        /// <summary>
        /// Gets a value indicating whether frame is a jpeg.
        /// </summary>
        public bool IsJpeg { get; }

        /// <summary>
        /// Gets a value indicating whether frame is not jpeg, or frame header contents require frame to be transcoded.
        /// </summary>
        public bool TranscodingNeeded { get; }

        /// <summary>
        /// Creates new instance of <see cref="VideoFrameJpegInfo"/>.
        /// </summary>
        /// <param name="codec">Codec used to encode the frame.</param> 
        /// <param name="transcodingNeeded">Defines if frame has to be transcoded before displaying.</param> 
        public VideoFrameJpegInfo(Integration.Media.Codec codec, bool transcodingNeeded)
        {
            // Uncompressed CbYCrY frames are also counted as JPEG here, matching
            // SimpleJpegAnalysis.IsJpeg.
            this.IsJpeg = (codec == Integration.Media.Codec.Jpeg) || (codec == Integration.Media.Codec.UncompressedCbYCrY8888);
            this.TranscodingNeeded = transcodingNeeded;
        }
    }

    /// <summary>
    /// Complete information about a video frame.
    /// </summary>
    public class VideoFrameInfo : VideoFrameJpegInfo
    {
        /// <summary>
        /// Gets codec used to encode the frame.
        /// </summary>
        public Integration.Media.Codec Codec { get; }

        /// <summary>
        /// Gets height of the frame.
        /// </summary>
        public int Height { get; }

        /// <summary>
        /// Gets width of the frame.
        /// </summary>
        public int Width { get; }

        /// <summary>
        /// Gets the number of color channels in the uncompressed frame.
        /// </summary>
        public int ColorChannels { get; }

        /// <summary>
        /// Creates new instance of <see cref="VideoFrameInfo"/>.
        /// </summary>
        /// <param name="codec">Codec used to encode the frame.</param> 
        /// <param name="width">Width of the frame.</param> 
        /// <param name="height">Height of the frame</param> 
        /// <param name="colorChannels">Number of color channels in uncompressed video (-1 if not known)</param> 
        /// <param name="transcodingNeeded">Defines if frame has to be transcoded before displaying.</param> 
        public VideoFrameInfo(Integration.Media.Codec codec, int width, int height, int colorChannels, bool transcodingNeeded) : base(codec, transcodingNeeded)
        {
            Codec = codec;
            Width = width;
            Height = height;
            ColorChannels = colorChannels;
        }
    }
}
