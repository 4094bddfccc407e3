using System;

namespace VideoOS.Toolkit
{
	/// <summary>
	/// A live record that carries the state of the camera instead of media.
	/// </summary>
	public interface ILiveStatusData : IOutOfBandData
	{
		public enum StatusValue
		{
			NotAvailable,
			True,
			False
		}

		StatusValue GetCameraConnectionLost();

		DateTime GetStatusTime();

		StatusValue GetCameraDatabaseFail();

		StatusValue GetCameraEventNotification();

		StatusValue GetCameraLiveFeedStarted();

		StatusValue GetCameraLiveMotion();

		StatusValue GetCameraRecording();

		StatusValue GetClientLiveFeedStopped();

		StatusValue GetServerRunningOutOfDiskSpace();
	}
}
