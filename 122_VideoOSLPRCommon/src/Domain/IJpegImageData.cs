using System.Collections.Generic;
using System.Drawing;
using System.Windows.Media.Imaging;

namespace VideoOS.LPR.Common.Domain
{
    /// <summary>
    /// A JPEG image with its size and a WPF bitmap view of it.
    /// </summary>
    public interface IJpegImageData
    {
        /// <summary>
        /// Gets the jpeg encoded bytes this image data.
        /// </summary>
        IEnumerable<byte> Bytes { get; }

        /// <summary>
        /// Convenience method to extract the size of this image.
        /// </summary>
        Size Size { get; }

        /// <summary>
        /// Converts the contained data into a BitmapSource.
        /// </summary>
        BitmapSource ImageSource { get; }
    }
}
