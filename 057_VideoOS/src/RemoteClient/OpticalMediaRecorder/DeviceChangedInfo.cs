using System.Runtime.InteropServices;

namespace VideoOS.RemoteClient.OpticalMediaRecorder
{
	/// <summary>A device change that <see cref="DeviceChangeHandlerBase.FilterMessage"/> found.</summary>
	public class DeviceChangedInfo
	{
		public DeviceType DeviceType { get; set; }

		public StateChangeType StateChange { get; set; }

		public string DriveLetter { get; set; }
	}

	public enum DeviceType
	{
		Unknown,
		Media,
		DeviceNode
	}

	public enum StateChangeType
	{
		Unknown,
		Inserted,
		Removed
	}

	/// <summary>Windows' DEV_BROADCAST_VOLUME, the volume header of a WM_DEVICECHANGE message.</summary>
	[StructLayout(LayoutKind.Sequential)]
	internal struct DEV_BROADCAST_VOLUME
	{
		public int dbcv_size;
		public int dbcv_devicetype;
		public int dbcv_reserved;
		public int dbcv_unitmask;
		public short dbcv_flags;
	}
}
