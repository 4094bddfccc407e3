namespace VideoOS.Common.Media
{
    /// <summary>
    /// Information about basic properties of a video frame.
    /// </summary>
    public class VideoFrameInfo : IVideoFrameInfo
    {
        private Codec _codec;
        private SubCodec _subCodec;
        private int _height;
        private int _width;
        private int _colorChannels;
        private InterlacingType _interlacingType;

        /// <summary>
        /// Initializes a new instance of the VideoFrameInfo class.
        /// </summary>
        /// <param name="codec">Video codec</param>
        /// <param name="subCodec">SubCodec based upon the codec</param>
        /// <param name="width">Width of the frame</param>
        /// <param name="height">Height of the frame</param>
        /// <param name="colorChannels">Number of color channels in the frame</param>
        /// <param name="interlacingType">Specifies if the frame is interlaced or non-interlaced </param>
        public VideoFrameInfo(Codec codec, SubCodec subCodec, int width, int height,
            int colorChannels, InterlacingType interlacingType)
        {
            // All fields are set only here and exposed read-only, so an instance never changes
            // after construction.
            _codec = codec;
            _subCodec = subCodec;
            _width = width;
            _height = height;
            // Width, height and channel count are stored as given, with no range checks, so zero
            // or negative values are kept.
            _colorChannels = colorChannels;
            _interlacingType = interlacingType;
        }

        /// <summary>
        /// Gets the codec of the video frame
        /// </summary>
        /// <value>
        /// <para>The codec of the video frame</para>
        /// </value>
        /// <remarks>
        /// None, Jpeg, Mpeg, H.263, H.264, Wavelet, MPEG-4, TIFF, SNAPSHOT, Pixel, Jpeg 2000, B3GhLzss
        /// </remarks>
        public Codec Codec
        {
            get { return _codec; }
        }

        /// <summary>
        /// Gets the subCodec of the video frame
        /// </summary>
        public SubCodec SubCodec
        {
            get { return _subCodec; }
        }

        /// <summary>
        /// Gets the height of the video frame
        /// </summary>
        public int Height
        {
            get { return _height; }
        }

        /// <summary>
        /// Gets the width of the video frame
        /// </summary>
        public int Width
        {
            get { return _width; }
        }

        /// <summary>
        /// Gets the colorChannels of the video frame
        /// </summary>
        /// <value>
        /// <para>The colorChannels of the video frame</para>
        /// </value>
        /// <remarks>
        /// Picture can have 24 (1*8+2*4+3*8), 25 (1*8+2*4+3*8+4*1), 16 (1*8+2*4+3*4), 17 (1*8+2*4+3*4+4*1),
        /// 15 (1*8+2*3+3*4) or 8 (1*8) bits per pixel in the original source.
        /// Multiplication sign: "*" -> "per pixel"
        /// Addition sign: "+" -> channel separator
        /// "1": Y channe
        /// "2": Cb channel
        /// "3": Cr channel
        /// "4": Alpha channel
        /// </remarks>
        public int ColorChannels
        {
            get { return _colorChannels; }
        }

        /// <summary>
        /// Gets a value specifying if the frame is interlaced or non-interlaced
        /// </summary>
        public InterlacingType InterlacingType
        {
            get { return _interlacingType; }
        }

        /// <summary>
        /// Gets a value specifying if the type of Codec is one of the Jpeg codecs
        /// </summary>
        public bool IsJpeg
        {
            get
            {
                // Only Jpeg and Jpeg2000 count. Every other codec, including None, gives false.
                return (_codec == Codec.Jpeg ||
                _codec == Codec.Jpeg2000);
            }
        }
    }
}
