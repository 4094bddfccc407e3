using System;

namespace VideoOS.Common.Media
{
    /// <summary>
    /// Video frame encapsulation. 
    /// Video frames can be single frames in a managed byte array or unmanaged data allocated by GXP or ffMpeg or another source.
    /// 
    /// Specify the source and get Image out via the DecodeFrame method (as managed or unmanaged Image)
    /// 
    /// Try to call Dispose as much as possible, since this will allow memory pools to be used, which dramaticly increase performance of the system.
    /// </summary>
    public interface IVideoFrame : IFrame
    {
        /// <summary>
        /// Returns the video-specific frame info. IFrame.GetFrameInfo returns only the base
        /// IFrameInfo, while this adds codec, width, height, color channels and scan method.
        /// </summary>
        IVideoFrameInfo GetVideoFrameInfo();

        /// <summary>
        /// Decode the video frame. Returns a new image. Caller needs to call Dispose on the image after it is used.
        /// If a dedicated decoder which runs in seperate process is available, that will be used to decode this frame.
        /// </summary>
        /// <returns>Image, Remember to call Disposed on the returned image.</returns>
        IImage DecodeFrame();
    }

    /// <summary>
    /// Audio frame object. Not used for now.
    /// </summary>
    public interface IAudioFrame : IFrame
    {
        /// <summary>
        /// Duration of the sound represented by this object
        /// </summary>
        TimeSpan Duration { get; }

        /// <summary>
        /// Gets the audio frame info (more info about frame)
        /// </summary>
        IAudioFrameInfo GetAudioFrameInfo();
    }

    /// <summary>
    /// This interface allows plugin writers access to additional frame info  - like ZoomInfo, width, height, zoom etc.
    /// </summary>
    public interface IVideoFrameInfo : IFrameInfo
    {
        /// <summary>
        /// Returns the codec of the video frame
        /// </summary>
        Codec Codec { get; }

        /// <summary>
        /// This pairs with Codec. SubCodec names only Unspecified (0), so a value read here is
        /// either that or a number with no name in the enum.
        /// </summary>
        SubCodec SubCodec { get; }

        /// <summary>
        /// Returns the height in pixels of the video frame
        /// </summary>
        int Height { get; }

        /// <summary>
        /// Returns the width in pixels of the video frame
        /// </summary>
        int Width { get; }

        /// <summary>
        /// Returns the number of color components. Normally 3
        /// </summary>
        int ColorChannels { get; }

        /// <summary>
        /// Returns the scan method used to encode this frame.
        /// </summary>
        InterlacingType InterlacingType { get; }

        /// <summary>
        /// Return true if this is Jpeg frame
        /// </summary>
        bool IsJpeg { get; }
    }
}
