/*
 * Turns one status notification from a recording server into a COM-visible event object.
 * RecorderEventMonitor builds it from the recorder, the device id, the looked-up device and the
 * raw status arguments. The class stores Guids and a DateTime for .NET callers. The explicitly
 * implemented IRecorderEventArgs members give COM clients the same ids as strings through
 * GuidHelper, and the property dictionary through its interface.
 */
using System;
using System.Runtime.InteropServices;
using Calbevia.AxWrapper.Models;
using VideoOS.Platform.SDK.StatusClient;
using VideoOS.Platform.SDK.StatusClient.StatusEventArgs;

namespace Calbevia.AxWrapper
{
	/// <summary>
	/// A state change or an event of a recorder's device: the recorder, the device and its camera,
	/// the kind of change, and the status values as properties.
	/// </summary>
	[ComVisible(true)]
	[Guid("5c9e3b72-8a1f-4d46-b2e5-0f7a6c4d9e18")]
	[ClassInterface(ClassInterfaceType.None)]
	[ComDefaultInterface(typeof(IRecorderEventArgs))]
	public class RecorderEventArgs : EventArgs, IRecorderEventArgs
	{
		internal RecorderEventArgs(RecorderInfo recorder, Guid deviceId, DeviceInfo device, string eventCategory, StatusApiEventArgs status)
		{
			RecorderId = recorder.Id;
			DeviceId = deviceId;
			// A camera uses its own Id, and another device kind uses the CameraId it carries. When
			// the monitor's lookup found no device (null), CameraId is Guid.Empty.
			CameraId = device is CameraInfo ? device.Id : device != null ? device.CameraId : Guid.Empty;
			EventCategory = eventCategory;
			Time = status.Time;
			Result = status;
			EventProperties = PropertyDictionary.FromSerializedJObject(status);
		}

		public object Result { get; private set; }

		public object UserState { get; set; }

		public Guid RecorderId { get; private set; }

		public Guid CameraId { get; private set; }

		public Guid DeviceId { get; private set; }

		public PropertyDictionary EventProperties { get; private set; }

		public DateTime Time { get; private set; }

		public string EventCategory { get; private set; }

		/// <summary>
		/// Because this is implemented explicitly, COM callers see a string while .NET callers of
		/// the class still get the Guid property.
		/// </summary>
		string IRecorderEventArgs.RecorderId
		{
			get { return GuidHelper.ToString(RecorderId); }
		}

		string IRecorderEventArgs.CameraId
		{
			get { return GuidHelper.ToString(CameraId); }
		}

		string IRecorderEventArgs.DeviceId
		{
			get { return GuidHelper.ToString(DeviceId); }
		}

		IPropertyDictionary IRecorderEventArgs.EventProperties
		{
			get { return EventProperties; }
		}

		public override string ToString()
		{
			// The "o" format writes Time in round-trip ISO 8601 form.
			return String.Format("{0} {1} on {2} at {3:o}", EventCategory, DeviceId, RecorderId, Time);
		}
	}
}
