/*
 * Adapts a Toolkit IImage to the platform's LiveSourceBitmapContent by forwarding every query to
 * the wrapped image. The two enum properties translate the toolkit's color space and format values
 * case by case into platform values, with a fixed fallback for anything not listed. The plane
 * accessors pass the plane index straight through without checking it. Every result therefore
 * depends on the wrapped image still being valid when a member is called.
 */
using VideoOS.Platform.Live;

namespace VideoOS.Administration.Client
{
    /// <summary>
    /// Implementation of LiveSourceBitmapContent from Toolkit IImage.
    /// </summary>
    public class MediaLiveSourceBitmapContent : LiveSourceBitmapContent
    {
        /// <summary>
        /// The wrapped image, set only by the internal constructor. Each member reads it afresh, so
        /// nothing is cached.
        /// </summary>
        private VideoOS.Toolkit.IImage _image;

        /// <summary>
        /// Internal, so only this assembly creates instances. The image is stored as given, with no
        /// null check.
        /// </summary>
        internal MediaLiveSourceBitmapContent(VideoOS.Toolkit.IImage image)
        {
            _image = image;
        }

        /// <summary>
        /// Color space for the bitmap
        /// </summary>
        public override VideoOS.Platform.BitmapColorSpace ColorSpace
        {
            get 
            {
                // Any toolkit color space not listed here is reported as RGB.
                switch (_image.ColorSpaceDetail)
                {
                    case Toolkit.IImage.ImageColorSpaceDetail.RGB:
                        return VideoOS.Platform.BitmapColorSpace.RGB;
                    case Toolkit.IImage.ImageColorSpaceDetail.RGBA:
                        return VideoOS.Platform.BitmapColorSpace.RGBA;
                    case Toolkit.IImage.ImageColorSpaceDetail.YUV420:
                        return VideoOS.Platform.BitmapColorSpace.YUV420;
                    case Toolkit.IImage.ImageColorSpaceDetail.YUV422:
                        return VideoOS.Platform.BitmapColorSpace.YUV422;
                    default:
                        return VideoOS.Platform.BitmapColorSpace.RGB;
                }
            }
        }

        /// <summary>
        /// Planar or packed format
        /// </summary>
        public override VideoOS.Platform.BitmapFormat Format
        {
            get 
            {
                // Formats not listed are reported as RGBAlphapacked. The two fallbacks are
                // independent, so an unlisted image reports an RGB color space together with an
                // RGB-plus-alpha packed format.
                switch (_image.Format)
                {
                    case Toolkit.IImage.ImageFormat.RGBpacked:
                        return VideoOS.Platform.BitmapFormat.RGBpacked;
                    case Toolkit.IImage.ImageFormat.RGBAlphapacked:
                        return VideoOS.Platform.BitmapFormat.RGBAlphapacked;
                    case Toolkit.IImage.ImageFormat.RGBplanar:
                        return VideoOS.Platform.BitmapFormat.RGBplanar;
                    case Toolkit.IImage.ImageFormat.YUV420packed:
                        return VideoOS.Platform.BitmapFormat.YUV420packed;
                    case Toolkit.IImage.ImageFormat.YUV420semiplanar:
                        return VideoOS.Platform.BitmapFormat.YUV420semiplanar;
                    case Toolkit.IImage.ImageFormat.YUV420planar:
                        return VideoOS.Platform.BitmapFormat.YUV420planar;
                    case Toolkit.IImage.ImageFormat.YUV420semiplanarAlpha:
                        return VideoOS.Platform.BitmapFormat.YUV420semiplanarAlpha;
                    case Toolkit.IImage.ImageFormat.YUV420planarAlpha:
                        return VideoOS.Platform.BitmapFormat.YUV420planarAlpha;
                    case Toolkit.IImage.ImageFormat.YUV422packed:
                        return VideoOS.Platform.BitmapFormat.YUV422packed;
                    case Toolkit.IImage.ImageFormat.YUV422interleaved:
                        return VideoOS.Platform.BitmapFormat.YUV422interleaved;
                    default:
                        return VideoOS.Platform.BitmapFormat.RGBAlphapacked;
                }
            }
        }

		/// <summary>
		/// Get memory pointer to one plane's data. The caller must
        /// use the pointer immediately since the pointer may become
        /// invalid after this function has returned.
		/// Use for SDK's that can use pointer based image display
		/// </summary>
        /// <param name="plane">0-based number of plane</param>
		/// <returns>IntPtr for use with SDK's that can use it</returns>
        public override System.IntPtr GetPlanePointer(int plane)
        {
            // Returns the toolkit's pointer as is, without copying the plane.
            return _image.GetPlanePointer(plane);
        }

        /// <summary>
        /// Get data for the specified plane
        /// </summary>
        /// <param name="plane">0-based plane index</param>
        /// <returns></returns>
        public override byte[] GetPlaneBytes(int plane)
        {
            // Forwards to the toolkit's GetPlane with the same 0-based index.
            return _image.GetPlane(plane);
        }


        /// <summary>
        /// Pixel aspect ratio, 1.0 means square pixels etc.
        /// </summary>
        public override double PixelAspectRatio
        {
            // Passed through from the image without rounding.
            get { return _image.PixelAspectRatio; }
        }

        /// <summary>
        /// Height of a specific plane
        /// </summary>
        /// <param name="plane"></param>
        /// <returns></returns>
        public override int GetPlaneHeight(int plane)
        {
            // Height, stride and width are per plane. In YUV 4:2:0 layouts the chroma planes have
            // half the luma width and height, so each plane must be queried separately.
            return _image.GetPlaneHeight(plane);
        }

        /// <summary>
        /// Stride of plane (bytes per line)
        /// </summary>
        /// <param name="plane"></param>
        /// <returns></returns>
        public override int GetPlaneStride(int plane)
        {
            // Stride can exceed the visible row size because of row padding, so rows must be
            // stepped by stride rather than by width.
            return _image.GetPlaneStride(plane);
        }

        /// <summary>
        /// Width of a specific plane
        /// </summary>
        /// <param name="plane"></param>
        /// <returns></returns>
        public override int GetPlaneWidth(int plane)
        {
            // Width comes straight from the image for the given plane index.
            return _image.GetPlaneWidth(plane);
        }
    }
}
