using System;

namespace VideoOS.CentralControl.Controls.Alarm.Playback
{
	/// <summary>
	/// Basic camera configuration
	/// </summary>
	public class CameraConfig
	{
		/// <summary>
		/// Display name for camera.
		/// </summary>
		public string Name;
		/// <summary>
		/// Unique device GUID for camera.
		/// </summary>
		public Guid DeviceGuid;
		/// <summary>
		/// Device ID for camera.
		/// </summary>
		public string DeviceId;
		/// <summary>
		/// Login URI for camera.
		/// </summary>
		public string LoginUrl;
		/// <summary>
		/// URI for live viewing camera.
		/// </summary>
		public string ViewUrl;
		/// <summary>
		/// Name of user.
		/// </summary>
		public string Username;
		/// <summary>
		/// Password.
		/// </summary>
		public string password;
		/// <summary>
		/// Whether or not to login to defined camera using XML login.
		/// </summary>
		public bool XMLconnect;
	}
}
