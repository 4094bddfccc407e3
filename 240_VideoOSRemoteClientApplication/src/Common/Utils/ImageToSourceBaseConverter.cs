/*
 * Converts a System.Drawing image into a frozen WPF bitmap by saving it as a PNG in memory and
 * decoding it back. It can also wrap that bitmap as an icon source for platform controls.
 */
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Windows.Media.Imaging;
using VideoOS.Platform.UI.Controls;

namespace VideoOS.RemoteClient.Application.Common.Utils
{
	/// <summary>
	///  Class that contains methods to convert images
	/// </summary>
	internal class ImageToSourceBaseConverter
    {
        /// <summary>
        /// Converts the image.
        /// </summary>
        /// <param name="image">The image.</param>
        public static BitmapSource ConvertImage(Image image)
        {
            // Any failure while saving or decoding is swallowed, and the caller gets null, the
            // same result as a null image.
            try
            {
                if (image != null)
                {
                    BitmapImage bi = new BitmapImage();

                    using (MemoryStream m = new MemoryStream())
                    {
                        bi.BeginInit();
                        image.Save(m, ImageFormat.Png);
                        // Save leaves the stream position at the end, so it must be rewound or the
                        // decoder would read nothing.
                        m.Seek(0, SeekOrigin.Begin);
                        // OnLoad makes EndInit decode everything at once, so the bitmap stays
                        // valid after the using block disposes the stream.
                        bi.CacheOption = BitmapCacheOption.OnLoad;
                        bi.StreamSource = m;
                        bi.EndInit();
                        // Freezing makes the bitmap read-only so it can be used from other
                        // threads.
                        bi.Freeze();
                    }
                    return bi;
                }
            }
            catch { }
            return null;

        }

        /// <summary>
        /// Converts the image to icon source base.
        /// </summary>
        /// <param name="image">The image.</param>
        public static VideoOSIconSourceBase ConvertImageToIconSourceBase(Image image)
        {
            if (image != null)
            {
                // If conversion fails, a wrapper is still returned, holding a null BitmapSource.
                return new VideoOSIconBitmapSource
                {
                    BitmapSource = ConvertImage(image)
                };
            }
            return null;
        }
    }
}
