/*
 * Renders a slide into a 1600x1200 WPF image through PreviewGenerator and copies its pixels into a
 * new GDI+ Bitmap. It returns null when there is no device information or no rendered image.
 */
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows;
using System.Windows.Media.Imaging;
using VideoOS.UI.Common.WPF.VideoPlayer;
using VideoOS.UI.Common.WPF.VideoText;

namespace VideoOS.RemoteClient.Application.Data.Export.Job.ExportTasks.VideoClip
{
    internal static class SlideImagesGenerator
    {
        private static int ImageWidth = 1600;
        private static int ImageHeight = 1200;

        internal static Bitmap CreateSlideBitmap(SlideData slideData, ExportDeviceInformation cameraInformation)
        {
            if (cameraInformation == null)
                return null;

            System.Windows.Size imageSize = new System.Windows.Size(ImageWidth, ImageHeight);
            BitmapSource bitmapSource = PreviewGenerator.CreateSlideImage(slideData, imageSize);
            if (bitmapSource != null)
            {
                // The bitmap takes the source's pixel size, so the buffer CopyPixels fills is
                // exactly Height × Stride bytes, and Int32Rect.Empty copies the whole source. The
                // caller owns the returned Bitmap.
                Bitmap bitmap = new Bitmap(bitmapSource.PixelWidth, bitmapSource.PixelHeight, PixelFormat.Format32bppPArgb);
                BitmapData data = bitmap.LockBits(new System.Drawing.Rectangle(System.Drawing.Point.Empty, bitmap.Size), ImageLockMode.WriteOnly, PixelFormat.Format32bppPArgb);
                bitmapSource.CopyPixels(Int32Rect.Empty, data.Scan0, data.Height * data.Stride, data.Stride);
                bitmap.UnlockBits(data);
                return bitmap;
            }
            else
                return null;
        }
    }
}
