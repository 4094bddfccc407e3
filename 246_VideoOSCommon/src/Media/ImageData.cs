using System;

namespace VideoOS.Common.Media
{
    /// <summary>
    /// This interface describes an image
    /// </summary>
    public interface IImage : IDisposable
    {
        /// <summary>
        /// Returns the width of pixels 
        /// </summary>
        int Width { get;}

        /// <summary>
        /// Returns the height of pixels
        /// </summary>
        int Height { get;}

        /// <summary>
        /// Returns the timestamp of the image.
        /// </summary>
        DateTime TimeStamp { get; set;}

        /// <summary>
        /// Converts the image to an IRGBImage
        /// </summary>
        IRGBImage ConvertToRGBImage();

        /// <summary>
        /// Converts the image to an IYUVImage
        /// </summary>
        IYUVImage ConvertToYUVImage();
    }

    /// <summary>
    /// This interface is an abstraction for all image types
    /// </summary>
    public interface IGenericImage : IDisposable
    {
        /// <summary>
        /// Returns the width in pixels of the image
        /// </summary>
        int Width{get;}

        /// <summary>
        /// Returns the height in pixels of the image
        /// </summary>
        int Height{get;}

        /// <summary>
        /// Returns the color format of the image.
        /// </summary>
        int ColorFormat{get;}

        /// <summary>
        /// Returns the number of pixels per pixel step
        /// </summary>
        int ImageStep{get;}

        /// <summary>
        /// Is this a flipped image
        /// </summary>
        Boolean IsFlipped{get;}

        /// <summary>
        /// Number of color channels (normaly 3)
        /// </summary>
        int ColorChannels{get;}

        /// <summary>
        /// Get the Pixel Buffer as a byte array
        /// </summary>
        IByteData PixelBuffer{get;}

        /// <summary>
        /// Copies the pixels form the generic image into this image
        /// </summary>
        void CopyFrom(IGenericImage genericImage);
    }

    /// <summary>
    /// This interface contains IRGBImage
    /// </summary>
    public interface IRGBImage : IImage, System.IDisposable
    {
        /// <summary>
        /// Returns the padding for this image
        /// </summary>
        int Padding{get;}

        /// <summary>
        /// Gets the pixel buffer.
        /// </summary>
        IByteData PixelBuffer{get;}

        /// <summary>
        /// Copies the pixels (src) into this image
        /// </summary>
        void CopyFrom(IRGBImage src);

        /// <summary>
        /// Clones this RGB image and returns it.
        /// </summary>
        IRGBImage Clone();
    }
}
