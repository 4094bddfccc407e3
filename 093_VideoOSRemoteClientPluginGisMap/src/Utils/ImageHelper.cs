using System.IO;
using System.Windows.Media.Imaging;

namespace VideoOS.RemoteClient.Plugin.GisMap.Utils
{
    /// <summary>
    /// Images that come as bytes (the icons that DRARIVEL plug-ins give their items).
    /// </summary>
    internal static class ImageHelper
    {
        /// <summary>
        /// The image that the bytes hold (PNG, JPEG, BMP, ...), decoded at once and frozen so that any thread can use it.
        /// </summary>
        public static BitmapSource LoadImage(byte[] imageData)
        {
            using (var stream = new MemoryStream(imageData))
            {
                var image = new BitmapImage();
                image.BeginInit();
                image.CacheOption = BitmapCacheOption.OnLoad;
                image.StreamSource = stream;
                image.EndInit();
                image.Freeze();
                return image;
            }
        }
    }
}
