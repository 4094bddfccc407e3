using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace VideoOS.UI.Common.WPF.Utils.ExtensionMethods
{
    /// <summary>
    /// Turns a Windows Forms icon into a WPF image.
    /// </summary>
    public static class IconExtensions
    {
        /// <summary>
        /// The frame of <paramref name="icon"/> whose width is nearest <paramref name="desiredSize"/> (the
        /// first of equally near ones), frozen; <paramref name="fallbackImage"/>'s image when there is no
        /// icon or it has no frame.
        /// </summary>
        public static ImageSource GetImageSource(this Icon icon, double desiredSize, Func<ImageSource> fallbackImage)
        {
            if (icon == null)
                return fallbackImage();

            using (var stream = new MemoryStream())
            {
                icon.Save(stream);
                stream.Seek(0, SeekOrigin.Begin);

                // OnLoad reads the frames now, so they stay usable after the stream is disposed.
                var frames = BitmapDecoder.Create(stream, BitmapCreateOptions.PreservePixelFormat, BitmapCacheOption.OnLoad).Frames;
                if (frames.Count == 0)
                    return fallbackImage();

                var closestFrame = frames.Aggregate((closest, frame) => Math.Abs(frame.Width - desiredSize) < Math.Abs(closest.Width - desiredSize) ? frame : closest);
                closestFrame.Freeze();
                return closestFrame;
            }
        }
    }
}
