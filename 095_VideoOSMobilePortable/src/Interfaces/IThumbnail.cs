using System;

namespace VideoOS.Mobile.Portable.Interfaces
{
	/// <summary>
	/// The latest snapshot known of a camera.
	/// </summary>
	public interface IThumbnail
	{
		int Width { get; }
		int Height { get; }
	}

	/// <summary>
	/// Thumbnails by camera id.
	/// </summary>
	public interface IThumbnailManager
	{
		IThumbnail this[Guid cameraId] { get; }
	}
}
