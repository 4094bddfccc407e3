using System;
using VideoOS.Common.Media;

namespace VideoOS.Common.Integration.Media
{
    /// <summary>
    /// Interface for Audio Frame object
    /// </summary>
    public interface IAudioFrame : IFrame
    {
        /// <summary>
        /// Duration of audio sample in milliseconds
        /// </summary>
        TimeSpan Duration { get; }

        /// <summary>
        /// Media specific interface
        /// </summary>
        IAudioFrameInfo GetAudioFrameInfo();
    }

    /// <summary>
    /// Interface for VideoFrame object
    /// </summary>
    public interface IVideoFrame : IFrame
    {
        /// <summary>
        /// Media specific interface
        /// </summary>
        IVideoFrameInfo GetVideoFrameInfo();
    }

    /// <summary>
    /// Interface for Video frame info
    /// </summary>
    public interface IVideoFrameInfo : IFrameInfo
    {
        /// <summary>
        /// The video codec used given the current storage type: lossless or lossy
        /// </summary>
        Codec Codec { get; }

        /// <summary>
        /// Height of camera picture
        /// </summary>
        int Height { get; }

        /// <summary>
        /// Width of camera picture
        /// </summary>
        int Width { get; }

        /// <summary>
        /// Just to clarify, we are talking about the following decoding targets (please see http://www.fourcc.org/fccyuv.htm for more details)
        ///AYUV - 4:0:4, 24Bpp, 1 plane.
        ///YUY2 - 4:2:2, 16Bpp, 1 plane
        ///IYUV - 4:2:0, 12Bpp, 3 planes.
        ///UYVY - 4:2:2, 16Bpp, 1 plane.
        ///YV12 - 4:2:0, 12Bpp, 3 planes.
        ///NV12 - 4:2:0, 12Bpp, 2 planes.
        /// </summary>
        int ColorChannels { get; }
        
        /// <summary>
        /// The interlacing type of the frame (field order is only guaranteed for MPEG4 codec).
        /// </summary>
        InterlacingType InterlacingType { get; }

        /// <summary>
        /// If true, this frame is the uncompressed JPEG from camera - only valid for Codec = JPEG
        /// </summary>
        bool IsJpeg { get; }

        /// <summary>
        /// If true, the frame is Non-JPEG + Transcoding is required to JPEG.
        /// </summary>
        bool IsTranscodingNecessary { get; }
    }

    /// <summary>
    /// To specify the type of interlacing if interlacing is present.  'Unspecified' means the video codec doesn't support flagging the field detail.
    /// </summary>
	public enum InterlacingType
	{
        /// <summary>
        /// The codec does not support or does not expose the interlacing information.
        /// </summary>
        Unspecified = 0,
        /// <summary>
        /// The frame is a non-interlaced (i.e. progressive frame).
        /// </summary>
        NonInterlaced = 1,
        /// <summary>
        /// This frame comprises 2 interlaced fields and the top field (i.e. odd lines) is first followed by the bottom field.
        /// </summary>
        Interlaced_TopField = 2,
        /// <summary>
        /// This frame comprises 2 interlaced fields and the bottom field (i.e. the even lines) are first and followed by the top field.
        /// </summary>
        Interlaced_BottomField = 3, 
	}
}
