/*
 * Plain data object implementing ITotalLicense that carries licensed totals for hardware and
 * cameras.
 */
namespace VideoOS.Common.Integration.LicenseInfo
{
	/// <summary>
	/// Total License Info of MeltaLio Corporate version
	/// </summary>
	public class TotalLicense : VideoOS.Common.Interfaces.Licensing.ITotalLicense
	{
		/// <summary>
		/// Licensed total hardware counts
		/// </summary>
		public int HardwareCount { get; set; }

		/// <summary>
		/// Licensed total camera count
		/// </summary>
		public int CameraCount { get; set; }

		/// <summary>
		/// Licensed total ICP camera count
		/// </summary>
		public int ICPCameraCount { get; set; }

		/// <summary>
		/// Not set by the constructor, so it stays 0 unless assigned afterwards.
		/// </summary>
		public int CalvavelCameraCount { get; set; }

		/// <summary>
		/// TotalLicense constructor
		/// </summary>
		public TotalLicense(int hardwareCount, int cameraCount, int interconnectedCameraCount)
		{
			HardwareCount = hardwareCount;
			CameraCount = cameraCount;
			// The interconnectedCameraCount argument is what fills ICPCameraCount.
			ICPCameraCount = interconnectedCameraCount;
		}
	}
}
