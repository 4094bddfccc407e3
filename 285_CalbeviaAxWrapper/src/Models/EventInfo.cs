/*
 * Models a user-defined event as a device of kind TriggerEvent, adding its event type and
 * string-typed ids for COM.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.Serialization;
using VideoOS.Platform.SDK.Config;

namespace Calbevia.AxWrapper.Models
{
	/// <summary>
	/// An event of a camera, with its type.
	/// </summary>
	[ComVisible(true)]
	[Guid("6a2e8f14-3c9b-4d57-a0e6-7b1d5f8c2e39")]
	[ClassInterface(ClassInterfaceType.None)]
	[ComDefaultInterface(typeof(IEventInfo))]
	[DataContract]
	public class EventInfo : DeviceInfo, IEventInfo
	{
		/// <summary>
		/// Sets only the kind; every other member keeps its default until CopyFrom or PopulateJson
		/// fills it.
		/// </summary>
		public EventInfo()
			: base(VideoOS.Platform.Kind.TriggerEvent)
		{
		}

		/// <summary>
		/// The event's own recorder is passed, so the camera's recorder is used only when that is
		/// null.
		/// </summary>
		internal EventInfo(CalbeviaSession session, ICamera camera, UserDefinedEvent userDefinedEvent)
			: base(VideoOS.Platform.Kind.TriggerEvent, session, camera, userDefinedEvent.Guid, userDefinedEvent.Name, userDefinedEvent.Recorder, userDefinedEvent)
		{
			EventType = userDefinedEvent.EventType;
		}

		[DataMember]
		public String EventType { get; protected set; }

		/// <summary>
		/// The interface repeats the base ids as strings and adds CameraId, which IDeviceInfo
		/// lacks.
		/// </summary>
		string IEventInfo.CameraId
		{
			get { return GuidHelper.ToString(CameraId); }
		}

		string IEventInfo.Id
		{
			get { return GuidHelper.ToString(Id); }
		}

		string IEventInfo.Kind
		{
			get { return GuidHelper.ToString(Kind); }
		}

		string IEventInfo.DeviceId
		{
			get { return GuidHelper.ToString(DeviceId); }
		}

		string IEventInfo.HardwareId
		{
			get { return GuidHelper.ToString(HardwareId); }
		}

		string IEventInfo.RecorderId
		{
			get { return GuidHelper.ToString(RecorderId); }
		}
	}
}
