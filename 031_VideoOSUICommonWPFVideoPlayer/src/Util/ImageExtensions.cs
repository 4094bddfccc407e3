/*
 * Extension helpers for System.Drawing bitmaps: cropping with the area clipped to the image,
 * painting overlay images onto it with the player's own overlay size and position calculations,
 * and converting the result into a frozen WPF BitmapSource.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Windows.Media.Imaging;
using VideoOS.UI.Common.WPF.VideoPlayer.Control.UI.ImageOverlay;
using VideoOS.UI.Common.WPF.VideoPlayer.Model;

namespace VideoOS.UI.Common.WPF.VideoPlayer.Util
{
    /// <summary>
    /// Bitmap helpers for current-image extraction and image overlays.
    /// </summary>
    internal static class ImageExtensions
    {
        public static Bitmap CropImage(this Bitmap image, Rectangle cropArea)
        {
            // The crop area is first clipped to the image, so for a 100x100 image a crop of (80,
            // 80, 50, 50) gives a 20x20 copy in the image's pixel format.
            return image.Clone(Rectangle.Intersect(cropArea, new Rectangle(0, 0, image.Width, image.Height)), image.PixelFormat);
        }

        /// <summary>
        /// Draws the overlays on the image, laid out over the whole image as the player lays them
        /// out over the rendered image.
        /// </summary>
        public static void AddOverlayImages(this Bitmap image, IEnumerable<ImageOverlayItemModel> overlays)
        {
            // The whole bitmap stands for both the available size and the image area, so overlays
            // are sized and placed relative to the full bitmap.
            var imageArea = new System.Windows.Rect(0, 0, image.Width, image.Height);
            var imageSize = new System.Windows.Size(image.Width, image.Height);
            using (Graphics graphics = Graphics.FromImage(image))
            {
                foreach (ImageOverlayItemModel overlay in overlays)
                {
                    System.Windows.Size size = ImageOverlayItem.CalculateOverlaySize(overlay, imageSize, imageSize);
                    System.Windows.Point position = ImageOverlayItem.CalculateOverlayPosition(overlay, size, imageArea);
                    var attributes = new ImageAttributes();
                    // A new ColorMatrix is the identity; setting Matrix33 scales each pixel's
                    // alpha by the opacity, so 0.5 draws the overlay half transparent.
                    attributes.SetColorMatrix(new ColorMatrix { Matrix33 = (float)overlay.RenderParameters.Opacity });
                    // Position and size are truncated to whole pixels, the full overlay bitmap is
                    // scaled into that rectangle, and the target bitmap is changed in place.
                    graphics.DrawImage(overlay.OverlayImage, new Rectangle((int)position.X, (int)position.Y, (int)size.Width, (int)size.Height),
                        0, 0, overlay.OverlayImage.Width, overlay.OverlayImage.Height, GraphicsUnit.Pixel, attributes);
                }
            }
        }

        public static BitmapSource ToBitmapSource(this Bitmap image)
        {
            using (var stream = new MemoryStream())
            {
                // Goes through PNG in memory; OnLoad makes EndInit read the whole stream, so it
                // can be disposed when the method returns, and Freeze lets the result be used from
                // other threads.
                image.Save(stream, ImageFormat.Png);
                stream.Position = 0;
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
}
