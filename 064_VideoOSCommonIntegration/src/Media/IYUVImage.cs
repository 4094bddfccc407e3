using System;

namespace VideoOS.Common.Integration.Media
{
    /// <summary>
    /// Defines a YUV Image
    /// </summary>
    public interface IYUVImage : IImage, IDisposable
    {
        /// <summary>
        /// Image width
        /// </summary>
        int Width { get; }
        /// <summary>
        /// Image height
        /// </summary>
        int Height { get; } 
    }
}
