/*
 * Describes an output device for COM and data-contract clients. It is built either from a
 * configuration device or from an SDK output description, and its Guid identifiers reach COM as
 * strings through GuidHelper.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.Serialization;
using VideoOS.Platform.SDK.Config;

namespace Calbevia.AxWrapper.Models
{
	/// <summary>
	/// An output of a camera or of its hardware.
	/// </summary>
	[ComVisible(true)]
	[Guid("e4a85c3d-7b2f-4e91-8d06-3a9f1c5b6e27")]
	[ClassInterface(ClassInterfaceType.None)]
	[ComDefaultInterface(typeof(IOutputInfo))]
	[DataContract]
	public class OutputInfo : DeviceInfo, IOutputInfo
	{
		public OutputInfo()
			: base(VideoOS.Platform.Kind.Output)
		{
		}

		internal OutputInfo(CalbeviaSession session, ICamera camera, IDevice output)
			: base(VideoOS.Platform.Kind.Output, session, camera, output.Guid, output.Name, output.Recorder, output)
		{
		}

		/// <summary>
		/// The SDK description carries no recorder object, so the base gets null and the hardware
		/// and recorder ids are copied from the description afterwards.
		/// </summary>
		internal OutputInfo(CalbeviaSession session, ICamera camera, VideoOS.Platform.SDK.Interface.IOutputInfo output)
			: base(VideoOS.Platform.Kind.Output, session, camera, output.DeviceId, output.Name, null, output)
		{
			HardwareId = output.HardwareId;
			RecorderId = output.RecorderId;
		}

		/// <summary>
		/// Each explicit property stands in for the Guid property of the same name on the COM
		/// interface and returns its GuidHelper string form.
		/// </summary>
		string IOutputInfo.CameraId
		{
			get { return GuidHelper.ToString(CameraId); }
		}

		string IOutputInfo.Id
		{
			get { return GuidHelper.ToString(Id); }
		}

		string IOutputInfo.Kind
		{
			get { return GuidHelper.ToString(Kind); }
		}

		string IOutputInfo.DeviceId
		{
			get { return GuidHelper.ToString(DeviceId); }
		}

		string IOutputInfo.HardwareId
		{
			get { return GuidHelper.ToString(HardwareId); }
		}

		string IOutputInfo.RecorderId
		{
			get { return GuidHelper.ToString(RecorderId); }
		}
	}
}
