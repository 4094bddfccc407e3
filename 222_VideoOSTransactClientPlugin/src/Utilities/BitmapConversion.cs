using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Windows.Media.Imaging;
using VideoOS.UI.Common.WPF.Utils.Converters;

namespace VideoOS.Transact.ClientPlugin.Utilities
{
    /// <summary>
    /// Shows the client's Windows Forms pictures (the font size icons) in WPF.
    /// </summary>
    internal static class BitmapConversion
    {
        /// <returns>The picture as a frozen bitmap source; null for no picture.</returns>
        public static BitmapSource ToBitmapSource(Bitmap bitmap)
        {
            if (bitmap == null)
                return null;

            using (var stream = new MemoryStream())
            {
                bitmap.Save(stream, ImageFormat.Png);
                stream.Position = 0;
                return BitmapConverter.BitmapSourceFromStream(stream);
            }
        }
    }
}
