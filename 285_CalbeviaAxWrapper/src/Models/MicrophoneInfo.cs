/*
 * Models a microphone as a device of kind Microphone, built from an SDK device, with its ids
 * exposed as strings for COM. The camera may be null for a microphone of its own.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.Serialization;
using VideoOS.Platform.SDK.Config;

namespace Calbevia.AxWrapper.Models
{
	/// <summary>
	/// A microphone, on its camera or of its own.
	/// </summary>
	[ComVisible(true)]
	[Guid("3e9a1c52-6b0d-4f7e-9d21-5c8b7a4e1f03")]
	[ClassInterface(ClassInterfaceType.None)]
	[ComDefaultInterface(typeof(IMicrophoneInfo))]
	[DataContract]
	public class MicrophoneInfo : DeviceInfo, IMicrophoneInfo
	{
		public MicrophoneInfo()
			: base(VideoOS.Platform.Kind.Microphone)
		{
		}

		/// <summary>
		/// The microphone's own recorder is passed, so the camera's recorder is used only when that
		/// is null. HardwareId stays empty.
		/// </summary>
		internal MicrophoneInfo(CalbeviaSession session, ICamera camera, IDevice microphone)
			: base(VideoOS.Platform.Kind.Microphone, session, camera, microphone.Guid, microphone.Name, microphone.Recorder, microphone)
		{
		}

		string IMicrophoneInfo.Id
		{
			get { return GuidHelper.ToString(Id); }
		}

		string IMicrophoneInfo.Kind
		{
			get { return GuidHelper.ToString(Kind); }
		}

		string IMicrophoneInfo.DeviceId
		{
			get { return GuidHelper.ToString(DeviceId); }
		}

		string IMicrophoneInfo.HardwareId
		{
			get { return GuidHelper.ToString(HardwareId); }
		}

		string IMicrophoneInfo.RecorderId
		{
			get { return GuidHelper.ToString(RecorderId); }
		}
	}
}
