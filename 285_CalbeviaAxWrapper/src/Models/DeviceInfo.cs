/*
 * Base for the wrapper's device models. It keeps a device's identifying Guids and name and the SDK
 * and service objects behind it. It also offers JSON round-tripping and string-typed Guid views
 * for the COM interface. The internal constructor fills the ids from SDK configuration, and
 * CopyFrom moves all of this between instances.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.Serialization;
using Calbevia.AxWrapper.Extensions;
using Newtonsoft.Json;
using VideoOS.Platform;

namespace Calbevia.AxWrapper.Models
{
	/// <summary>
	/// A device of a recorder (camera, microphone, speaker, event, input, output, preset): its ids and
	/// name, the camera it belongs to, and the SDK or service objects it was built from.
	/// </summary>
	[ComVisible(true)]
	[ClassInterface(ClassInterfaceType.None)]
	[ComDefaultInterface(typeof(IDeviceInfo))]
	[DataContract]
	public abstract class DeviceInfo : IDeviceInfo
	{
		protected DeviceInfo(Guid kind)
		{
			Kind = kind;
		}

		/// <summary>
		/// A device of the SDK's configuration, on the given camera (none for a device of its own).
		/// </summary>
		internal DeviceInfo(Guid kind, CalbeviaSession session, VideoOS.Platform.SDK.Config.ICamera camera, Guid id, String name, VideoOS.Platform.SDK.Config.IRecorder recorder, object sdkConfig)
			: this(kind)
		{
			Id = id;
			// Id and DeviceId start out as the same Guid.
			DeviceId = id;
			Name = name;
			// A recorder passed in wins. Otherwise the camera's recorder is used, and with
			// neither, RecorderId stays Guid.Empty.
			if (recorder == null && camera != null) recorder = camera.Recorder;
			if (recorder != null) RecorderId = recorder.Guid;
			// With no camera, CameraId stays Guid.Empty. That makes HasCamera false and, through
			// EmitDefaultValue = false, leaves it out of data contract output.
			if (camera != null) CameraId = camera.Guid;
			SdkConfig = sdkConfig;
			SdkItem = session.TryGetItem(id);
		}

		[DataMember]
		public Guid Id { get; protected set; }

		[DataMember]
		public String Name { get; protected set; }

		[DataMember]
		public Guid Kind { get; protected set; }

		[DataMember]
		public Guid DeviceId { get; protected set; }

		[DataMember]
		public Guid HardwareId { get; protected set; }

		[DataMember]
		public Guid RecorderId { get; protected set; }

		[DataMember(EmitDefaultValue = false)]
		public Guid CameraId { get; protected set; }

		[JsonIgnore]
		public Boolean HasCamera
		{
			get { return CameraId != Guid.Empty; }
		}

		[JsonIgnore]
		internal object SoapItem { get; set; }

		[JsonIgnore]
		internal object SdkConfig { get; set; }

		[JsonIgnore]
		internal Item SdkItem { get; set; }

		/// <summary>
		/// Kind is not copied, so the target keeps its own kind.
		/// </summary>
		public virtual void CopyFrom(DeviceInfo source)
		{
			Id = source.Id;
			Name = source.Name;
			DeviceId = source.DeviceId;
			HardwareId = source.HardwareId;
			RecorderId = source.RecorderId;
			CameraId = source.CameraId;
			SoapItem = source.SoapItem;
			SdkConfig = source.SdkConfig;
			SdkItem = source.SdkItem;
		}

		public string ToJson()
		{
			return this.ToJsonString();
		}

		public void PopulateJson(string json)
		{
			// Newtonsoft sets the JSON's members onto this existing instance instead of creating a
			// new one.
			JsonConvert.PopulateObject(json, this);
		}

		public override string ToString()
		{
			// Gives the name followed by the Guid in parentheses.
			return String.Format("{0} ({1})", Name, Id);
		}

		#region IDeviceInfo Members

		string IDeviceInfo.Id
		{
			// The COM interface sees each Guid as a string made by GuidHelper.
			get { return GuidHelper.ToString(Id); }
		}

		string IDeviceInfo.Kind
		{
			get { return GuidHelper.ToString(Kind); }
		}

		string IDeviceInfo.DeviceId
		{
			get { return GuidHelper.ToString(DeviceId); }
		}

		string IDeviceInfo.HardwareId
		{
			get { return GuidHelper.ToString(HardwareId); }
		}

		string IDeviceInfo.RecorderId
		{
			get { return GuidHelper.ToString(RecorderId); }
		}

		#endregion IDeviceInfo Members
	}
}
