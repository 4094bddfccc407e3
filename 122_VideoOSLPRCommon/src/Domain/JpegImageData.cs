/*
 * Holds an image as JPEG bytes, taken directly or produced by encoding a System.Drawing image as
 * JPEG. The bytes are decoded lazily into a frozen WPF bitmap on first access to ImageSource, and
 * the bitmap is then cached. Size reads its dimensions from that bitmap, so reading Size also
 * triggers the decode.
 */
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Windows.Media.Imaging;

#nullable enable

namespace VideoOS.LPR.Common.Domain
{
    public class JpegImageData : IJpegImageData
    {
        private readonly byte[] _jpegBytes;

        private BitmapImage? _bitmapImage;

        public JpegImageData(byte[] jpegData)
        {
            // The array is kept by reference, so later changes by the caller show through Bytes
            // and through any image not yet decoded.
            _jpegBytes = jpegData ?? throw new System.ArgumentNullException(nameof(jpegData));
        }

        public JpegImageData(Image image)
        {
            if (image == null)
            {
                throw new System.ArgumentNullException(nameof(image));
            }

            using (MemoryStream jpegStream = new MemoryStream())
            {
                // The image is re-encoded as JPEG whatever its source format.
                image.Save(jpegStream, ImageFormat.Jpeg);
                _jpegBytes = jpegStream.ToArray();
            }
        }

        public System.Collections.Generic.IEnumerable<byte> Bytes => _jpegBytes;
        /// <summary>
        /// The size is taken in pixels from the decoded bitmap.
        /// </summary>
        public Size Size => new Size(ImageSource.PixelWidth, ImageSource.PixelHeight);

        public BitmapSource ImageSource
        {
            get
            {
                // A local copy of the cache is used. If two threads race, both may decode and the
                // last one to finish is stored; both return an equivalent bitmap.
                BitmapImage? bitmapImage = _bitmapImage;
                if (bitmapImage == null)
                {
                    using (MemoryStream jpegStream = new MemoryStream(_jpegBytes))
                    {
                        bitmapImage = new BitmapImage();
                        bitmapImage.BeginInit();
                        // OnLoad reads the whole stream during EndInit, which lets the
                        // MemoryStream be disposed right after. Freeze makes the bitmap read-only
                        // so it can be shared across threads.
                        bitmapImage.CacheOption = BitmapCacheOption.OnLoad;
                        bitmapImage.StreamSource = jpegStream;
                        bitmapImage.EndInit();
                        bitmapImage.Freeze();
                        _bitmapImage = bitmapImage;
                    }
                }

                return bitmapImage;
            }
        }
    }
}
