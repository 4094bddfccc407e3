/*
 * A WPF value converter that ignores its input and always returns the warning resource bitmap as a
 * BitmapImage. ConvertBack is not supported.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Windows.Data;
using System.Windows.Media.Imaging;

namespace VideoOS.Installer.UI
{
    // Converts successfully a Bitmap to WPF Image Type
    public class WarningIconSourceConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return ConvertToBitMapImage(Properties.Resources.warning);
        }

        private static object ConvertToBitMapImage(Bitmap warningBitMap)
        {
            using (var ms = new MemoryStream())
            {
                // The bitmap is encoded as PNG into memory and rewound so BitmapImage reads it
                // from the start. OnLoad decodes the image during EndInit, so it stays usable
                // after the using block disposes the stream.
                warningBitMap.Save(ms, System.Drawing.Imaging.ImageFormat.Png);
                ms.Position = 0;
                var image = new BitmapImage();

                image.BeginInit();
                image.StreamSource = ms;
                image.CacheOption = BitmapCacheOption.OnLoad;
                image.EndInit();

                return image;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
