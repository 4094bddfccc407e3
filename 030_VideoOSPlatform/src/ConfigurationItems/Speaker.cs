using System;
using System.Globalization;
using System.Diagnostics.CodeAnalysis;
using VideoOS.ConfigurationApi.ClientService;
using VideoOS.Platform.Proxy.ConfigApi;
using VideoOS.Platform.Util;

namespace VideoOS.Platform.ConfigurationItems
{
	/// <summary>
	/// Speaker contains all the information about a speaker device - settings etc.
	/// Speaker is the topnode of the speaker device tree in the configuration API
	/// </summary>
	[ExcludeFromCodeCoverage]
	public class Speaker : IConfigurationItem
	{
		/// <summary>
		/// All items must be based on a ConfigurationItem
		/// </summary>
		/// <param name="serverId">The ServerId this item belongs to</param>
		/// <param name="speaker">The CM item</param>
		public Speaker(ServerId serverId, ConfigurationItem speaker) : base (serverId, speaker) {}

        /// <summary>
		/// All items must be based on a ConfigurationItem
		/// </summary>
		/// <param name="serverId">The ServerId this item belongs to</param>
		/// <param name="path">CM path</param>
		public Speaker(ServerId serverId, string path) : base(serverId, path) {}

        /// <summary>
		/// All items must be based on a FQID
		/// </summary>
		/// <param name="fqid">The FQID this item belongs to</param>
		public Speaker(FQID fqid) : base(fqid) {}

		/// <summary>
		/// ClientSettingsFolder..
		/// </summary>
		public ClientSettingsFolder ClientSettingsFolder
		{
			get
			{
				// This returns the first child whose ItemType matches, or null. Each read walks
				// Children() again and builds a new instance, so two reads never give the same
				// object.
				foreach (ConfigurationItem item in Wrapper.Children())
				{
					if (item.ItemType == "ClientSettingsFolder")
						return new ClientSettingsFolder(ServerId, item);
				}
				// Null when the item has no child of this type. Callers must check before using
				// the folder.
				return null;
			}
		}

		/// <summary>
		/// CustomPropertiesFolder..
		/// </summary>
		public CustomPropertiesFolder CustomPropertiesFolder
		{
			get
			{
				foreach (ConfigurationItem item in Wrapper.Children())
				{
					if (item.ItemType == "CustomPropertiesFolder")
						return new CustomPropertiesFolder(ServerId, item);
				}
				return null;
			}
		}

		/// <summary>
		/// DeviceDriverSettingsFolder..
		/// </summary>
		public DeviceDriverSettingsFolder DeviceDriverSettingsFolder
		{
			get
			{
				foreach (ConfigurationItem item in Wrapper.Children())
				{
					if (item.ItemType == "DeviceDriverSettingsFolder")
						return new DeviceDriverSettingsFolder(ServerId, item);
				}
				return null;
			}
		}

		/// <summary>
		/// HardwareDeviceEventFolder..
		/// </summary>
		public HardwareDeviceEventFolder HardwareDeviceEventFolder
		{
			get
			{
				foreach (ConfigurationItem item in Wrapper.Children())
				{
					if (item.ItemType == "HardwareDeviceEventFolder")
						return new HardwareDeviceEventFolder(ServerId, item);
				}
				return null;
			}
		}

