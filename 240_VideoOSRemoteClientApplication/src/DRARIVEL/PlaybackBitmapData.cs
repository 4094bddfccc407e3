/*
 * Adapts an IImage to the platform BitmapData contract. Color space and pixel format are
 * translated between the two enumerations, with Rgb and BGR returned for any value not listed.
 * Plane pointers, bytes, sizes, strides and the pixel aspect ratio are passed straight through to
 * the wrapped image with the plane index unchanged.
 */
using VideoOS.Platform.Data;
using VideoOS.Toolkit;

namespace VideoOS.RemoteClient.Application.DRARIVEL
{
    using System;

    using VideoOS.Platform;

    public class PlaybackBitmapData : BitmapData
    {
        private IImage _image;

        internal PlaybackBitmapData(IImage image)
        {
            _image = image;
        }

        public override BitmapColorSpace ColorSpace
        {
            get
            {
                // BT2020Hlg maps to Yuv2020HLG; any color space not listed reports Rgb.
                switch (_image.ColorSpaceDetail)
                {
                    case IImage.ImageColorSpaceDetail.Rgb:
                        return BitmapColorSpace.Rgb;
                    case IImage.ImageColorSpaceDetail.Yuv2020PQ:
                        return BitmapColorSpace.Yuv2020PQ;
                    case IImage.ImageColorSpaceDetail.BT2020Hlg:
                        return BitmapColorSpace.Yuv2020HLG;
                    case IImage.ImageColorSpaceDetail.Bt709:
                        return BitmapColorSpace.BT709;
                }

                return BitmapColorSpace.Rgb;
            }
        }

        public override BitmapFormat Format
        {
            get 
            {
                // Yuv420p is reported as I420 and Yuv420p10 as _Yuv420p10; any format not listed
                // reports BGR.
                switch (_image.Format)
                {
                    case IImage.ImageFormat.Yuv420p:
                        return BitmapFormat.I420;
                    case IImage.ImageFormat.BGR:
                        return BitmapFormat.BGR;
                    case IImage.ImageFormat.Yuv420p10:
                        return BitmapFormat._Yuv420p10;
                    case IImage.ImageFormat.BGR10:
                        return BitmapFormat.BGR10;
                    case IImage.ImageFormat.BGRA:
                        return BitmapFormat.BGRA;
                    case IImage.ImageFormat.BGRA10:
                        return BitmapFormat.BGRA10;
                    case IImage.ImageFormat.BGRA10X22:
                        return BitmapFormat.BGRA10X22;
                    case IImage.ImageFormat.Nv12:
                        return BitmapFormat.NV12;
                    case IImage.ImageFormat.P010:
                        return BitmapFormat.P010;
                    case IImage.ImageFormat.P016:
                        return BitmapFormat.P016;
                }

                return BitmapFormat.BGR;
            }
        }

        /// <summary>
        /// The plane index is not range-checked here; it goes to the image unchanged.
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

    }
}
