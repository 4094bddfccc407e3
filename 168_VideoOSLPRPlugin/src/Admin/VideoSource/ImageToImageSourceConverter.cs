/*
 * Turns a System.Drawing image into a frozen WPF ImageSource by encoding it to PNG in memory,
 * decoding that stream with BitmapImage and copying the decoded pixels into a WriteableBitmap that
 * owns its own buffer.
 */
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using VideoOS.LPR.Common.WCF.DataContracts;

namespace VideoOS.LPR.Plugin.Admin.VideoSource
{
    internal abstract class ImageToImageSourceConverter
    {
        public static ImageSource Convert(System.Drawing.Image image)
        {
            ImageSource imageSource;
            using (MemoryStream imageStream = new MemoryStream())
            {
                image.Save(imageStream, ImageFormat.Png);
                // Saving leaves the position at the end; rewinding lets the decoder read from the
                // first byte.
                imageStream.Position = 0;
                imageSource = ImageSourceFromStream(imageStream);
            }
            return imageSource;
        }

        public static ImageSource ImageSourceFromStream(Stream stream)
        {

            var bitmapImage = new BitmapImage();
            bitmapImage.BeginInit();
            bitmapImage.CacheOption = BitmapCacheOption.None;
            bitmapImage.StreamSource = stream;
            bitmapImage.EndInit();

            bitmapImage.Freeze();
            // Copy to prevent the jpeg stream from being locked

            return CopyBitmapImageNoRef(bitmapImage);
        }

        private static ImageSource CopyBitmapImageNoRef(BitmapImage bitmapImage)
        {
            // Bytes per row: 100 pixels at 32 bits per pixel give 100 * 4 = 400, and a 50-row
            // image then needs a 20000-byte buffer.
            var stride = bitmapImage.PixelWidth * (bitmapImage.Format.BitsPerPixel / 8);
            var pixels = new byte[(stride * bitmapImage.PixelHeight)];

            bitmapImage.CopyPixels(pixels, stride, 0);

            WriteableBitmap writeableBitmap = new WriteableBitmap(
                bitmapImage.PixelWidth,
                bitmapImage.PixelHeight, 
                bitmapImage.DpiX,
                bitmapImage.DpiY,
                bitmapImage.Format,
                bitmapImage.Palette);

            writeableBitmap.WritePixels(new Int32Rect(0, 0, bitmapImage.PixelWidth, bitmapImage.PixelHeight), pixels, stride, 0);


            // A frozen bitmap cannot change and can be used from threads other than the one that
            // created it.
            writeableBitmap.Freeze();

            return writeableBitmap;
        }
    }
}
