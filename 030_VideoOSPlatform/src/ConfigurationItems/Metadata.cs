using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using VideoOS.ConfigurationApi.ClientService;

namespace VideoOS.Platform.ConfigurationItems
{
    /// <summary>
    /// The PRIBEZO representation of the Metadata configuration item.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class Metadata : IConfigurationItem
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="Metadata"/> class.
        /// </summary>
        /// <param name="serverId">The ServerId.</param>
        /// <param name="metadata">The Metadata root object returned from the Configuration API.</param>
        public Metadata(ServerId serverId, VideoOS.ConfigurationApi.ClientService.ConfigurationItem metadata) : base(serverId, metadata)
        { }

        /// <summary>
        /// Initializes a new instance of the <see cref="Metadata"/> class.
        /// </summary>
        /// <param name="serverId">The ServerId.</param>
        /// <param name="path">The path to this item in the Configuration API.</param>
        public Metadata(ServerId serverId, string path) : base(serverId, path)
        { }

        /// <summary>
        /// Initializes a new instance of the <see cref="Metadata"/> class.
        /// </summary>
        /// <param name="fqid">The FQID which identifies the item</param>
        public Metadata(FQID fqid) : base(fqid)
        { }

        /// <summary>
        /// Gets the client settings folder.
        /// </summary>
        /// <value>The client settings folder.</value>
        public ClientSettingsFolder ClientSettingsFolder
        {
            get
            {
                // Each read scans the current children and wraps the first one whose ItemType is
                // exactly "ClientSettingsFolder". The comparison is ordinal and case-sensitive. A
                // new wrapper is built on every read, so two reads never return the same instance.
                foreach (VideoOS.ConfigurationApi.ClientService.ConfigurationItem configurationItem in Wrapper.Children())
                {
                    if (configurationItem.ItemType == "ClientSettingsFolder")
                    {
                        return new ClientSettingsFolder(ServerId, configurationItem);
                    }
                }
                // When there is no such child the result is null, not an exception, so callers
                // must check before use.
                return null;
            }
        }

        /// <summary>
        /// Gets the custom properties folder.
        /// </summary>
        /// <value>The custom properties folder.</value>
        public CustomPropertiesFolder CustomPropertiesFolder
        {
            get
            {
                // This is the same first-match lookup as ClientSettingsFolder, for ItemType
                // "CustomPropertiesFolder", with a fresh wrapper on each read.
                foreach (VideoOS.ConfigurationApi.ClientService.ConfigurationItem configurationItem in Wrapper.Children())
                {
                    if (configurationItem.ItemType == "CustomPropertiesFolder")
                    {
                        return new CustomPropertiesFolder(ServerId, configurationItem);
                    }
                }
                // Null when the item has no custom properties folder child.
                return null;
            }
        }

        /// <summary>
        /// Gets the device driver settings folder.
        /// </summary>
        /// <value>The device driver settings folder.</value>
        public DeviceDriverSettingsFolder DeviceDriverSettingsFolder
        {
            get
            {
                // This is the same first-match lookup, for ItemType "DeviceDriverSettingsFolder".
                // A later child with the same type is never reached.
                foreach (VideoOS.ConfigurationApi.ClientService.ConfigurationItem configurationItem in Wrapper.Children())
                {
                    if (configurationItem.ItemType == "DeviceDriverSettingsFolder")
                    {
                        return new DeviceDriverSettingsFolder(ServerId, configurationItem);
                    }
                }
                // Null when absent; callers must check.
                return null;
            }
        }

