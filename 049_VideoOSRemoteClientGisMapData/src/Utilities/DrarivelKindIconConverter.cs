/*
 * Turns raw icon bytes into one frozen WPF bitmap frame of a chosen size. ConvertDrarivelKindIcon
 * decodes the bytes and uses HasIconCorrectSizes to check that a frame exists for every width in
 * IndexToSize. When that check fails, it swaps in a packaged error icon. GetFrameOfIndex then maps
 * the requested index to a width, and GetFrameOfSize returns the first frame of that width.
 * Failures are logged and yield null.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Media.Imaging;
using System.Windows.Resources;
using Microsoft.Extensions.Logging;

namespace VideoOS.RemoteClient.GisMapData.Utilities
{
    public class DrarivelKindIconConverter
    {
        private const string ErrorIconPath = "pack://application:,,,/VideoOS.RemoteClient.Plugin.GisMapData;component/resources/Error.ico";
        /// <summary>
        /// Maps frame index to pixel width: index 0 picks 64, index 3 (the default) picks 24 and
        /// index 5 picks 8. An icon must carry all six widths to pass the size check.
        /// </summary>
        private static readonly int[] IndexToSize = { 64, 48, 32, 24, 16, 8 };

        /// <summary>
        /// Convert to an icon from a byte array
        /// </summary>
        /// <param name="iconData">The byte array to be converted</param>
        /// <param name="kindName">Type name</param>
        /// <param name="logger">Logger.</param>
        /// <param name="frameIndex">Size of icon 0: Large, 1: Medium, 2: Small, 3: Tiny, 4: System picking, 5: In clusters</param>
        /// <returns>A representation of a bitmap frame, which is the bitmap plus metadata associated with it, via a store of BitmapDecoder</returns>
        public static BitmapFrame ConvertDrarivelKindIcon(byte[] iconData, string kindName, ILogger logger, int frameIndex = 3)
        {
            if (iconData != null)
            {
                try
                {
                    // Stays true when the bytes decode with every size or the error icon loads. It
                    // turns false only when the error resource is missing, and then the method
                    // falls through to return null.
                    var bNeedUpdate = true;
                    using (var stream = new MemoryStream(iconData))
                    {
                        // OnLoad makes the decoder read all frames at once, so they stay usable
                        // after the memory stream is disposed at the end of the using block.
                        var myDecoder = new IconBitmapDecoder(stream, BitmapCreateOptions.PreservePixelFormat,
                        BitmapCacheOption.OnLoad);
                        // A wrong set of sizes is not treated as an error: the packaged error icon
                        // is decoded instead, so the caller still gets a picture.
                        if (!HasIconCorrectSizes(myDecoder))
                        {
                            myDecoder = null;
                            var uri = new Uri(ErrorIconPath);
                            var resourceStream = System.Windows.Application.GetResourceStream(uri);
                            if (resourceStream != null)
                            {
                                using (Stream iconStream = resourceStream.Stream)
                                {
                                    myDecoder = new IconBitmapDecoder(iconStream, BitmapCreateOptions.PreservePixelFormat, BitmapCacheOption.OnLoad);
                                    bNeedUpdate = true;
                                }
                                resourceStream.Stream.Close();
                                resourceStream.Stream.Dispose();
                            }
                            else
                            {
                                bNeedUpdate = false;
                            }
                        }
                        
                        if (bNeedUpdate)
                        {
                            var frame = GetFrameOfIndex(myDecoder, frameIndex);
                            // Freezing makes the frame read-only so it can be shared across
                            // threads. A null frame, for example from an index outside 0 to 5, is
                            // passed through unchanged.
                            frame?.Freeze();
                            return frame;
                        }
                    }
                }
                catch (IOException ioException)
                {
                    logger.LogError("GisMap: Convert icon for drarivel item kind {KindName} failure. This was the error message: {ExceptionMessage}", kindName, ioException.Message);
                }
                catch (ArgumentNullException argumentNullException)
                {
                    logger.LogError("GisMap: Convert icon for drarivel item kind {KindName} failure. This was the error message: {ExceptionMessage}", kindName, argumentNullException.Message);
                }
                catch (ArgumentException argumentException)
                {
                    logger.LogError("GisMap: Convert icon for drarivel item kind {KindName} failure. This was the error message: {ExceptionMessage}", kindName, argumentException.Message);
                }
            }
            else
            {
                logger.LogError("GisMap: Convert icon for drarivel item kind {KindName} failure. No icon data was provided.", kindName);
            }

            // Reached after a logged failure, after missing icon data, or when the error icon
            // resource could not be found.
            return null;
        }

        private static bool HasIconCorrectSizes(IconBitmapDecoder decoder)
        {
            // More than six frames also fails, even if all six widths are present; for example, a
            // seven-frame icon is rejected.
            if (decoder == null || decoder.Frames == null || decoder.Frames.Count == 0 ||
                decoder.Frames.Count > IndexToSize.Length)
            {
                return false;
            }

            for (var i = 0; i < IndexToSize.Length; ++i)
            {
                if (GetFrameOfSize(decoder, IndexToSize[i]) == null)
                {
                    return false;
                }
            }
            return true;
        }

        private static BitmapFrame GetFrameOfIndex(IconBitmapDecoder decoder, int index) =>
            decoder == null || index < 0 || index >= IndexToSize.Length ?
                null : GetFrameOfSize(decoder, IndexToSize[index]);

        private static BitmapFrame GetFrameOfSize(IconBitmapDecoder decoder, int size)
        {
            if (decoder != null)
            {
                foreach (var frame in decoder.Frames)
                {
                    // Width is compared exactly, so when several frames share a width, the first
                    // one in decoder order is chosen.
                    if (frame.Width == size)
                    {
                        return frame;
                    }
                }
            }
            return null;
        }
    }
}
