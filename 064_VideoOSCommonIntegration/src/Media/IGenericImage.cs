namespace VideoOS.Common.Integration.Media
{
    /// <summary>
    /// This interface exposes basic functionality and information about a video image.
    /// </summary>
    public interface IGenericImage : System.IDisposable
    {
        /// <summary>
        /// Width of the image in pixels
        /// </summary>
        int Width { get; }

        /// <summary>
        /// Height of the image in pixels
        /// </summary>
        int Height { get; }

        /// <summary>
        /// Color format of the contained image
        /// </summary>
        int ColorFormat { get; }

        /// <summary>
        /// The number of bytes on each row within the generic image. (Some image formats needs padding at the end of each row
        /// to adhere to a natural boundary, e.g. 4 pixel boundary - prompting ImageStep to be sometimes wider than Width).
        /// To iterate through an image, one row at a time, increment the pointer from IByteData with ImageStep instead
        /// of Width.
        /// </summary>
        int ImageStep { get; }

        /// <summary>
        /// Indicate if the image is flipped around its horisontal axis. Camera or other equipment may supply
        /// an upside down image, and rather than mucking with the image - you can ask the image if it is
        /// flipped and let the consumer of the image take this into consideration when displaying the image.
        /// </summary>
        bool IsFlipped { get; }

        /// <summary>
        /// Number of color channels in the image.
        /// </summary>
        /// <example>RGB images have three channels and GreyScale images only has one.</example>
        int ColorChannels { get; }

        /// <summary>
        /// The pixel buffer containing the pixel data in an unmanaged format.
        /// </summary>
        IByteData PixelBuffer { get; }

        /// <summary>
        /// Used to copy the content of the given generic image
        /// </summary>
        /// <param name="genericImage">GenericImage</param>
        void CopyFrom(IGenericImage genericImage);
    }
}
