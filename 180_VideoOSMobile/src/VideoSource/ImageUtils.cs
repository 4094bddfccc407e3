/*
 * Helpers that decode image bytes with System.Drawing, then crop, scale and re-encode them.
 * Transcode reads a VideoParams: it optionally crops to the source rectangle, stretches the image
 * to the destination size and saves it as JPEG, with the compression level as the encoder quality.
 * Convert re-encodes bytes into another format, passing the image through an optional Tranform
 * callback first. ResizeAspect works out aspect-preserving dimensions and then hands off to
 * Resize.
 */
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using VideoOS.Mobile.Portable.VideoChannel.Params;
using VideoOS.Mobile.Portable.Utilities.Rects;

namespace VideoOS.Mobile.VideoSource
{
    public class ImageUtils
    {
        /// <summary>
        /// Callback used by Convert. Convert saves and disposes the bitmap it returns, so it may
        /// return a new bitmap or the one it received.
        /// </summary>
        public delegate Bitmap Tranform(Bitmap original);

        /// <summary>
        /// Looks for the matching GUID in the list from GetImageDecoders and returns null if none
        /// matches.
        /// </summary>
        public static ImageCodecInfo GetCodecInfo(ImageFormat format)
        {
            ImageCodecInfo[] encoders = ImageCodecInfo.GetImageDecoders();
            foreach (ImageCodecInfo encoder in encoders)
            {
                if (encoder.FormatID == format.Guid)
                    return encoder;
            }
            return null;
        }

        /// <summary>
        /// Builds a one-entry parameter set whose only setting is Encoder.Quality, with the value
        /// widened to long.
        /// </summary>
        public static EncoderParameters GetEncoderParams(int compression)
        {
            // > From experimentation, after a certain threshold, the quality of the image
            // > will not increase further. 90 works well.
            // > https://stackoverflow.com/questions/5453897/using-an-encoderparameter-with-imageencoder-to
            Encoder myEncoder = Encoder.Quality;

            EncoderParameters myEncoderParameters = new EncoderParameters(1);
            EncoderParameter myEncoderParameter = new EncoderParameter(myEncoder, (long) compression);
            myEncoderParameters.Param[0] = myEncoderParameter;
            return myEncoderParameters;
        }


        /// <summary>
        /// Returns an empty array for null or one-byte input. It returns the original array
        /// unchanged when the decoded size already equals DestWidth by DestHeight, so cropping and
        /// JPEG encoding only happen when the size differs.
        /// </summary>
        public static byte[] Transcode(byte[] original, VideoParams videoParams)
        {
            if (original != null && original.Length > 1)
            {
                byte[] replyMsg = original;
                MemoryStream memstream = new MemoryStream(original);
               
                Bitmap currentBitmap = new Bitmap(memstream);

                if (currentBitmap.Width != videoParams.DestWidth || currentBitmap.Height != videoParams.DestHeight)
                {
                    // The crop applies only when the SrcRect mask bit is set. The clone replaces
                    // the decoded bitmap, which is disposed at once.
                    if (videoParams.CheckForMask(StreamParamsHelper.VideoParamMask.SrcRect))
                    {
                        Bitmap temp =
                            currentBitmap.Clone(videoParams.SrcRect.ToRectnagleF(), currentBitmap.PixelFormat);
                        currentBitmap.Dispose();
                        currentBitmap = temp;
                    }

                    ImageCodecInfo codec = GetCodecInfo(ImageFormat.Jpeg);
                    EncoderParameters ep = GetEncoderParams((int) videoParams.CompressionLvl);

                    // This scales to the exact destination size without keeping the aspect ratio,
                    // unlike ResizeAspect.
                    Bitmap transformed =
                        new Bitmap(currentBitmap, new System.Drawing.Size(videoParams.DestWidth, videoParams.DestHeight));

                    MemoryStream stream = new MemoryStream();
                    transformed.Save(stream, codec, ep);

                    stream.Seek(0, SeekOrigin.Begin);
                    replyMsg = stream.ToArray();
                    stream.Close();
                    transformed.Dispose();
                    stream.Dispose();
                }

                currentBitmap.Dispose();
                memstream.Dispose();

                return replyMsg;
            }

            return new byte[0];
        }

        /// <summary>
        /// Unlike Transcode, this has no null or length check before the stream and bitmap are
        /// built.
        /// </summary>
        public static byte[] Convert(byte[] original, ImageFormat format, Tranform transformer = null)
        {
            MemoryStream memstream = new MemoryStream(original);
            Bitmap currentBitmap = new Bitmap(memstream);
            if (transformer != null)
                currentBitmap = transformer(currentBitmap);

            MemoryStream outputStream = new MemoryStream();
            currentBitmap.Save(outputStream, format);
            byte[] replyMsg = outputStream.ToArray();
            outputStream.Close();

            currentBitmap.Dispose();
            memstream.Close();

            return replyMsg;
        }

        

        /// <summary>
        /// Returns a new bitmap stretched to exactly destWidth by destHeight. The caller owns it,
        /// and the original is left open.
        /// </summary>
        public static Bitmap Resize(Bitmap original, int destWidth, int destHeight)
        {
            Bitmap transformed = new Bitmap(original, new System.Drawing.Size(destWidth, destHeight));
            return transformed;
        }

        /// <summary>
        /// Resizes a bitmap into the destination width/height, ensuring that the aspect ratio is respected
        /// </summary>
        public static Bitmap ResizeAspect(Bitmap original, int destWidth, int destHeight)
        {
            // Example: a 1920x1080 source (about 1.778) into 640x640 (1.0) takes the first branch.
            // That gives a height of round(640 / 1.778) = 360, so the result is 640x360.
            var ratio1 = (double) original.Width / (double) original.Height;
            var ratio2 = (double) destWidth / (double) destHeight;
            // If the ratio of the original is larger than the destination, change the destHeight so that
            // the ratio is the same as the original
            if (ratio1 > ratio2)
                destHeight = (int) System.Math.Round(destWidth / ratio1);
            // Otherwise, change the destWidth instead
            else
                destWidth = (int) System.Math.Round(destHeight * ratio1);

            // Perform a normal resize but where the destination Width and Height are correct
            return Resize(original, destWidth, destHeight);
        }

        /// <summary>
        /// Encodes the image into a memory stream in the given format and returns its bytes. The
        /// using block disposes the stream, but the image stays with the caller.
        /// </summary>
        public static byte[] ImageToByteArr(System.Drawing.Image image, ImageFormat format)
        {
            using (var ms = new MemoryStream())
            {
                image.Save(ms, format);
                return ms.ToArray();
            }
        }
    }
}
