/*
 * Converts a GDI+ bitmap into a frozen WPF BitmapImage by encoding it as PNG in memory and
 * decoding that stream.
 */
using System.IO;

namespace VideoOS.IM.Plugin.WPFControls.CommonCode.Extensions
{
    internal static class BitmapExtensions
    {
        public static System.Windows.Media.Imaging.BitmapImage GetBitmapImageFromPng(this System.Drawing.Bitmap bitmap)
        {
            using (MemoryStream memory = new MemoryStream())
            {
                bitmap.Save(memory, System.Drawing.Imaging.ImageFormat.Png);
                // Rewinds the stream so the decoder reads the PNG from its first byte.
                memory.Position = 0;
                System.Windows.Media.Imaging.BitmapImage bitmapImage = new System.Windows.Media.Imaging.BitmapImage();
                bitmapImage.BeginInit();
                // OnLoad decodes the whole stream during EndInit, so the image stays valid after
                // the using block disposes the stream.
                bitmapImage.CacheOption = System.Windows.Media.Imaging.BitmapCacheOption.OnLoad;
                bitmapImage.StreamSource = memory;
                bitmapImage.EndInit();
                // Freezing makes the image immutable and usable from threads other than the
                // creating one.
                bitmapImage.Freeze();

                return bitmapImage;
            }
        }
    }
}
