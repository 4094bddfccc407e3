/*
 * Models a hardware input as a device of kind InputEvent. It takes its ids from the SDK input and
 * exposes them as strings for COM.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.Serialization;
using VideoOS.Platform.SDK.Config;

namespace Calbevia.AxWrapper.Models
{
	/// <summary>
	/// An input of a camera's hardware.
	/// </summary>
	[ComVisible(true)]
	[Guid("b7c3d9e2-5f1a-4a86-9c40-1e8d6b2f7a53")]
	[ClassInterface(ClassInterfaceType.None)]
	[ComDefaultInterface(typeof(IInputInfo))]
	[DataContract]
	public class InputInfo : DeviceInfo, IInputInfo
	{
		public InputInfo()
			: base(VideoOS.Platform.Kind.InputEvent)
		{
		}

		/// <summary>
		/// No recorder is passed, so the base falls back to the camera's recorder; the body then
		/// overwrites RecorderId with the input's own.
		/// </summary>
		internal InputInfo(CalbeviaSession session, ICamera camera, VideoOS.Platform.SDK.Interface.IInputInfo input)
			: base(VideoOS.Platform.Kind.InputEvent, session, camera, input.DeviceId, input.Name, null, input)
		{
			// HardwareId is set only here; the base constructor leaves it empty.
			HardwareId = input.HardwareId;
			RecorderId = input.RecorderId;
		}

		string IInputInfo.CameraId
		{
			get { return GuidHelper.ToString(CameraId); }
		}

		string IInputInfo.Id
		{
			get { return GuidHelper.ToString(Id); }
		}

		string IInputInfo.Kind
		{
			get { return GuidHelper.ToString(Kind); }
		}

		string IInputInfo.DeviceId
		{
			get { return GuidHelper.ToString(DeviceId); }
		}

		string IInputInfo.HardwareId
		{
			get { return GuidHelper.ToString(HardwareId); }
		}

		string IInputInfo.RecorderId
		{
			get { return GuidHelper.ToString(RecorderId); }
		}
	}
}
