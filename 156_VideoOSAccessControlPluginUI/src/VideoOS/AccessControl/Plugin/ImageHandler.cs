using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;

namespace VideoOS.AccessControl.Plugin
{
    /// <summary>
    /// Prepares pictures (credential holder photos) for the event server: scaled down to fit a
    /// size and stored as JPEG.
    /// </summary>
    internal static class ImageHandler
    {
        /// <summary>
        /// The picture in the file, scaled (keeping its proportions) to fit within the given
        /// width and height, as JPEG of the given quality (0-100). Null when the file is not a
        /// picture that can be read.
        /// </summary>
        internal static byte[] LoadAndConvert(string fileName, int maxWidth, int maxHeight, int quality)
        {
            Image image;
            try
            {
                image = Image.FromFile(fileName);
            }
            catch (Exception exception) when (exception is OutOfMemoryException || exception is FileNotFoundException || exception is ArgumentException)
            {
                return null;
            }

            using (image)
            {
                double scale = Math.Min(1.0, Math.Min((double)maxWidth / image.Width, (double)maxHeight / image.Height));
                int width = Math.Max(1, (int)Math.Round(image.Width * scale));
                int height = Math.Max(1, (int)Math.Round(image.Height * scale));
                using (Bitmap bitmap = new Bitmap(width, height))
                using (MemoryStream stream = new MemoryStream())
                {
                    using (Graphics graphics = Graphics.FromImage(bitmap))
                    {
                        graphics.InterpolationMode = InterpolationMode.HighQualityBicubic;
                        graphics.DrawImage(image, 0, 0, width, height);
                    }

                    ImageCodecInfo jpegCodec = ImageCodecInfo.GetImageEncoders().First(codec => codec.FormatID == ImageFormat.Jpeg.Guid);
                    using (EncoderParameters parameters = new EncoderParameters(1))
                    {
                        parameters.Param[0] = new EncoderParameter(Encoder.Quality, (long)quality);
                        bitmap.Save(stream, jpegCodec, parameters);
                    }
                    return stream.ToArray();
                }
            }
        }
    }
}
