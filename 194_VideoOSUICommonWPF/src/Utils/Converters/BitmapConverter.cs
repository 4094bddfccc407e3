using System;
using System.IO;
using System.Windows.Media;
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

        /// <summary>
        /// The image (a GDI+ image, such as an icon from a plug-in) as a frozen WPF image; null for
        /// no image.
        /// </summary>
        public static ImageSource ConvertImageToImageSource(this System.Drawing.Image image)
        {
            if (image == null)
            {
                return null;
            }

            using (var stream = new MemoryStream())
            {
                image.Save(stream, System.Drawing.Imaging.ImageFormat.Png);
                stream.Position = 0;
                return BitmapSourceFromStream(stream);
            }
        }

        /// <summary>
        /// The image as a frozen WPF bitmap; null for no image.
        /// </summary>
        public static BitmapSource ConvertImageToBitmapSource(this System.Drawing.Image image)
        {
            return (BitmapSource)ConvertImageToImageSource(image);
        }

        /// <summary>
        /// The image as a WPF bitmap; <paramref name="freeze"/> true gives it frozen, so that it can be handed
        /// from the thread that made it (as the map sets its access-control icons from state change threads),
        /// false an unfrozen copy that the caller may still change. Null for no image.
        /// </summary>
        public static BitmapSource ConvertImageToBitmapSource(this System.Drawing.Image image, bool freeze)
        {
            var bitmap = ConvertImageToBitmapSource(image);
            return freeze || bitmap == null ? bitmap : bitmap.Clone();
        }

        /// <summary>
        /// The frame of the icon nearest to <paramref name="size"/> pixels square, as a frozen WPF bitmap.
        /// </summary>
        public static BitmapSource ExtractFrameFromIcon(System.Drawing.Icon icon, int size)
        {
            using (var frame = new System.Drawing.Icon(icon, size, size))
            using (var bitmap = frame.ToBitmap())
            {
                return ConvertImageToBitmapSource(bitmap);
            }
        }

        /// <summary>
        /// Loads the image that <paramref name="uri"/> names (a file or a pack URI of a resource), read in
        /// full and frozen so that any thread can use it.
        /// </summary>
        /// <param name="uri">Where the image is.</param>
        /// <returns>The loaded image.</returns>
        public static ImageSource ImageSourceFromUri(Uri uri)
        {
            var bitmapImage = new BitmapImage();
            bitmapImage.BeginInit();
            bitmapImage.CacheOption = BitmapCacheOption.OnLoad;
            bitmapImage.UriSource = uri;
            bitmapImage.EndInit();
            bitmapImage.Freeze();
            return bitmapImage;
        }
    }
}
