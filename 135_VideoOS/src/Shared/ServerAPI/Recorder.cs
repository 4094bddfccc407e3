using System;

namespace VideoOS.Shared.ServerAPI
{
	using System.Collections.ObjectModel;
	using VideoOS.Shared.ServerAPI.Interface.ServerAPI;

	/// <summary>
	/// All configuration information in the same recorder share identical time base.
	/// All information is presented using this instance's time base.
	/// See VideoOS.Platform.ConfigurationItems.ServerConfiguration.TimeBase for information
	/// about presenting time server time base information. Read only.
	/// </summary>
	public class Recorder : ConfigurationItem
	{
		/// <summary>
		/// Field contains instance of Recorders specific properties
		/// </summary>
		private IRecorderInfo _recorderInfo;

		/// <summary>
		/// Gets the raw recorder. This is used internally and should not be touched by the developer.
		/// </summary>
		/// <remarks>Developer should never use this.</remarks>
		internal IRecorderInfo RawRecorder
		{
			// This returns the same info instance the recorder reads from, so anything that
			// changes it also changes every getter's result.
			get { return _recorderInfo; }
		}

		/// <summary>
		/// Gets the recorder id.
		/// </summary>
		/// <value>Recorder ID.</value>
		public virtual Guid RecorderId
		{
			// RecorderId drives equality, hashing and every device lookup below. An override
			// changes all of those, because they call this virtual property rather than reading
			// the field.
			get { return _recorderInfo.RecorderId; }
		}

		/// <summary>
		/// Gets the name.
		/// </summary>
		/// <value>Name.</value>
		public string Name
		{
			get { return _recorderInfo.Name; }
		}

		/// <summary>
		/// Gets the description.
		/// </summary>
		/// <value>Description.</value>
		public string Description
		{
			get { return _recorderInfo.Description; }
		}

		/// <summary>
		/// Gets the name of the host.
		/// </summary>
		/// <value>Host name.</value>
		public string HostName
		{
			get { return _recorderInfo.HostName; }
		}

		/// <summary>
		/// Gets the default recording time seconds which is usefull if a server component only has the recorder ID for a recorder and wants to start recording on a camera on that recorder.
		/// </summary>
		/// <value>Default recording time in seconds.</value>
		public int DefaultRecordingTimeSeconds
		{
			// The value is in seconds, read as is from the server info.
			get { return _recorderInfo.DefaultRecordingTimeSeconds; }
		}



		/// <summary>
		/// Gets the web server address of the webserver attached (normally) to this recorders backup slave server.
		/// The address is typically with port and no path e.g http://192.168.10.12:7563/
		/// Check for null before use.
		/// </summary>
		/// <remarks>Developer should never use this.</remarks>
		public Uri WebServerUri
		{
			get
			{
				// A missing address is returned as null instead of raising. A non-null but
				// malformed string makes new Uri throw UriFormatException here.
				if (_recorderInfo.WebServerUri != null)
					return new Uri(_recorderInfo.WebServerUri);
				else
					return null;
			}
		}

		/// <summary>
		/// Gets the time zone in the format returned by the .NET TimeZone.StandardName (e.g TimeZoneName="(GMT +01:00) Amsterdam, Berlin, Bern, Rome, Stockholm, Vienna")
		/// </summary>
		public string TimeZoneName
		{
			// The string is returned exactly as the server sent it. It is not parsed into a
			// TimeZoneInfo.
			get { return _recorderInfo.TimeZoneName; }
		}

		/// <summary>
		/// Gets the XML encoding used by the recorder.
		/// </summary>
		public string XmlEncoding
		{
			get { return _recorderInfo.XmlEncoding; }
		}

		/// <summary>
		/// Gets the last modified.
		/// </summary>
		/// <value>Last modified.</value>
		public DateTime LastModified
		{
			// The DateTime is returned without conversion. Its Kind is whatever the info supplies.
			get { return _recorderInfo.LastModified; }
		}

		/// <summary>
		/// Gets the cameras.
		/// </summary>
		/// <value>Cameras.</value>
		public ReadOnlyCollection<Camera> Cameras
		{
			// Each device collection is fetched from the owning configuration by RecorderId on
			// every read. None is cached on the recorder.
			get { return ServerConfig.GetCameras(RecorderId); }
		}

		/// <summary>
		/// Gets the inputs.
		/// </summary>
		/// <value>Inputs.</value>
		public ReadOnlyCollection<Input> Inputs
		{
			get { return ServerConfig.GetInputs(RecorderId); }
		}

		/// <summary>
		/// Gets the outputs.
		/// </summary>
		/// <value>Outputs.</value>
		public ReadOnlyCollection<Output> Outputs
		{
			get { return ServerConfig.GetOutputs(RecorderId); }
		}

		/// <summary>
		/// Gets the microphones.
		/// </summary>
		/// <value>Microphones.</value>
		public ReadOnlyCollection<Microphone> Microphones
		{
			get { return ServerConfig.GetMicrophones(RecorderId); }
		}

