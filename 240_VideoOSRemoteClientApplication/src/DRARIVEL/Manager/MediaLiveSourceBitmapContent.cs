using VideoOS.Platform;
using VideoOS.Platform.Live;
using VideoOS.Toolkit;

namespace VideoOS.RemoteClient.Application.DRARIVEL.Manager
{
    using static VideoOS.Toolkit.IImage;

    /// <summary>
    /// Represents a live source bitmap content that has been decoded/converted in the Video Player.
    /// </summary>
    public class MediaLiveSourceBitmapContent : LiveSourceBitmapContent
    {
        /// <summary>
        /// All members forward to this decoded image; the wrapper keeps no copy of pixel data.
        /// </summary>
        IImage _image;

        internal MediaLiveSourceBitmapContent(IImage image)
        {
            _image = image;
        }

        /// <summary>
        /// Gets the color space.
        /// </summary>
        public override BitmapColorSpace ColorSpace
        {
            get
            {
                // Maps the toolkit colour space enum to the platform one; any value not listed is
                // reported as Undefined.
                switch (_image.ColorSpaceDetail)
                {
                    case ImageColorSpaceDetail.Undefined:
                        return BitmapColorSpace.Undefined;
                    case ImageColorSpaceDetail.Normal:
                        return BitmapColorSpace.Normal;
                    case ImageColorSpaceDetail.Lower_Bt709Tv:
                        return BitmapColorSpace.Lower_Bt709Tv;
                    case ImageColorSpaceDetail.Full_Bt709Tv:
                        return BitmapColorSpace.Full_Bt709Tv;
                    default:
                        return BitmapColorSpace.Undefined;
                }
            }
        }

        /// <summary>
        /// Gets the format.
        /// </summary>
        public override BitmapFormat Format
        {
            get
            {
                // Any toolkit format without a platform counterpart is reported as Rgb24, so an
                // unmapped format will be misread as RGB rather than rejected.
                switch (_image.Format)
                {
                    case ImageFormat.YcbCr420Nv12:
                        return BitmapFormat.NV12;
                    case ImageFormat.Rgb24:
                        return BitmapFormat.RGB24;
                    case ImageFormat.Rgb565:
                        return BitmapFormat.Rgb565;
                    case ImageFormat.Rgb555:
                        return BitmapFormat.Rgb555;
                    case ImageFormat.Rgb32:
                        return BitmapFormat.RGB32;
                    case ImageFormat.YcbCr420Yv12:
                        return BitmapFormat.Yv12;
                    case ImageFormat.YcbCr420Yv12Hw:
                        return BitmapFormat.Yv12Hw;
                    case ImageFormat.YcbCr420HwOpaque:
                        return BitmapFormat.YCbCr420HwOpaque;
                    case ImageFormat.Yuj420p:
                        return BitmapFormat.Yuj420p;
                    case ImageFormat.Uyvy422:
                        return BitmapFormat.Uyvy422;
                    default:
                        return BitmapFormat.RGB24;
                }
            }
        }

        /// <summary>
        /// Gets plane data pointer by plane.
        /// </summary>
        /// <param name="plane">The plane.</param>
        /// <returns>point</returns>
        public override nint GetPlanePointer(int plane)
        {
            return _image.GetPlanePointer(plane);
        }

        /// <summary>
        /// Gets the plane bytes.
        /// </summary>
        /// <param name="plane">The plane.</param>
        /// <returns>bytes of plane</returns>
        public override byte[] GetPlaneBytes(int plane)
        {
            return _image.GetPlane(plane);
        }

        /// <summary>
        /// Gets the aspect ratio of a pixel in the data.
        /// </summary>
        /// <returns>The Aspect. 1.0 if it is square.</returns>
        public override double PixelAspectRatio
        {
            get { return _image.PixelAspectRatio; }
        }

        /// <summary>
        /// Gets the <see cref="int"/>.
        /// </summary>
        public override int GetPlaneHeight(int plane)
        {
            return _image.GetPlaneHeight(plane);
        }

        /// <summary>
        /// Gets the <see cref="int"/>.
        /// </summary>
        public override int GetPlaneStride(int plane)
        {
            return _image.GetPlaneStride(plane);
        }

        /// <summary>
        /// Gets the <see cref="int"/>.
        /// </summary>
        public override int GetPlaneWidth(int plane)
        {
            return _image.GetPlaneWidth(plane);
        }
    }
}
