/*
 * Extension and helper methods that turn encoded image data into WPF BitmapImage objects. ResizeTo
 * re-encodes a bitmap as BMP in memory and decodes it again at a requested pixel size. FromBase64
 * decodes base64 text into bytes that FromByteArray loads.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Windows.Media.Imaging;

namespace VideoOS.RemoteClient.Application.Data.ContentTypes.ImageContentType
{
    static class ImageUtils
    {
        /// <summary>
        /// Resizes this.
        /// </summary>
        public static BitmapImage ResizeTo(this BitmapImage image, System.Drawing.Size size)
        {
            // The BMP round trip is needed because DecodePixelWidth and DecodePixelHeight only
            // take effect while a BitmapImage is being decoded.
            var encoder = new BmpBitmapEncoder();
            encoder.Frames.Add(BitmapFrame.Create(image));
            using (var ms = new MemoryStream())
            {
                encoder.Save(ms);
                ms.Seek(0, SeekOrigin.Begin);

                var result = new BitmapImage();
                result.BeginInit();
                result.CacheOption = BitmapCacheOption.OnLoad; // Allows the source Stream to be closed
                result.StreamSource = ms;

                // Set the desired size
                result.DecodePixelWidth = size.Width;
                // Setting both sides scales to exactly this size, so the caller has to keep the
                // aspect ratio itself.
                result.DecodePixelHeight = size.Height;
                result.EndInit();
                return result;
            }
        }

        public static BitmapImage FromBase64(string base64)
        {
            return FromByteArray(Convert.FromBase64String(base64));
        }

        public static BitmapImage FromByteArray(byte[] bytes)
        {
            var loadedEmbeddedImage = new BitmapImage();
            using (MemoryStream stream = new MemoryStream(bytes))
            {
                loadedEmbeddedImage.BeginInit();
                // OnLoad reads every byte during EndInit, so the image stays usable after the
                // using block disposes the stream.
                loadedEmbeddedImage.CacheOption = BitmapCacheOption.OnLoad;
                loadedEmbeddedImage.StreamSource = stream;
                loadedEmbeddedImage.EndInit();
            }
            return loadedEmbeddedImage;
        }
    }
}
