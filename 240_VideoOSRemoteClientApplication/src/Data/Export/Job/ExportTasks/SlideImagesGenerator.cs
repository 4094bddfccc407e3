/*
 * Renders slide data to a WPF image requested at 1600 by 1200 and copies its pixels into a GDI+
 * bitmap. A null result means either no camera information was given or no image was produced.
 */
using System.Windows;
using VideoOS.UI.Common.WPF.VideoText;
using System.Windows.Media.Imaging;
using System.Drawing;
using System.Drawing.Imaging;

namespace VideoOS.RemoteClient.Application.Data.Export.Job.ExportTasks
{
    static class SlideImagesGenerator
    {
        static int ImageWidth = 1600;
        static int ImageHeight = 1200;
        internal static Bitmap CreateSlideBitmap(SlideData slideData, ExportDeviceInformation cameraInformation)
        {

            if (cameraInformation != null)
            {
                System.Windows.Size size = new System.Windows.Size(ImageWidth, ImageHeight);
                BitmapSource bitmapSource = PreviewGenerator.CreateSlideImage(slideData, size);
                if (bitmapSource != null)
                {
                    Bitmap bitmap = new Bitmap(bitmapSource.PixelWidth, bitmapSource.PixelHeight, PixelFormat.Format32bppPArgb);
                    BitmapData data = bitmap.LockBits(new System.Drawing.Rectangle(System.Drawing.Point.Empty, bitmap.Size), ImageLockMode.WriteOnly, PixelFormat.Format32bppPArgb);
                    // Int32Rect.Empty copies the whole image. The buffer is Height times Stride
                    // bytes: at 1600 by 1200 and 4 bytes per pixel, that is 6400 times 1200, or
                    // 7,680,000.
                    bitmapSource.CopyPixels(Int32Rect.Empty, data.Scan0, data.Height * data.Stride, data.Stride);
                    // The bits must be unlocked before the bitmap is returned and used.
                    bitmap.UnlockBits(data);
                    return bitmap;
                }
            }

            return null;
        }


    }
}