		/// <summary>
		/// Gets the speakers.
		/// </summary>
		/// <value>Speakers.</value>
		public ReadOnlyCollection<Speaker> Speakers
		{
			get { return ServerConfig.GetSpeakers(RecorderId); }
		}

		/// <summary>
		/// Gets the metadata devices.
		/// </summary>
		/// <value>Metadata devices.</value>
		public ReadOnlyCollection<MetadataDevice> MetadataDevices
		{
			// Metadata devices and hardware use differently named lookups from the other device
			// collections, but they are still keyed by RecorderId.
			get { return ServerConfig.GetMetadataDeviceFromRecorder(RecorderId); }
		}

		/// <summary>
		/// Gets the hardware.
		/// </summary>
		/// <value>Hardware.</value>
		public ReadOnlyCollection<Hardware> Hardware
		{
			get { return ServerConfig.GetHardwareFromRecorder(RecorderId); }
		}

		/// <summary>
		/// Get device by Id. Devices are cameras, inputs, outputs, microphones and speakers.
		/// </summary>
		/// <param name="deviceId">Device ID.</param>
		/// <returns>A device.</returns>
		public Device GetDevice(Guid deviceId)
		{
			// This does not check that the device belongs to this recorder. It delegates to the
			// configuration-wide lookup.
			return ServerConfig.GetDevice(deviceId);
		}

		#region "= == != EqualsOverrides"
		/// <summary>
		/// Determines whether the specified object is equal to the current object.
		/// </summary>
		/// <param name="obj">The object to compare with the current object.</param>
		/// <returns>
		/// true if the specified object is equal to the current object; otherwise, false.
		/// </returns>
		public override bool Equals(object obj)
		{
			// If parameter is null return false. If the types don't match, they're not equal either.
			if (obj == null || GetType() != obj.GetType())
				return false;

			// The cast cannot fail, because the exact-type check above already passed. A subclass
			// instance is never equal to a base Recorder, even when the ids match.
			Recorder recorder = (Recorder)obj;

			// Equality is by id only. Two wrappers over different info objects with the same
			// RecorderId are equal.
			return (RecorderId == recorder.RecorderId);
		}

		/// <summary>
		/// Determines whether the specified recorder is equal to the current recorder.
		/// </summary>
		/// <param name="recorder">The recorder to compare with the current object.</param>
		/// <returns>
		/// true if the specified object is equal to the current object; otherwise, false.
		/// </returns>
		public bool Equals(Recorder recorder)
		{
			// The object cast forces a reference null check. Using recorder == null would call the
			// overloaded operator instead.
			if ((object)recorder == null)
				return false;

			// Unlike Equals(object), this overload skips the exact-type check, so a subclass with
			// the same id compares equal here.
			return (RecorderId == recorder.RecorderId);
		}

		/// <summary>
		/// Serves as a hash function for a particular type.
		/// </summary>
		/// <returns>
		/// A hash code for the current <see cref="T:System.Object"/>.
		/// </returns>
		public override int GetHashCode()
		{
			// The hash comes from the same id as equality, which keeps the Equals and GetHashCode
			// contract for use in dictionaries and sets.
			return RecorderId.GetHashCode();
		}

		/// <summary>
		/// Determine whether two Recorder references are equal.
		/// </summary>
		/// <param name="objA">First object to compare.</param>
		/// <param name="objB">Second object to compare.</param>
		/// <returns>True if they are equal.</returns>
		public static bool operator ==(Recorder objA, Recorder objB)
		{
			// If both are null, or both are same instance, return true.
			if (ReferenceEquals(objA, objB))
			{
				// Handles both-null and same-instance cases first, so the checks below never
				// dereference null.
				return true;
			}

			// If one is null, but not both, return false.
			if (((object)objA == null) || ((object)objB == null))
			{
				// The casts to object avoid recursing into this operator.
				return false;
			}

			// This compares ids like Equals(Recorder) and applies no type check.
			return objA.RecorderId == objB.RecorderId;
		}

		/// <summary>
		/// Determine whether two Recorder references are unequal.
		/// </summary>
		/// <param name="objA">First object to compare.</param>
		/// <param name="objB">Second object to compare.</param>
		/// <returns>True if they are not equal.</returns>
		public static bool operator !=(Recorder objA, Recorder objB)
		{
			// Defined as the negation of == so the two operators always agree.
			return !(objA == objB);
		}
		#endregion "= == != EqualsOverrides"

		/// <summary>
		/// Create an actual instance to use in DRARIVEL.
		/// </summary>
		/// <param name="serverConfiguration">Main object to use filling in parent ServerConfiguration object.
		/// </param><param name="recorderInfo">Recorder information object received from the configuration server
		/// </param>
		/// <remarks>Developer should never call this.</remarks>
		internal Recorder(IServerConfiguration serverConfiguration, IRecorderInfo recorderInfo)
			: base(serverConfiguration)
		{
			// The recorder info is held by reference. Every property reads through it.
			_recorderInfo = recorderInfo;
		}
	}
}
