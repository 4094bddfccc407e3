using System;

namespace VideoOS.Common.Integration.Media
{
    /// <summary>
    /// Defines an image
    /// </summary>
    public interface IImage : IDisposable
    {
        /// <summary>
        /// Image width
        /// </summary>
        int Width { get; }

        /// <summary>
        /// Image height
        /// </summary>
        int Height { get; }

        /// <summary>
        /// Image time base
        /// </summary>
        DateTime TimeStamp { get; set; }

        /// <summary>
        /// Convert RGB image
        /// </summary>
        IRGBImage ConvertToRGBImage();

        /// <summary>
        /// Convert YUV image
        /// </summary>
        IYUVImage ConvertToYUVImage();
    }
}
