using System.IO;
using System.Windows.Media.Imaging;

namespace VideoOS.UI.Common.WPF.Utils.Converters
{
    /// <summary>
    /// Converts images between their stored forms and the WPF bitmap types.
    /// </summary>
    public static class BitmapConverter
    {
        /// <summary>
        /// Decodes an encoded image (PNG, BMP, JPEG, ...) from the stream. The image is read in full
        /// before this returns, so the caller may close the stream, and it is frozen so that any
        /// thread can use it.
        /// </summary>
        /// <param name="stream">The stream holding the encoded image.</param>
        /// <returns>The decoded image.</returns>
        public static BitmapSource BitmapSourceFromStream(Stream stream)
        {
            var bitmapImage = new BitmapImage();
            bitmapImage.BeginInit();
            bitmapImage.CacheOption = BitmapCacheOption.OnLoad;
            bitmapImage.StreamSource = stream;
            bitmapImage.EndInit();
            bitmapImage.Freeze();
            return bitmapImage;
        }
    }
}
