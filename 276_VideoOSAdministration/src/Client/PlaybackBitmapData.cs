/*
 * Exposes a toolkit image as platform bitmap data, so code using the platform's bitmap type can
 * read a playback frame. The two getters translate the toolkit's color space and pixel format
 * enums into the platform's, falling back to a default for any value with no case of its own. The
 * plane methods forward the plane index to the wrapped image. Every member reads the image when
 * called, so nothing is cached here.
 */
using System;
using VideoOS.Platform;

namespace VideoOS.Administration.Client
{
    public class PlaybackBitmapData : VideoOS.Platform.Data.BitmapData
    {
        /// <summary>
        /// Set once by the constructor and dereferenced by every member without a null check, so a
        /// null image throws only when a member is first used.
        /// </summary>
        private Toolkit.IImage _image;

        /// <summary>
        /// Internal, so only code in this assembly can create the wrapper.
        /// </summary>
        internal PlaybackBitmapData(Toolkit.IImage image)
        {
            this._image = image;
        }


        #region Overridden Functions

        public override BitmapColorSpace ColorSpace
        {
            get
            {
                switch (_image.ColorSpaceDetail)
                {
                    case Toolkit.IImage.ImageColorSpaceDetail.BT601:
                        return BitmapColorSpace.BT601;
                    case Toolkit.IImage.ImageColorSpaceDetail.BT709:
                        return BitmapColorSpace.BT709;
                    case Toolkit.IImage.ImageColorSpaceDetail.JPEG:
                        return BitmapColorSpace.JPEG;
                    case Toolkit.IImage.ImageColorSpaceDetail.BT709FullRange:
                        return BitmapColorSpace.BT709FullRange;
                    // Any unrecognised color space detail is reported as BT601, the same as the
                    // explicit BT601 case.
                    default:
                        return BitmapColorSpace.BT601;
                }
            }
        }

        public override BitmapFormat Format
        {
            get
            {
                switch (_image.Format)
                {
                    case Toolkit.IImage.ImageFormat.BGRA_X:
                        return BitmapFormat.BGRA_X;
                    case Toolkit.IImage.ImageFormat.BGR_X:
                        return BitmapFormat.BGR_X;
                    case Toolkit.IImage.ImageFormat.I420:
                        return BitmapFormat.I420;
                    case Toolkit.IImage.ImageFormat.NV12:
                        return BitmapFormat.NV12;
                    case Toolkit.IImage.ImageFormat.RGBA:
                        return BitmapFormat.RGBA;
                    case Toolkit.IImage.ImageFormat.RGB:
                        return BitmapFormat.RGB;
                    case Toolkit.IImage.ImageFormat.CS_RGBA:
                        return BitmapFormat.CS_RGBA;
                    case Toolkit.IImage.ImageFormat.X_RGB:
                        return BitmapFormat.X_RGB;
                    case Toolkit.IImage.ImageFormat.YUY2:
                        return BitmapFormat.YUY2;
                    case Toolkit.IImage.ImageFormat.RGB16:
                        return BitmapFormat.RGB16;
                    // Any format without a case is reported as BGR_X, so callers cannot tell an
                    // unmapped format from a real BGR_X frame.
                    default:
                        return BitmapFormat.BGR_X; // Fallback
                }
            }
        }

        /// <summary>
        /// The plane index is passed through unchanged; this class does no range check of its own.
        /// </summary>
        public override IntPtr GetPlanePointer(int plane)
        {
            return _image.GetPlanePointer(plane);
        }

        public override byte[] GetPlaneBytes(int plane)
        {
            return _image.GetPlane(plane);
        }

        public override double PixelAspectRatio => _image.PixelAspectRatio;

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
        #endregion
    }
}
