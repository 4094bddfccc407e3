/*
 * Describes frames for consumers: an empty audio info type and a video info type holding codec,
 * size, color channel count, interlacing and a transcoding flag. Every value is set through the
 * constructor, and only Width and Height can change afterwards.
 */
using VideoOS.Common.Media;

namespace VideoOS.Common.Integration.Media
{
	/// <summary>
    /// Frame information for audio
    /// </summary>
    public class AudioFrameInfo : IAudioFrameInfo
    {
    }

    /// <summary>
    /// Frame information for video
    /// </summary>
    public class VideoFrameInfo : IVideoFrameInfo
    {
		/// <summary>
		/// Codec, channels, interlacing and the transcoding flag are fixed at construction; only
		/// width and height have setters.
		/// </summary>
		private Codec _codec;
		private int _height;
		private int _width;
		private int _colorChannels;
		private InterlacingType _interlacingType;
		private bool _isTranscodingNecessary;

		/// <summary>
		/// Constructor.
		/// </summary>
		public VideoFrameInfo(Codec codec, int width, int height, int colorChannels, InterlacingType interlacingType, bool isTranscodingNecessary)
		{
			_codec = codec;
			_width = width;
			_height = height;
			_colorChannels = colorChannels;
			_interlacingType = interlacingType;
			_isTranscodingNecessary = isTranscodingNecessary;
		}

		/// <summary>
		/// Codec used to encode the block of data.
		/// </summary>
		public Codec Codec
		{
			get { return _codec; }
		}

		/// <summary>
		/// Height of the image.
		/// </summary>
		public int Height
		{
			get { return _height;  }
			set { _height = value;  }
		}
        
		/// <summary>
		/// Width of the image.
		/// </summary>
		public int Width
		{
			get { return _width;  }
			set { _width = value;  }
		}
        
		/// <summary>
		/// The number of color channels of the image.
		/// </summary>
		public int ColorChannels
		{
			get { return _colorChannels; }
		}

		/// <summary>
		/// Returns the interlacing type of the block of data.
		/// </summary>
		public InterlacingType InterlacingType
		{
			get { return _interlacingType;  }
		}

		/// <summary>
		/// Whether the video is JPEG compressed or JPEG2000 compressed.
		/// </summary>
		public bool IsJpeg
		{
			// Derived from Codec on every read, for example Codec.Jpeg2000 gives true and any
			// codec other than the two JPEG kinds gives false.
			get { return Codec == Codec.Jpeg || Codec == Codec.Jpeg2000; }
		}

		/// <summary>
		/// Whether the image being returned requires transcoding.
		/// </summary>
		public bool IsTranscodingNecessary
		{
			get { return _isTranscodingNecessary; }
		}
    }
}
