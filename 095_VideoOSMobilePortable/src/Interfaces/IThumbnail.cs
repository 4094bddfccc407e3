using System;

namespace VideoOS.Mobile.Portable.Interfaces
{
	/// <summary>
	/// The latest snapshot known of a camera.
	/// </summary>
	public interface IThumbnail
	{
		byte[] JpegData { get; }
		int Width { get; }
		int Height { get; }
		DateTime Time { get; }
	}

	/// <summary>
	/// Thumbnails by camera id.
	/// </summary>
	public interface IThumbnailManager
	{
		IThumbnail this[Guid cameraId] { get; }
	}
}