		/// <summary>
		/// The Enabled property specifies whether the device is enabled or disabled.
		/// </summary>
		public bool Enabled
		{
			get
			{
				// Enabled is read from EnableProperty on the underlying item, not through
				// GetPropertyValue like the other settings.
				return Wrapper.ConfigurationItem.EnableProperty.Enabled;
			}
			set
			{
				Wrapper.ConfigurationItem.EnableProperty.Enabled = value;
				// Every setter raises IsDirty after writing the value. A setter that skipped it
				// would leave its change unmarked.
				Wrapper.IsDirty = true;
			}
		}
		/// <summary>
		/// The Id property is internally generated, automatically created when new device record is set up.
		/// </summary>
		[SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
		public string Id
		{
			get
			{
				// There is no setter. Id can only be read through this class.
				return Wrapper.GetPropertyValue("Id");
			}
		}
		/// <summary>
		/// The Channel property is represents a device channel
		/// </summary>
		[SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
		public int Channel
		{
			get
			{
                string val = Wrapper.GetPropertyValue("Channel");
                int valInt = 0;
                // int.TryParse uses the current culture. Missing or non-numeric text gives 0, so 0
                // cannot be told apart from a failed read.
                if (int.TryParse(val, out valInt))
                    return valInt;
                return 0;
			}
		}
		/// <summary>
		/// The CreatedDate property keeps track of when the device record was created.
		/// </summary>
		[SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
		public DateTime CreatedDate
		{
			get
			{
                DateTime dt;
                // DateTime.TryParse uses the current culture. On missing or unparsable text this
                // returns DateTime.MinValue, which callers can test for.
                if (DateTime.TryParse( Wrapper.GetPropertyValue("CreatedDate"), out dt ) )
                    return dt;
                return DateTime.MinValue;
			}
		}
		/// <summary>
		/// The LastModified property keeps track of when the device record was modified.
		/// </summary>
		[SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
		public DateTime LastModified
		{
			get
			{
                DateTime dt;
                if (DateTime.TryParse( Wrapper.GetPropertyValue("LastModified"), out dt ) )
                    return dt;
                return DateTime.MinValue;
			}
		}
		/// <summary>
		/// The GisPoint property defines the device geolocation.
		/// </summary>
		[SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
		public string GisPoint
		{
			get
			{
				return Wrapper.GetPropertyValue("GisPoint");
			}
			set
			{
				Wrapper.SetPropertyValue("GisPoint", value);
				Wrapper.IsDirty = true;
			}
		}
		/// <summary>
		/// The ShortName property defines a short name for the device (used in Smart Client etc.).
		/// </summary>
		[SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
		public string ShortName
		{
			get
			{
				return Wrapper.GetPropertyValue("ShortName");
			}
			set
			{
				Wrapper.SetPropertyValue("ShortName", value);
				Wrapper.IsDirty = true;
			}
		}
		/// <summary>
		/// The Icon property defines an icon to represent the device in the Environment.
		/// </summary>
		[SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
		public int Icon
		{
			get
			{
                string val = Wrapper.GetPropertyValue("Icon");
                int valInt = 0;
                if (int.TryParse(val, out valInt))
                    return valInt;
                return 0;
			}
			set
			{
				// The value is written with the invariant culture and read back with int.TryParse.
				// Plain digits such as "3" read the same either way.
				Wrapper.SetPropertyValue("Icon", value.ToString(CultureInfo.InvariantCulture));
				Wrapper.IsDirty = true;
			}
		}
		/// <summary>
		/// The CoverageDirection property defines the camera coverage - angular direction in degrees (left/right).
		/// </summary>
		[SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
		public double CoverageDirection
		{
			get
			{
                string val = Wrapper.GetPropertyValue("CoverageDirection");
                double valDouble = 0;
                // Reading with InvariantCulture matches the invariant text the setter writes. For
                // example, "12.5" reads as 12.5 even where the machine's culture uses a comma as
                // the decimal mark.
                if (double.TryParse(val, System.Globalization.NumberStyles.Any, CultureInfo.InvariantCulture, out valDouble))
                    return valDouble;
                return 0;
			}
			set
			{
				// Writing with InvariantCulture always uses a dot for the decimal mark, so the
				// getter's invariant parse reads the same value back.
				Wrapper.SetPropertyValue("CoverageDirection", value.ToString(CultureInfo.InvariantCulture));
				Wrapper.IsDirty = true;
			}
		}
		/// <summary>
		/// The CoverageDepth property defines the camera coverage - depth in meters.
		/// </summary>
		[SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
		public double CoverageDepth
		{
			get
			{
                string val = Wrapper.GetPropertyValue("CoverageDepth");
                double valDouble = 0;
                if (double.TryParse(val, System.Globalization.NumberStyles.Any, CultureInfo.InvariantCulture, out valDouble))
                    return valDouble;
                return 0;
			}
			set
			{
				Wrapper.SetPropertyValue("CoverageDepth", value.ToString(CultureInfo.InvariantCulture));
				Wrapper.IsDirty = true;
			}
		}
		/// <summary>
		/// The CoverageFieldOfView property defines the camera coverage - angular field of view (width/height).
		/// </summary>
		[SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
		public double CoverageFieldOfView
		{
			get
			{
                string val = Wrapper.GetPropertyValue("CoverageFieldOfView");
                double valDouble = 0;
                if (double.TryParse(val, System.Globalization.NumberStyles.Any, CultureInfo.InvariantCulture, out valDouble))
                    return valDouble;
                return 0;
			}
			set
			{
				Wrapper.SetPropertyValue("CoverageFieldOfView", value.ToString(CultureInfo.InvariantCulture));
				Wrapper.IsDirty = true;
			}
		}
		/// <summary>
		/// The RecordingEnabled property specifies whether the device should record or not.
		/// </summary>
		[SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
		public bool RecordingEnabled
		{
			get
			{
                string val = Wrapper.GetPropertyValue("RecordingEnabled");
                bool valBool = false;
                // bool.TryParse ignores case, so the "True" or "False" written by the setter reads
                // back correctly. Any other text gives false.
                if (bool.TryParse(val, out valBool))
                    return valBool;
                return false;
			}
			set
			{
				// bool.ToString writes "True" or "False" regardless of culture.
				Wrapper.SetPropertyValue("RecordingEnabled", value.ToString());
				Wrapper.IsDirty = true;
			}
		}
		/// <summary>
		/// The PrebufferEnabled property defines whether to enable pre-buffering for the device. Enabling this property allows the system to avoid situations where recordings are started too late to be preserved.
		/// </summary>
		[SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
		public bool PrebufferEnabled
		{
			get
			{
                string val = Wrapper.GetPropertyValue("PrebufferEnabled");
                bool valBool = false;
                if (bool.TryParse(val, out valBool))
                    return valBool;
                return false;
			}
			set
			{
				Wrapper.SetPropertyValue("PrebufferEnabled", value.ToString());
				Wrapper.IsDirty = true;
			}
		}
		/// <summary>
		/// The PrebufferInMemory property defines whether to store the pre-buffer in memory.
		/// </summary>
		[SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
		public bool PrebufferInMemory
		{
			get
			{
                string val = Wrapper.GetPropertyValue("PrebufferInMemory");
                bool valBool = false;
                if (bool.TryParse(val, out valBool))
                    return valBool;
                return false;
			}
			set
			{
				Wrapper.SetPropertyValue("PrebufferInMemory", value.ToString());
				Wrapper.IsDirty = true;
			}
		}
		/// <summary>
		/// The PrebufferSeconds property specifies the seconds of pre-buffering that should be used, before a recording is actually started. It is recommended that you use the default value of 3 seconds. The time can temporarily be set higher for troubleshooting purposes, but if the time is too long, and too much data is buffered, the system might lose the communication to the device because it may be too busy encrypting the backlog data.
		/// </summary>
		[SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
		public int PrebufferSeconds
		{
			get
			{
                string val = Wrapper.GetPropertyValue("PrebufferSeconds");
                int valInt = 0;
                if (int.TryParse(val, out valInt))
                    return valInt;
                return 0;
			}
			set
			{
				// There is no range check, so zero or negative seconds are written as given.
				Wrapper.SetPropertyValue("PrebufferSeconds", value.ToString(CultureInfo.InvariantCulture));
				Wrapper.IsDirty = true;
			}
		}
		/// <summary>
		/// The EdgeStorageEnabled property defines whether the record server allows the retrieval of recordings for the device from edge storage.
		/// </summary>
		[SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
		public bool EdgeStorageEnabled
		{
			get
			{
                string val = Wrapper.GetPropertyValue("EdgeStorageEnabled");
                bool valBool = false;
                if (bool.TryParse(val, out valBool))
                    return valBool;
                return false;
			}
			set
			{
				Wrapper.SetPropertyValue("EdgeStorageEnabled", value.ToString());
				Wrapper.IsDirty = true;
			}
		}

		/// <summary>
		/// The EdgeStoragePlaybackEnabled property defines whether the playback availability for a device on the edge storage.
		/// </summary>
		[SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
		public bool EdgeStoragePlaybackEnabled
		{
			get
			{
                string val = Wrapper.GetPropertyValue("EdgeStoragePlaybackEnabled");
                bool valBool = false;
                if (bool.TryParse(val, out valBool))
                    return valBool;
                return false;
			}
			set
			{
				Wrapper.SetPropertyValue("EdgeStoragePlaybackEnabled", value.ToString());
				Wrapper.IsDirty = true;
			}
		}

		/// <summary>
		/// The ManualRecordingTimeoutEnabled property defines whether to specify a time limit for manual recording.
		/// </summary>
		[SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
		public bool ManualRecordingTimeoutEnabled
		{
			get
			{
                string val = Wrapper.GetPropertyValue("ManualRecordingTimeoutEnabled");
                bool valBool = false;
                if (bool.TryParse(val, out valBool))
                    return valBool;
                return false;
			}
			set
			{
				Wrapper.SetPropertyValue("ManualRecordingTimeoutEnabled", value.ToString());
				Wrapper.IsDirty = true;
			}
		}
		/// <summary>
		/// The ManualRecordingTimeoutMinutes property defines a time limit for manual recording.
		/// </summary>
		[SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
		public int ManualRecordingTimeoutMinutes
		{
			get
			{
                string val = Wrapper.GetPropertyValue("ManualRecordingTimeoutMinutes");
                int valInt = 0;
                if (int.TryParse(val, out valInt))
                    return valInt;
                return 0;
			}
			set
			{
				// The minute count is written unchecked. Whether it applies also depends on
				// ManualRecordingTimeoutEnabled, which is a separate property.
				Wrapper.SetPropertyValue("ManualRecordingTimeoutMinutes", value.ToString(CultureInfo.InvariantCulture));
				Wrapper.IsDirty = true;
			}
		}
		/// <summary>
		/// The RecordingStorage property specifies the device recording storage.
		/// </summary>
		[SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
		public string RecordingStorage
		{
			get
			{
				// There is no setter. ChangeDeviceRecordingStorage is the member here that takes a
				// new storage.
				return Wrapper.GetPropertyValue("RecordingStorage");
			}
		}
 

        #region Method Wrappers
		/// <summary>
		/// Method wrapper for method 'GetOtherRecordingServersWithMedia'.
		/// </summary>
		/// <returns>ClassCollectionServerTask. <see cref="ClassCollectionServerTask" />. Can be null.</returns>
		[SuppressMessage("Microsoft.Design", "CA1024: UsePropertiesWhereAppropriate")]
		[SuppressMessage("Microsoft.Naming", "CA1704: IdentifiersShouldBeSpelledCorrectly")]
		public ClassCollectionServerTask GetOtherRecordingServersWithMedia()
		{
			try
			{
				// The first ExecuteMethod on the item returns a wrapper for the named method, and
				// the second ExecuteMethod on that wrapper produces the result. No arguments are
				// set in between because this method takes none.
				ConfigurationApiItemWrapper wrapper = Wrapper.ExecuteMethod("GetOtherRecordingServersWithMedia");

				return new ClassCollectionServerTask(wrapper.ExecuteMethod("GetOtherRecordingServersWithMedia"));
			}
			// maybe a new method. Then this will fail.
			catch (ArgumentException argex)
			{
                // Only ArgumentException becomes a logged null result. Any other exception from
                // ExecuteMethod or SetProperty goes on to the caller.
                EnvironmentManager.Instance.Log(false, "Speaker", "Unable to call method 'GetOtherRecordingServersWithMedia':" + argex.Message);
			}
			// Null means the call failed with ArgumentException, so callers have to check for it
			// before using the task.
			return null;
		}
		/// <summary>
		/// Method wrapper for method 'GetOtherRecordingStoragesWithMedia'.
		/// </summary>
		/// <returns>ClassCollectionServerTask. <see cref="ClassCollectionServerTask" />. Can be null.</returns>
		[SuppressMessage("Microsoft.Design", "CA1024: UsePropertiesWhereAppropriate")]
		[SuppressMessage("Microsoft.Naming", "CA1704: IdentifiersShouldBeSpelledCorrectly")]
		public ClassCollectionServerTask GetOtherRecordingStoragesWithMedia()
		{
			try
			{
				ConfigurationApiItemWrapper wrapper = Wrapper.ExecuteMethod("GetOtherRecordingStoragesWithMedia");

				return new ClassCollectionServerTask(wrapper.ExecuteMethod("GetOtherRecordingStoragesWithMedia"));
			}
			// maybe a new method. Then this will fail.
			catch (ArgumentException argex)
			{
                EnvironmentManager.Instance.Log(false, "Speaker", "Unable to call method 'GetOtherRecordingStoragesWithMedia':" + argex.Message);
			}
			return null;
		}

		/// <summary>
		/// Method wrapper for method 'RetrieveEdgeStorage' which starts immediately after the call is made.
		/// </summary>
		/// <param name="startTime">Retrieve data with sequences starting from this time.</param>
		/// <param name="endTime">Retrieve data with sequences ending before this time.</param>
		/// <returns>ServerTask. <see cref="ServerTask" />. Can be null.</returns>
		[SuppressMessage("Microsoft.Design", "CA1024: UsePropertiesWhereAppropriate")]
		[SuppressMessage("Microsoft.Naming", "CA1704: IdentifiersShouldBeSpelledCorrectly")]
		public ServerTask RetrieveEdgeStorage(DateTime startTime, DateTime endTime)
		{
			try
			{
				// Call order matters here. The item's ExecuteMethod returns a wrapper for the
				// method's arguments, both times are set on it, and only then does the second
				// ExecuteMethod on that wrapper run. Arguments set after the second call would not
				// be part of it.
				ConfigurationApiItemWrapper wrapper = Wrapper.ExecuteMethod("RetrieveEdgeStorage");
				// The times reach the server as strings built by TimeConvert.ToGmtString, not as
				// DateTime values. Nothing here checks that startTime is earlier than endTime.
				wrapper.SetProperty("startTime", TimeConvert.ToGmtString(startTime));
				wrapper.SetProperty("endTime", TimeConvert.ToGmtString(endTime));

				return new ServerTask(wrapper.ExecuteMethod("RetrieveEdgeStorage"));
			}
			// maybe a new method. Then this will fail.
			catch (ArgumentException argex)
			{
                EnvironmentManager.Instance.Log(false, "Speaker", "Unable to call method 'RetrieveEdgeStorage':" + argex.Message);
			}
			return null;
		}

		/// <summary>
		/// Method wrapper for method 'RetrieveEdgeStorage'.
		/// </summary>
		/// <returns>RetrieveEdgeStorageServerTask. <see cref="RetrieveEdgeStorageServerTask" />. Can be null.</returns>
		[SuppressMessage("Microsoft.Design", "CA1024: UsePropertiesWhereAppropriate")]
		[SuppressMessage("Microsoft.Naming", "CA1704: IdentifiersShouldBeSpelledCorrectly")]
		public RetrieveEdgeStorageServerTask RetrieveEdgeStorage()
		{
			try
			{
				// Only the first ExecuteMethod step runs here. The wrapper is handed to the typed
				// task without the second call, unlike the overload that takes times.
				return new RetrieveEdgeStorageServerTask(Wrapper.ExecuteMethod("RetrieveEdgeStorage"));
			}
			// maybe a new method. Then this will fail.
			catch (ArgumentException argex)
			{
                EnvironmentManager.Instance.Log(false, "Speaker", "Unable to call method 'RetrieveEdgeStorage':" + argex.Message);
			}
			return null;
		}
		/// <summary>
		/// Method wrapper for method 'TruncateStorage'.
		/// </summary>
		/// <returns>ServerTask. <see cref="ServerTask" />. Can be null.</returns>
		[SuppressMessage("Microsoft.Design", "CA1024: UsePropertiesWhereAppropriate")]
		[SuppressMessage("Microsoft.Naming", "CA1704: IdentifiersShouldBeSpelledCorrectly")]
		public ServerTask TruncateStorage()
		{
			try
			{
				// This uses the same two-step call as the methods with arguments, but sets nothing
				// on the wrapper in between.
				ConfigurationApiItemWrapper wrapper = Wrapper.ExecuteMethod("TruncateStorage");

				return new ServerTask(wrapper.ExecuteMethod("TruncateStorage"));
			}
			// maybe a new method. Then this will fail.
			catch (ArgumentException argex)
			{
                EnvironmentManager.Instance.Log(false, "Speaker", "Unable to call method 'TruncateStorage':" + argex.Message);
			}
			return null;
		}
		/// <summary>
		/// Method wrapper for method 'TruncateStorageOnOtherRecordingServer' which starts immediately after the call is made.
		/// </summary>
		/// <param name="itemSelection">The name of the recording server.</param>
		/// <returns>ServerTask. <see cref="ServerTask" />. Can be null.</returns>
		[SuppressMessage("Microsoft.Design", "CA1024: UsePropertiesWhereAppropriate")]
		[SuppressMessage("Microsoft.Naming", "CA1704: IdentifiersShouldBeSpelledCorrectly")]
		public ServerTask TruncateStorageOnOtherRecordingServer(string itemSelection)
		{
			try
			{
				ConfigurationApiItemWrapper wrapper = Wrapper.ExecuteMethod("TruncateStorageOnOtherRecordingServer");
				// itemSelection is passed on unchanged. A null or unknown server name is not
				// checked before the call.
				wrapper.SetProperty("ItemSelection", itemSelection);

				return new ServerTask(wrapper.ExecuteMethod("TruncateStorageOnOtherRecordingServer"));
			}
			// maybe a new method. Then this will fail.
			catch (ArgumentException argex)
			{
                EnvironmentManager.Instance.Log(false, "Speaker", "Unable to call method 'TruncateStorageOnOtherRecordingServer':" + argex.Message);
			}
			return null;
		}

		/// <summary>
		/// Method wrapper for method 'TruncateStorageOnOtherRecordingServer'.
		/// </summary>
		/// <returns>TruncateStorageOnOtherRecordingServerServerTask. <see cref="TruncateStorageOnOtherRecordingServerServerTask" />. Can be null.</returns>
		[SuppressMessage("Microsoft.Design", "CA1024: UsePropertiesWhereAppropriate")]
		[SuppressMessage("Microsoft.Naming", "CA1704: IdentifiersShouldBeSpelledCorrectly")]
		public TruncateStorageOnOtherRecordingServerServerTask TruncateStorageOnOtherRecordingServer()
		{
			try
			{
				// This overload stops after the first ExecuteMethod and passes that wrapper to the
				// typed task, with no argument set.
				return new TruncateStorageOnOtherRecordingServerServerTask(Wrapper.ExecuteMethod("TruncateStorageOnOtherRecordingServer"));
			}
			// maybe a new method. Then this will fail.
			catch (ArgumentException argex)
			{
                EnvironmentManager.Instance.Log(false, "Speaker", "Unable to call method 'TruncateStorageOnOtherRecordingServer':" + argex.Message);
			}
			return null;
		}
		/// <summary>
		/// Method wrapper for method 'ChangeDeviceRecordingStorage' which starts immediately after the call is made.
		/// </summary>
		/// <param name="itemSelection">The name of the recording storage.</param>
		/// <param name="moveData">Move data already recorded to the new storage location.</param>
		/// <returns>ServerTask. <see cref="ServerTask" />. Can be null.</returns>
		[SuppressMessage("Microsoft.Design", "CA1024: UsePropertiesWhereAppropriate")]
		[SuppressMessage("Microsoft.Naming", "CA1704: IdentifiersShouldBeSpelledCorrectly")]
		public ServerTask ChangeDeviceRecordingStorage(string itemSelection, bool moveData)
		{
			try
			{
				ConfigurationApiItemWrapper wrapper = Wrapper.ExecuteMethod("ChangeDeviceRecordingStorage");
				wrapper.SetProperty("ItemSelection", itemSelection);
				// bool.ToString gives "True" or "False", whatever the culture, and that text is
				// what moveData carries.
				wrapper.SetProperty("moveData", moveData.ToString());

				return new ServerTask(wrapper.ExecuteMethod("ChangeDeviceRecordingStorage"));
			}
			// maybe a new method. Then this will fail.
			catch (ArgumentException argex)
			{
                EnvironmentManager.Instance.Log(false, "Speaker", "Unable to call method 'ChangeDeviceRecordingStorage':" + argex.Message);
			}
			return null;
		}

		/// <summary>
		/// Method wrapper for method 'ChangeDeviceRecordingStorage'.
		/// </summary>
		/// <returns>ChangeDeviceRecordingStorageServerTask. <see cref="ChangeDeviceRecordingStorageServerTask" />. Can be null.</returns>
		[SuppressMessage("Microsoft.Design", "CA1024: UsePropertiesWhereAppropriate")]
		[SuppressMessage("Microsoft.Naming", "CA1704: IdentifiersShouldBeSpelledCorrectly")]
		public ChangeDeviceRecordingStorageServerTask ChangeDeviceRecordingStorage()
		{
			try
			{
				// Like the other parameterless overloads, this one wraps the first ExecuteMethod
				// result without running the second step.
				return new ChangeDeviceRecordingStorageServerTask(Wrapper.ExecuteMethod("ChangeDeviceRecordingStorage"));
			}
			// maybe a new method. Then this will fail.
			catch (ArgumentException argex)
			{
                EnvironmentManager.Instance.Log(false, "Speaker", "Unable to call method 'ChangeDeviceRecordingStorage':" + argex.Message);
			}
			return null;
		}
		/// <summary>
		/// Method wrapper for method 'ChangeSecurityPermissions'.
		/// </summary>
		/// <param name="userPath">User path of the role.</param>
		/// <returns>ServerTask. <see cref="ServerTask" />. Can be null.</returns>
		[SuppressMessage("Microsoft.Design", "CA1024: UsePropertiesWhereAppropriate")]
		[SuppressMessage("Microsoft.Naming", "CA1704: IdentifiersShouldBeSpelledCorrectly")]
		public ServerTask ChangeSecurityPermissions(string userPath)
		{
			try
			{
				ConfigurationApiItemWrapper wrapper = Wrapper.ExecuteMethod("ChangeSecurityPermissions");
				// userPath is passed through as given, with no null or format check.
				wrapper.SetProperty("UserPath", userPath);

				return new ServerTask(wrapper.ExecuteMethod("ChangeSecurityPermissions"));
			}
			// maybe a new method. Then this will fail.
			catch (ArgumentException argex)
			{
                EnvironmentManager.Instance.Log(false, "Speaker", "Unable to call method 'ChangeSecurityPermissions':" + argex.Message);
			}
			return null;
		}
		/// <summary>
		/// Method wrapper for method 'ChangeSecurityPermissions'.
		/// </summary>
		/// <returns>ChangeSecurityPermissionsServerTask. <see cref="ChangeSecurityPermissionsServerTask" />. Can be null.</returns>
		[SuppressMessage("Microsoft.Design", "CA1024: UsePropertiesWhereAppropriate")]
		[SuppressMessage("Microsoft.Naming", "CA1704: IdentifiersShouldBeSpelledCorrectly")]
		public ChangeSecurityPermissionsServerTask ChangeSecurityPermissions()
		{
			try
			{
				// This returns the typed task around the first ExecuteMethod result. No UserPath
				// is set and no second call is made.
				return new ChangeSecurityPermissionsServerTask(Wrapper.ExecuteMethod("ChangeSecurityPermissions"));
			}
			// maybe a new method. Then this will fail.
			catch (ArgumentException argex)
			{
                EnvironmentManager.Instance.Log(false, "Speaker", "Unable to call method 'ChangeSecurityPermissions':" + argex.Message);
			}
			return null;
		}
        #endregion
	}
}
