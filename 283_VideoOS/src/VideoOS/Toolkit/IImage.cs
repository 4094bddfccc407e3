using System;

namespace VideoOS.Toolkit
{
	/// <summary>
	/// A decoded picture, held in one or more planes.
	/// </summary>
	public interface IImage : IMediaData
	{
		public enum ImageFormat
		{
			None,
			Bitmap,
			I420,
			NV12,
			AYUV,
			IDirect3DSurface9,
			DX11Texture,
			InteropTexture,
			RGB_bgr32,
			RGBA_abgr,
			BYTE,
			ALPHA_CHANNEL,
			R_8G_8B,
			R_10G_10B_10,
			R_12G_12B_12,
			YUV_411,
			YUV_420,
			YUV_422,
			YUV_440,
			YUV_444,
			BGR,
			BGR10,
			BGRA,
			BGRA10,
			BGRA10X22,
			Nv12,
			P010,
			P016,
			Yuv420p,
			Yuv420p10,
			Yuj420p,
			Rgb24,
			Rgb32,
			Rgb555,
			Rgb565,
			Uyvy422,
			YcbCr420Nv12,
			YcbCr420Yv12,
			YcbCr420Yv12Hw,
			YcbCr420HwOpaque,
			RGBpacked,
			RGBplanar,
			RGBAlphapacked,
			YUV420packed,
			YUV420planar,
			YUV420planarAlpha,
			YUV420semiplanar,
			YUV420semiplanarAlpha,
			YUV422interleaved,
			YUV422packed,
			// The decoded picture formats as the platform's bitmaps name them.
			BGRA_X,
			BGR_X,
			RGBA,
			RGB,
			CS_RGBA,
			X_RGB,
			YUY2,
			RGB16
		}

		public enum ImageColorSpaceDetail
		{
			Unknown,
			Undefined,
			Normal,
			RGB_sRGB,
			RGB,
			Rgb,
			RGBA,
			YPbPr_601,
			YPbPr_709,
			Bt709,
			Lower_Bt709Tv,
			Full_Bt709Tv,
			BT2020Hlg,
			Yuv2020PQ,
			YUV420,
			YUV422,
			ALPHA_CHANNEL,
			PRIMARY,
			SECONDARY,
			LEFT,
			// The colour spaces of a decoded picture as the platform's bitmaps name them.
			BT601,
			BT709,
			JPEG,
			BT709FullRange
		}

		ImageFormat Format { get; }

		ImageColorSpaceDetail ColorSpaceDetail { get; }

		double PixelAspectRatio { get; }

		IntPtr GetPlanePointer(int plane);

		byte[] GetPlane(int plane);

		int GetPlaneWidth(int plane);

		int GetPlaneHeight(int plane);

		int GetPlaneStride(int plane);
	}
}
