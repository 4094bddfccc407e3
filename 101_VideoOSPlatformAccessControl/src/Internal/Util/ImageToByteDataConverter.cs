using System.Drawing;
using System.Drawing.Imaging;
using System.IO;

namespace VideoOS.Platform.AccessControl.Internal.Util
{
    /// <summary>
    /// Helper for converting from Image to byte[] and vice versa.
    /// </summary>
    public class ImageToByteDataConverter
    {
        /// <summary>
        /// Get Byte data from Image (throws exception if error)
        /// </summary>
        /// <param name="picture"></param>
        /// <returns></returns>
        public static byte[] ToByteData(Image picture)
        {
            using (var stream = new MemoryStream())
            {
                // The image is always re-encoded as JPEG, so lossless sources lose detail and any
                // transparency.
                picture.Save(stream, ImageFormat.Jpeg);
                stream.Seek(0, SeekOrigin.Begin);
                // ToArray returns the whole written buffer whatever the stream position is.
                return stream.ToArray();
            }
        }

        /// <summary>
        /// Get Image from Bytedata (throws exception if error)
        /// </summary>
        /// <param name="pictureData"></param>
        /// <returns></returns>
        public static Image FromByteData(byte[] pictureData)
        {
            using (var stream = new MemoryStream(pictureData))
            {
                // A Bitmap built from a stream needs that stream for its lifetime. Copying into a
                // new Bitmap detaches the result, so the stream and the temporary can both be
                // disposed here.
                using (var picture = new Bitmap(stream))
                {
                    // This is to avoid "In use by another process"
                    return new Bitmap(picture);
                }
            }
        }
    }
}
