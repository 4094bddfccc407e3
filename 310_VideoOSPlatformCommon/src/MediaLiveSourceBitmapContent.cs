/*
 * Adapts a decoded IImage from the media layer to the LiveSourceBitmapContent shape that
 * live-source consumers read. The wrapper holds only a reference to the image and copies nothing
 * up front. Every property and plane accessor forwards to the image on each call, so results
 * follow the image's current state. Color space and pixel format are translated value by value
 * between enums whose members share names, and each mapping has a fallback for values it does not
 * list.
 */
using System;
using VideoOS.Platform.Live;
using VideoOS.Toolkit;

namespace VideoOS.Platform.Common
{
    using IImageColorSpaceDetail = IImage.ImageColorSpaceDetail;
    using IImageFormat = IImage.ImageFormat;

    internal class MediaLiveSourceBitmapContent : LiveSourceBitmapContent
    {
        private readonly IImage _image;

        internal MediaLiveSourceBitmapContent(IImage image) => _image = image;

        /// <summary>
        /// Any color space value other than the four listed reports Unknown.
        /// </summary>
        public override BitmapColorSpace ColorSpace => _image.ColorSpaceDetail switch {
                IImageColorSpaceDetail.Unknown => BitmapColorSpace.Unknown,
                IImageColorSpaceDetail.YPbPr_709 => BitmapColorSpace.YPbPr_709,
                IImageColorSpaceDetail.YPbPr_601 => BitmapColorSpace.YPbPr_601,
                IImageColorSpaceDetail.RGB_sRGB => BitmapColorSpace.RGB_sRGB,
                _ => BitmapColorSpace.Unknown,
        };

        /// <summary>
        /// Each format maps to the member of the same name. An unlisted value falls back to Bitmap,
        /// not None, so callers always see some concrete format.
        /// </summary>
        public override BitmapFormat Format => _image.Format switch {
                IImageFormat.None         => BitmapFormat.None,
                IImageFormat.Bitmap       => BitmapFormat.Bitmap,
                IImageFormat.I420         => BitmapFormat.I420,
                IImageFormat.NV12         => BitmapFormat.NV12,
                IImageFormat.AYUV         => BitmapFormat.AYUV,
                IImageFormat.IDirect3DSurface9 => BitmapFormat.IDirect3DSurface9,
                IImageFormat.DX11Texture  => BitmapFormat.DX11Texture,
                IImageFormat.InteropTexture => BitmapFormat.InteropTexture,
                IImageFormat.RGB_bgr32    => BitmapFormat.RGB_bgr32,
                IImageFormat.RGBA_abgr    => BitmapFormat.RGBA_abgr,
                _ => BitmapFormat.Bitmap, // should not happen
        };

        /// <summary>
        /// The plane index passes straight through unchanged. Which planes exist for formats such
        /// as I420 or NV12 is decided by the wrapped image.
        /// </summary>
        public override IntPtr GetPlanePointer(int plane) =>
            _image.GetPlanePointer(plane);

        public override byte[] GetPlaneBytes(int plane) =>
            _image.GetPlane(plane);

        public override double PixelAspectRatio => _image.PixelAspectRatio;

        public override int GetPlaneHeight(int plane) => _image.GetPlaneHeight(plane);

        public override int GetPlaneStride(int plane) => _image.GetPlaneStride(plane);

        public override int GetPlaneWidth(int plane) => _image.GetPlaneWidth(plane);
    }
}
