/*
 * Describes the engine's picture as a one-plane layout. Every plane query checks the plane index
 * first, then answers from the engine's width, height and pixel size.
 */
using System;
using System.Runtime.InteropServices;

namespace VideoOS.Toolkit
{
	/// <summary>
	/// The engine hands out packed 32-bit BGR pictures: a single plane, rows without padding.
	/// </summary>
	public partial class Image
	{
		public IImage.ImageFormat Format => IImage.ImageFormat.RGB_bgr32;

		public IImage.ImageColorSpaceDetail ColorSpaceDetail => IImage.ImageColorSpaceDetail.RGB_sRGB;

		public double PixelAspectRatio => 1.0;

		public unsafe int GetPlaneWidth(int plane)
		{
			CheckPlane(plane);
			return NmToolkit.Engine.GetWidth(m_Image);
		}

		public unsafe int GetPlaneHeight(int plane)
		{
			CheckPlane(plane);
			return NmToolkit.Engine.GetHeight(m_Image);
		}

		public unsafe int GetPlaneStride(int plane)
		{
			CheckPlane(plane);
			// Row length in bytes: 640 pixels at 4 bytes each gives a stride of 2560.
			return NmToolkit.Engine.GetWidth(m_Image) * NmToolkit.Engine.GetBytesPerPixel(m_Image);
		}

		public IntPtr GetPlanePointer(int plane)
		{
			CheckPlane(plane);
			return GetNativeData(out _);
		}

		public byte[] GetPlane(int plane)
		{
			CheckPlane(plane);
			return GetMediaBody();
		}

		/// <summary>
		/// Every plane accessor goes through here, so a disposed image, or any index but 0, throws
		/// before the engine is touched.
		/// </summary>
		private void CheckPlane(int plane)
		{
			CheckNotDisposed();
			if (plane != 0)
			{
				throw new ArgumentOutOfRangeException(nameof(plane), plane, "The picture has one plane");
			}
		}
	}
}
