using System;

namespace VideoOS.Common.Media
{
    /// <summary>
    /// Defines a YUV Image
    /// </summary>
    public interface IYUVImage : IImage, IDisposable
    {
    }
}
