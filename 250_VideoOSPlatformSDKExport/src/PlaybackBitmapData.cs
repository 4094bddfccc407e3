/*
 * Adapts a toolkit image to the platform's BitmapData, so decoded playback frames can be read
 * through the SDK type. The color space and format getters translate toolkit enum values to their
 * like-named SDK values, while the plane accessors pass the plane index unchanged to the wrapped
 * image.
 */
using VideoOS.Platform;
using VideoOS.Platform.Data;
using VideoOS.Toolkit;

namespace VideoOS.Platform.SDK.Export
{
    /// <summary>
    /// Keeps only a reference to the image; every member reads from it on each call rather than
    /// caching values.
    /// </summary>
    internal class PlaybackBitmapData : BitmapData
    {
        private IImage _image;

        /// <summary>
        /// The image is dereferenced by every member without a null check, so it must be non-null.
        /// </summary>
        internal PlaybackBitmapData(IImage image)
        {
            _image = image;
        }

        /// <summary>
        /// see <see cref="BitmapData.ColorSpace"/> for description
        /// </summary>
        public override BitmapColorSpace ColorSpace
        {
            get
            {
                // Four color space values map to like-named values; any other value falls back to
                // ALPHA_CHANNEL.
                switch (_image.ColorSpaceDetail)
                {
                    case IImage.ImageColorSpaceDetail.ALPHA_CHANNEL:
                        return BitmapColorSpace.ALPHA_CHANNEL;
                    case IImage.ImageColorSpaceDetail.PRIMARY:
                        return BitmapColorSpace.PRIMARY;
                    case IImage.ImageColorSpaceDetail.SECONDARY:
                        return BitmapColorSpace.SECONDARY;
                    case IImage.ImageColorSpaceDetail.LEFT:
                        return BitmapColorSpace.LEFT;
                    default:
                        return BitmapColorSpace.ALPHA_CHANNEL;
                }
            }
        }

        /// <summary>
        /// see <see cref="BitmapData.Format"/> for description
        /// </summary>
        public override BitmapFormat Format
        {
            get
            {
                // Ten formats map to like-named values; any other value falls back to BYTE, so an
                // unknown format reads the same as a real BYTE image.
                switch (_image.Format)
                {
                    case IImage.ImageFormat.YUV_420:
                        return BitmapFormat.YUV_420;
                    case IImage.ImageFormat.BYTE:
                        return BitmapFormat.BYTE;
                    case IImage.ImageFormat.ALPHA_CHANNEL:
                        return BitmapFormat.ALPHA_CHANNEL;
                    case IImage.ImageFormat.R_8G_8B:
                        return BitmapFormat.R_8G_8B;
                    case IImage.ImageFormat.R_10G_10B_10:
                        return BitmapFormat.R_10G_10B_10;
                    case IImage.ImageFormat.R_12G_12B_12:
                        return BitmapFormat.R_12G_12B_12;
                    case IImage.ImageFormat.YUV_422:
                        return BitmapFormat.YUV_422;
                    case IImage.ImageFormat.YUV_440:
                        return BitmapFormat.YUV_440;
                    case IImage.ImageFormat.YUV_444:
                        return BitmapFormat.YUV_444;
                    case IImage.ImageFormat.YUV_411:
                        return BitmapFormat.YUV_411;
                    default:
                        return BitmapFormat.BYTE;
                }
            }
        }

        /// <summary>
        /// see <see cref="BitmapData.GetPlanePointer"/> for description
        /// </summary>
        public override nint GetPlanePointer(int plane)
        {
            // Returns a native address into the image's plane, whereas GetPlaneBytes returns a
            // managed byte array for the same plane index.
            return _image.GetPlanePointer(plane);
        }

        /// <summary>
        /// see <see cref="BitmapData.GetPlaneBytes"/> for description
        /// </summary>
        public override byte[] GetPlaneBytes(int plane)
        {
            return _image.GetPlane(plane);
        }

        /// <summary>
        /// see <see cref="BitmapData.PixelAspectRatio"/> for description
        /// </summary>
        public override double PixelAspectRatio
        {
            // Passed through unchanged from the wrapped image.
            get { return _image.PixelAspectRatio; }
        }

        /// <summary>
        /// Height, stride and width are reported per plane, so planes of one image may differ in
        /// size.
        /// </summary>
        public override int GetPlaneHeight(int plane)
        {
            return _image.GetPlaneHeight(plane);
        }

        public override int GetPlaneStride(int plane)
        {
            return _image.GetPlaneStride(plane);
        }

        public override int GetPlaneWidth(int plane)
        {
            return _image.GetPlaneWidth(plane);
        }
    }
}