        /// <summary>
        /// Gets the hardware device event folder.
        /// </summary>
        /// <value>The hardware device event folder.</value>
        public HardwareDeviceEventFolder HardwareDeviceEventFolder
        {
            get
            {
                // This is the same first-match lookup, for ItemType "HardwareDeviceEventFolder".
                foreach (VideoOS.ConfigurationApi.ClientService.ConfigurationItem configurationItem in Wrapper.Children())
                {
                    if (configurationItem.ItemType == "HardwareDeviceEventFolder")
                    {
                        return new HardwareDeviceEventFolder(ServerId, configurationItem);
                    }
                }
                // Null when absent; callers must check.
                return null;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether enabled.
        /// </summary>
        /// <value>
        ///   <c>true</c> if enabled; otherwise, <c>false</c>.
        /// </value>
        public bool Enabled
        {
            // Enabled is held on EnableProperty of the underlying item, not among the named values
            // read through GetPropertyValue.
            get { return Wrapper.ConfigurationItem.EnableProperty.Enabled; }
            set
            {
                Wrapper.ConfigurationItem.EnableProperty.Enabled = value;
                // Every setter in this class sets IsDirty after writing. A new setter without it
                // writes the value but leaves the wrapper unflagged.
                Wrapper.IsDirty = true;
            }
        }

        /// <summary>
        /// Gets the id.
        /// </summary>
        /// <value>The id.</value>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public string Id
        {
            // There is no setter, so the id can only come from the underlying item.
            get { return Wrapper.GetPropertyValue("Id"); }
        }

        /// <summary>
        /// Gets the channel.
        /// </summary>
        /// <value>The channel.</value>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public int Channel
        {
            get {
                // The value arrives as text and is parsed with the current culture. Null, empty,
                // non-numeric or out-of-range text all yield 0, for example "3000000000", which is
                // above int.MaxValue. That 0 cannot be told apart from a real channel 0.
                string rt = Wrapper.GetPropertyValue("Channel");
                int value = 0;
                if (int.TryParse(rt, out value))
                    return value;
                return 0;
            }
        }

        /// <summary>
        /// Gets the created date.
        /// </summary>
        /// <value>The created date.</value>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public DateTime CreatedDate
        {
            get
            {
                // The text is parsed with the current thread culture and default styles. Null,
                // empty or unparsable text gives DateTime.MinValue, so MinValue here means
                // "unknown", not a real date.
                if (DateTime.TryParse(Wrapper.GetPropertyValue("CreatedDate"), out DateTime value))
                    return value;
                return DateTime.MinValue;
            }
        }

        /// <summary>
        /// Gets the last modified.
        /// </summary>
        /// <value>The last modified.</value>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public DateTime LastModified
        {
            get
            {
                // The same rule as CreatedDate applies: missing or unparsable text yields
                // DateTime.MinValue.
                if (DateTime.TryParse(Wrapper.GetPropertyValue("LastModified"), out DateTime value))
                    return value;
                return DateTime.MinValue;
            }
        }

        /// <summary>
        /// Gets or sets the gis point.
        /// </summary>
        /// <value>The gis point.</value>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public string GisPoint
        {
            // The value is stored and returned as raw text, with no format check on either side.
            get { return Wrapper.GetPropertyValue("GisPoint"); }
            set
            {
                // The value is passed on as given, without validation.
                Wrapper.SetPropertyValue("GisPoint", value);
                Wrapper.IsDirty = true;
            }
        }

        /// <summary>
        /// Gets or sets the short name.
        /// </summary>
        /// <value>The short name.</value>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public string ShortName
        {
            // The value is raw text, handled the same way as GisPoint.
            get { return Wrapper.GetPropertyValue("ShortName"); }
            set
            {
                Wrapper.SetPropertyValue("ShortName", value);
                Wrapper.IsDirty = true;
            }
        }

        /// <summary>
        /// Gets or sets the icon.
        /// </summary>
        /// <value>The icon.</value>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public int Icon
        {
            get {
                // The getter parses with the current culture, while the setter writes with
                // InvariantCulture. For plain integers such as "7" both give the same text.
                // Unparsable or missing text reads back as 0.
                string rt = Wrapper.GetPropertyValue("Icon");
                int value = 0;
                if (int.TryParse(rt, out value))
                    return value;
                return 0;
            }
            set
            {
                // InvariantCulture keeps the stored digits independent of the caller's locale.
                Wrapper.SetPropertyValue("Icon", value.ToString(CultureInfo.InvariantCulture));
                Wrapper.IsDirty = true;
            }
        }

        /// <summary>
        /// Gets or sets the coverage direction.
        /// </summary>
        /// <value>The coverage direction.</value>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public double CoverageDirection
        {
            get {
                // Parsing uses NumberStyles.Any and InvariantCulture, so "." is the decimal point
                // and "," a group separator. "45.5" reads as 45.5, while "45,5" reads as 455.
                // Null, empty or unparsable text reads as 0.0.
                string rt = Wrapper.GetPropertyValue("CoverageDirection");
                double value = 0.0;
                if (Double.TryParse(rt, NumberStyles.Any, CultureInfo.InvariantCulture, out value))
                    return value;
                return 0.0;
            }
            set
            {
                // Writing with InvariantCulture matches the getter's invariant parse, so 45.5 is
                // stored as "45.5" in every locale and reads back the same.
                Wrapper.SetPropertyValue("CoverageDirection", value.ToString(CultureInfo.InvariantCulture));
                Wrapper.IsDirty = true;
            }
        }

        /// <summary>
        /// Gets or sets the coverage depth.
        /// </summary>
        /// <value>The coverage depth.</value>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public double CoverageDepth
        {
            get {
                // Parsing follows the same rules as CoverageDirection: invariant culture,
                // NumberStyles.Any, and 0.0 on failure.
                string rt = Wrapper.GetPropertyValue("CoverageDepth");
                double value = 0.0;
                if (Double.TryParse(rt, NumberStyles.Any, CultureInfo.InvariantCulture, out value))
                    return value;
                return 0.0;
            }
            set
            {
                // Invariant formatting keeps the text readable by the invariant parse in the
                // getter.
                Wrapper.SetPropertyValue("CoverageDepth", value.ToString(CultureInfo.InvariantCulture));
                Wrapper.IsDirty = true;
            }
        }

        /// <summary>
        /// Gets or sets the coverage field of view.
        /// </summary>
        /// <value>The coverage field of view.</value>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public double CoverageFieldOfView
        {
            get {
                // Parsing follows the same invariant rules; a missing value reads as 0.0, the same
                // as a configured 0.
                string rt = Wrapper.GetPropertyValue("CoverageFieldOfView");
                double value = 0.0;
                if (Double.TryParse(rt, NumberStyles.Any, CultureInfo.InvariantCulture, out value))
                    return value;
                return 0.0;
            }
            set
            {
                // Invariant formatting matches the getter.
                Wrapper.SetPropertyValue("CoverageFieldOfView", value.ToString(CultureInfo.InvariantCulture));
                Wrapper.IsDirty = true;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [recording enabled].
        /// </summary>
        /// <value>
        /// 	<c>true</c> if [recording enabled]; otherwise, <c>false</c>.
        /// </value>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public bool RecordingEnabled
        {
            get {
                // bool.TryParse ignores case and surrounding white space, so "true", "True" and "
                // TRUE " all read as true. "1", "yes", null and empty read as false.
                string rt = Wrapper.GetPropertyValue("RecordingEnabled");
                bool value = false;
                if (bool.TryParse(rt, out value))
                    return value;
                return false;
            }
            set
            {
                // bool.ToString() writes "True" or "False", which the getter parses back.
                Wrapper.SetPropertyValue("RecordingEnabled", value.ToString());
                Wrapper.IsDirty = true;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [prebuffer enabled].
        /// </summary>
        /// <value>
        /// 	<c>true</c> if [prebuffer enabled]; otherwise, <c>false</c>.
        /// </value>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public bool PrebufferEnabled
        {
            get {
                // The same bool rule applies: only text parsing as "true" in any case gives true,
                // and a missing value gives false.
                string rt = Wrapper.GetPropertyValue("PrebufferEnabled");
                bool value = false;
                if (bool.TryParse(rt, out value))
                    return value;
                return false;
            }
            set
            {
                Wrapper.SetPropertyValue("PrebufferEnabled", value.ToString());
                Wrapper.IsDirty = true;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [prebuffer in memory].
        /// </summary>
        /// <value>
        /// 	<c>true</c> if [prebuffer in memory]; otherwise, <c>false</c>.
        /// </value>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public bool PrebufferInMemory
        {
            get {
                // The same bool rule applies; a missing value reads as false.
                string rt = Wrapper.GetPropertyValue("PrebufferInMemory");
                bool value = false;
                if (bool.TryParse(rt, out value))
                    return value;
                return false;
            }
            set
            {
                Wrapper.SetPropertyValue("PrebufferInMemory", value.ToString());
                Wrapper.IsDirty = true;
            }
        }

        /// <summary>
        /// Gets or sets the prebuffer seconds.
        /// </summary>
        /// <value>The prebuffer seconds.</value>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public int PrebufferSeconds
        {
            get {
                // The text is parsed with the current culture. Missing or unparsable text gives 0,
                // which reads the same as a configured 0 seconds.
                string rt = Wrapper.GetPropertyValue("PrebufferSeconds");
                int value = 0;
                if (int.TryParse(rt, out value))
                    return value;
                return 0;
            }
            set
            {
                // The value is written with InvariantCulture; plain digits parse back unchanged
                // with the current-culture getter.
                Wrapper.SetPropertyValue("PrebufferSeconds", value.ToString(CultureInfo.InvariantCulture));
                Wrapper.IsDirty = true;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [edge storage enabled].
        /// </summary>
        /// <value>
        /// 	<c>true</c> if [edge storage enabled]; otherwise, <c>false</c>.
        /// </value>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public bool EdgeStorageEnabled
        {
            get {
                // The same bool rule applies; anything but a "true" spelling reads as false.
                string rt = Wrapper.GetPropertyValue("EdgeStorageEnabled");
                bool value = false;
                if (bool.TryParse(rt, out value))
                    return value;
                return false;
            }
            set
            {
                Wrapper.SetPropertyValue("EdgeStorageEnabled", value.ToString());
                Wrapper.IsDirty = true;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [edge storage playback enabled].
        /// </summary>
        /// <value>
        /// 	<c>true</c> if [edge storage playback enabled]; otherwise, <c>false</c>.
        /// </value>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public bool EdgeStoragePlaybackEnabled
        {
            get {
                // The same bool rule applies; a missing value reads as false.
                string rt = Wrapper.GetPropertyValue("EdgeStoragePlaybackEnabled");
                bool value = false;
                if (bool.TryParse(rt, out value))
                    return value;
                return false;
            }
            set
            {
                Wrapper.SetPropertyValue("EdgeStoragePlaybackEnabled", value.ToString());
                Wrapper.IsDirty = true;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [manual recording timeout enabled].
        /// </summary>
        /// <value>
        /// 	<c>true</c> if [manual recording timeout enabled]; otherwise, <c>false</c>.
        /// </value>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public bool ManualRecordingTimeoutEnabled
        {
            get {
                // The same bool rule applies; a missing value reads as false.
                string rt = Wrapper.GetPropertyValue("ManualRecordingTimeoutEnabled");
                bool value = false;
                if (bool.TryParse(rt, out value))
                    return value;
                return false;
            }
            set
            {
                Wrapper.SetPropertyValue("ManualRecordingTimeoutEnabled", value.ToString());
                Wrapper.IsDirty = true;
            }
        }

        /// <summary>
        /// Gets or sets the manual recording timeout in minutes.
        /// </summary>
        /// <value>The manual recording timeout in minutes.</value>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public int ManualRecordingTimeoutMinutes
        {
            get {
                // The same int rule applies: missing or unparsable text gives 0, indistinguishable
                // from a configured 0 minutes.
                string rt = Wrapper.GetPropertyValue("ManualRecordingTimeoutMinutes");
                int value = 0;
                if (int.TryParse(rt, out value))
                    return value;
                return 0;
            }
            set
            {
                Wrapper.SetPropertyValue("ManualRecordingTimeoutMinutes", value.ToString(CultureInfo.InvariantCulture));
                Wrapper.IsDirty = true;
            }
        }

        /// <summary>
        /// Gets the recording storage.
        /// </summary>
        /// <value>The recording storage.</value>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public string RecordingStorage
        {
            // There is no setter. ChangeDeviceRecordingStorage is the member here that moves the
            // device to another storage.
            get { return Wrapper.GetPropertyValue("RecordingStorage"); }
        }


        /// <summary>
        /// Gets a collection of recording servers.
        /// Valid when there is more than one recording storage.
        /// </summary>
        /// <returns>List of new tasks; Number could be zero or one depending on permissions, if the method is supported and whether the task is still running or completed immediately. Can return a null object if the method is not supported by this server version</returns>
        [SuppressMessage("Microsoft.Design", "CA1024: UsePropertiesWhereAppropriate")]
        [SuppressMessage("Microsoft.Naming", "CA1704: IdentifiersShouldBeSpelledCorrectly")]
        public ClassCollectionServerTask GetOtherRecordingServersWithMedia()
        {
            try
            {
                // The call takes two steps under one method name. Wrapper.ExecuteMethod yields an
                // item for the call, and rt.ExecuteMethod runs it. The result is wrapped as a
                // ClassCollectionServerTask.
                var rt = Wrapper.ExecuteMethod("GetOtherRecordingServersWithMedia");
                return new ClassCollectionServerTask(rt.ExecuteMethod("GetOtherRecordingServersWithMedia"));
            }
            catch (ArgumentException argexc)
            {
                // Only ArgumentException is caught here; it is logged and the method returns null.
                // Any other exception reaches the caller.
                EnvironmentManager.Instance.Log(false, "Metadata", "Unable to call method 'GetOtherRecordingServersWithMedia':" + argexc.Message);
            }
            return null;
        }
        /// <summary>
        /// The list of other recording storages with media connected to this metadata
        /// </summary>
        /// <returns>List of new tasks; Number could be zero or one depending on permissions, if the method is supported and whether the task is still running or completed immediately. Can return a null object if the method is not supported by this server version</returns>
        [SuppressMessage("Microsoft.Design", "CA1024: UsePropertiesWhereAppropriate")]
        [SuppressMessage("Microsoft.Naming", "CA1704: IdentifiersShouldBeSpelledCorrectly")]
        public ClassCollectionServerTask GetOtherRecordingStoragesWithMedia()
        {
            try
            {
                // This is the same two-step call as GetOtherRecordingServersWithMedia, under its
                // own method name.
                var rt = Wrapper.ExecuteMethod("GetOtherRecordingStoragesWithMedia");
                return new ClassCollectionServerTask(rt.ExecuteMethod("GetOtherRecordingStoragesWithMedia"));
            }
            catch (ArgumentException argexc)
            {
                // Only ArgumentException becomes a logged null; other exceptions propagate.
                EnvironmentManager.Instance.Log(false, "Metadata", "Unable to call method 'GetOtherRecordingStoragesWithMedia':" + argexc.Message);
            }
            return null;
        }
        /// <summary>
        /// Instructs the system to retrieve edge storage recordings m for a device connected to this metadata
        ///     such as the edge storage time
        ///     the start and end sequences
        /// </summary>
        /// <param name="startTime">(DateTime)</param>
        /// <param name="endTime">(DateTime)</param>
        /// <returns>Task information. Can return null if the method is not supported by this server version</returns>
        [SuppressMessage("Microsoft.Design", "CA1024: UsePropertiesWhereAppropriate")]
        [SuppressMessage("Microsoft.Naming", "CA1704: IdentifiersShouldBeSpelledCorrectly")]
        public ServerTask RetrieveEdgeStorage(DateTime startTime, DateTime endTime)
        {
            try
            {
                // Parameters are set on rt between the two ExecuteMethod calls, because
                // rt.ExecuteMethod is the step that runs with them.
                var rt = Wrapper.ExecuteMethod("RetrieveEdgeStorage");
                // Both times are sent as text produced by Util.TimeConvert.ToGmtString. Whether
                // startTime precedes endTime is not checked here.
                rt.SetProperty("startTime", Util.TimeConvert.ToGmtString(startTime));
                rt.SetProperty("endTime", Util.TimeConvert.ToGmtString(endTime));
                return new ServerTask(rt.ExecuteMethod("RetrieveEdgeStorage"));
            }
            catch (ArgumentException argexc)
            {
                // An ArgumentException from any step above, SetProperty included, is logged and
                // turns into a null result.
                EnvironmentManager.Instance.Log(false, "Metadata", "Unable to call method 'RetrieveEdgeStorage':" + argexc.Message);
            }
            return null;
        }
        /// <summary>
        /// Instructs the system to retrieve edge storage recordings m for a device connected to this metadata
        /// For the transaction, the configuration item will have the following:
        ///     such as the edge storage time
        ///     the start and end sequences
        /// When the transaction is completed, the configuration item will have updated this information:
        /// </summary>
        /// <returns>List of new tasks; Number could be zero or one depending on permissions, if the method is supported and whether the task is still running or completed immediately. Can return a null object if the method is not supported by this server version</returns>
        [SuppressMessage("Microsoft.Design", "CA1024: UsePropertiesWhereAppropriate")]
        [SuppressMessage("Microsoft.Naming", "CA1704: IdentifiersShouldBeSpelledCorrectly")]
        public RetrieveEdgeStorageServerTask RetrieveEdgeStorage()
        {
            try
            {
                // Unlike the overload taking times, this one never calls rt.ExecuteMethod. The
                // returned RetrieveEdgeStorageServerTask receives the item unrun, so setting
                // parameters and running are left to it.
                var rt = Wrapper.ExecuteMethod("RetrieveEdgeStorage");
                return new RetrieveEdgeStorageServerTask(rt);
            }
            catch (ArgumentException argexc)
            {
                EnvironmentManager.Instance.Log(false, "Metadata", "Unable to call method 'RetrieveEdgeStorage':" + argexc.Message);
            }
            return null;
        }
        /// <summary>
        /// Start immediate task to Truncate the storage
        /// </summary>
        /// <returns>Task information. Can return null if the method is not supported by this server version</returns>
        [SuppressMessage("Microsoft.Design", "CA1024: UsePropertiesWhereAppropriate")]
        [SuppressMessage("Microsoft.Naming", "CA1704: IdentifiersShouldBeSpelledCorrectly")]
        public ServerTask TruncateStorage()
        {
            try
            {
                // There are no parameters, so the item from the first call is run straight away.
                var rt = Wrapper.ExecuteMethod("TruncateStorage");
                return new ServerTask(rt.ExecuteMethod("TruncateStorage"));
            }
            catch (ArgumentException argexc)
            {
                EnvironmentManager.Instance.Log(false, "Metadata", "Unable to call method 'TruncateStorage':" + argexc.Message);
            }
            return null;
        }
        /// <summary>
        /// Selects the truncate option, specific recorder or migration recorder
        /// Select the storage to truncate for metadata on a dormant recording server
        /// </summary>
        /// <param name="itemSelection">Object collection of type ItemSelection (Optional)</param>
        /// <returns>Task information. Can return null if the method is not supported by this server version</returns>
        [SuppressMessage("Microsoft.Design", "CA1024: UsePropertiesWhereAppropriate")]
        [SuppressMessage("Microsoft.Naming", "CA1704: IdentifiersShouldBeSpelledCorrectly")]
        public ServerTask TruncateStorageOnOtherRecordingServer(string itemSelection)
        {
            try
            {
                // itemSelection is set unchanged under the name "ItemSelection"; null or empty is
                // not checked here.
                var rt = Wrapper.ExecuteMethod("TruncateStorageOnOtherRecordingServer");
                rt.SetProperty("ItemSelection", itemSelection);
                return new ServerTask(rt.ExecuteMethod("TruncateStorageOnOtherRecordingServer"));
            }
            catch (ArgumentException argexc)
            {
                EnvironmentManager.Instance.Log(false, "Metadata", "Unable to call method 'TruncateStorageOnOtherRecordingServer':" + argexc.Message);
            }
            return null;
        }
        /// <summary>
        /// Selects the truncate option, specific recorder or migration recorder
        /// Select the storage to truncate for metadata on a dormant recording server
        /// </summary>
        /// <returns>List of new tasks; Number could be zero or one depending on permissions, if the method is supported and whether the task is still running or completed immediately. Can return a null object if the method is not supported by this server version</returns>
        [SuppressMessage("Microsoft.Design", "CA1024: UsePropertiesWhereAppropriate")]
        [SuppressMessage("Microsoft.Naming", "CA1704: IdentifiersShouldBeSpelledCorrectly")]
        public TruncateStorageOnOtherRecordingServerServerTask TruncateStorageOnOtherRecordingServer()
        {
            try
            {
                // As with the other parameterless overloads, the item is handed over without the
                // run step.
                var rt = Wrapper.ExecuteMethod("TruncateStorageOnOtherRecordingServer");
                return new TruncateStorageOnOtherRecordingServerServerTask(rt);
            }
            catch (ArgumentException argexc)
            {
                EnvironmentManager.Instance.Log(false, "Metadata", "Unable to call method 'TruncateStorageOnOtherRecordingServer':" + argexc.Message);
            }
            return null;
        }
        /// <summary>
        /// enables manually selecting another recording storage for this device or all devices in a hardware device with that metadata
        /// Moves the selected database from its current Recording Storage to a new selected Recording Storage.
        /// </summary>
        /// <param name="itemSelection">Object collection of type ItemSelection (Optional)</param>
        /// <param name="moveData">Boolean (Optional)</param>
        /// <returns>Task information. Can return null if the method is not supported by this server version</returns>
        [SuppressMessage("Microsoft.Design", "CA1024: UsePropertiesWhereAppropriate")]
        [SuppressMessage("Microsoft.Naming", "CA1704: IdentifiersShouldBeSpelledCorrectly")]
        public ServerTask ChangeDeviceRecordingStorage(string itemSelection, bool moveData)
        {
            try
            {
                // Both ItemSelection and moveData are set before the run step.
                var rt = Wrapper.ExecuteMethod("ChangeDeviceRecordingStorage");
                rt.SetProperty("ItemSelection", itemSelection);
                // bool.ToString() sends moveData as "True" or "False".
                rt.SetProperty("moveData", moveData.ToString());
                return new ServerTask(rt.ExecuteMethod("ChangeDeviceRecordingStorage"));
            }
            catch (ArgumentException argexc)
            {
                EnvironmentManager.Instance.Log(false, "Metadata", "Unable to call method 'ChangeDeviceRecordingStorage':" + argexc.Message);
            }
            return null;
        }
        /// <summary>
        /// enables manually selecting another recording storage for this device or all devices in a hardware device with that metadata
        /// Moves the selected database from its current Recording Storage to a new selected Recording Storage.
        /// </summary>
        /// <returns>List of new tasks; Number could be zero or one depending on permissions, if the method is supported and whether the task is still running or completed immediately. Can return a null object if the method is not supported by this server version</returns>
        [SuppressMessage("Microsoft.Design", "CA1024: UsePropertiesWhereAppropriate")]
        [SuppressMessage("Microsoft.Naming", "CA1704: IdentifiersShouldBeSpelledCorrectly")]
        public ChangeDeviceRecordingStorageServerTask ChangeDeviceRecordingStorage()
        {
            try
            {
                // The item is handed to ChangeDeviceRecordingStorageServerTask unrun; parameters
                // and the run are left to it.
                var rt = Wrapper.ExecuteMethod("ChangeDeviceRecordingStorage");
                return new ChangeDeviceRecordingStorageServerTask(rt);
            }
            catch (ArgumentException argexc)
            {
                EnvironmentManager.Instance.Log(false, "Metadata", "Unable to call method 'ChangeDeviceRecordingStorage':" + argexc.Message);
            }
            return null;
        }
        /// <summary>
        /// Change the permissions for a specified user on data/cameras coming from this metadata
        /// </summary>
        /// <param name="userPath">String</param>
        /// <returns>Task information. Can return null if the method is not supported by this server version</returns>
        [SuppressMessage("Microsoft.Design", "CA1024: UsePropertiesWhereAppropriate")]
        [SuppressMessage("Microsoft.Naming", "CA1704: IdentifiersShouldBeSpelledCorrectly")]
        public ServerTask ChangeSecurityPermissions(string userPath)
        {
            try
            {
                var rt = Wrapper.ExecuteMethod("ChangeSecurityPermissions");
                // userPath is set unchanged under "UserPath", with no null or format check here.
                rt.SetProperty("UserPath", userPath);
                return new ServerTask(rt.ExecuteMethod("ChangeSecurityPermissions"));
            }
            catch (ArgumentException argexc)
            {
                EnvironmentManager.Instance.Log(false, "Metadata", "Unable to call method 'ChangeSecurityPermissions':" + argexc.Message);
            }
            return null;
        }
        /// <summary>
        /// Change the permissions for a specified user on data/cameras coming from this metadata
        /// </summary>
        /// <returns>List of new tasks; Number could be zero or one depending on permissions, if the method is supported and whether the task is still running or completed immediately. Can return a null object if the method is not supported by this server version</returns>
        [SuppressMessage("Microsoft.Design", "CA1024: UsePropertiesWhereAppropriate")]
        [SuppressMessage("Microsoft.Naming", "CA1704: IdentifiersShouldBeSpelledCorrectly")]
        public ChangeSecurityPermissionsServerTask ChangeSecurityPermissions()
        {
            try
            {
                // The item is handed to ChangeSecurityPermissionsServerTask unrun, like the other
                // parameterless overloads.
                var rt = Wrapper.ExecuteMethod("ChangeSecurityPermissions");
                return new ChangeSecurityPermissionsServerTask(rt);
            }
            catch (ArgumentException argexc)
            {
                EnvironmentManager.Instance.Log(false, "Metadata", "Unable to call method 'ChangeSecurityPermissions':" + argexc.Message);
            }
            return null;
        }
    }
}
