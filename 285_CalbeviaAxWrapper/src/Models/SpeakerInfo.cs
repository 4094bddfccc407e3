/*
 * Describes a speaker device built from a configuration device and its camera. Its Guid ids are
 * given to COM clients as strings through GuidHelper.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.Serialization;
using VideoOS.Platform.SDK.Config;

namespace Calbevia.AxWrapper.Models
{
	/// <summary>
	/// A speaker, on its camera or of its own.
	/// </summary>
	[ComVisible(true)]
	[Guid("9d4f2b61-0a7c-4e38-8b15-2f6e9c3a7d84")]
	[ClassInterface(ClassInterfaceType.None)]
	[ComDefaultInterface(typeof(ISpeakerInfo))]
	[DataContract]
	public class SpeakerInfo : DeviceInfo, ISpeakerInfo
	{
		public SpeakerInfo()
			: base(VideoOS.Platform.Kind.Speaker)
		{
		}

		/// <summary>
		/// The base receives the speaker's own Guid, name and recorder, together with the session
		/// and the camera.
		/// </summary>
		internal SpeakerInfo(CalbeviaSession session, ICamera camera, IDevice speaker)
			: base(VideoOS.Platform.Kind.Speaker, session, camera, speaker.Guid, speaker.Name, speaker.Recorder, speaker)
		{
		}

		string ISpeakerInfo.CameraId
		{
			get { return GuidHelper.ToString(CameraId); }
		}

		string ISpeakerInfo.Id
		{
			get { return GuidHelper.ToString(Id); }
		}

		string ISpeakerInfo.DeviceId
		{
			get { return GuidHelper.ToString(DeviceId); }
		}

		string ISpeakerInfo.HardwareId
		{
			get { return GuidHelper.ToString(HardwareId); }
		}

		string ISpeakerInfo.RecorderId
		{
			get { return GuidHelper.ToString(RecorderId); }
		}
	}
}
