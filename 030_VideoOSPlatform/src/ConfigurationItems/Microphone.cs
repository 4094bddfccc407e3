using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using VideoOS.Platform.Proxy.ConfigApi;
using VideoOS.Platform.Util;

namespace VideoOS.Platform.ConfigurationItems
{
    /// <summary>
    /// A representation of a Microphone Configuration Item.
    /// </summary>
    [ExcludeFromCodeCoverage()]
    public class Microphone : IConfigurationItem
    {
        /// <summary>
        /// Initializes a new instance of the Microphone class
        /// </summary>
        /// <param name = "serverId">Specify ServerId to use</param>
        /// <param name = "microphone">Microphone Configuration item used for this object</param>
        public Microphone(ServerId serverId, VideoOS.ConfigurationApi.ClientService.ConfigurationItem microphone) : base(serverId, microphone)
        {
        }

        /// <summary>
        /// Initializes a new instance of the Microphone class
        /// </summary>
        /// <param name = "serverId">Specify ServerId to use</param>
        /// <param name = "path">The path to this Microphone item inside Configuration Item Tree</param>
        public Microphone(ServerId serverId, string path) : base(serverId, path)
        {
        }

        /// <summary>
        /// Initializes a new instance of the Microphone class
        /// </summary>
        /// <param name = "fqid">FQID to use</param>
        public Microphone(FQID fqid) : base(fqid)
        {
        }

        /// <summary>
        /// Gets the ClientSettingsFolder of this item
        /// </summary>
        public ClientSettingsFolder ClientSettingsFolder
        {
            get
            {
                // Children are fetched again on every read. The first child of type
                // ClientSettingsFolder is returned, so any later ones of the same type are
                // ignored.
                VideoOS.ConfigurationApi.ClientService.ConfigurationItem[] items = Wrapper.Children();
                foreach (VideoOS.ConfigurationApi.ClientService.ConfigurationItem configurationItem in items)
                {
                    if (configurationItem.ItemType == "ClientSettingsFolder")
                    {
                        return new ClientSettingsFolder(ServerId, configurationItem);
                    }

                }
                // Reached when no child has this type; callers must handle null.
                return null;
            }
        }

        /// <summary>
        /// Gets the CustomPropertiesFolder of this item
        /// </summary>
        public CustomPropertiesFolder CustomPropertiesFolder
        {
            get
            {
                // Same lookup as ClientSettingsFolder: a fresh fetch on every read, the first
                // match wins, and null is returned when there is none.
                VideoOS.ConfigurationApi.ClientService.ConfigurationItem[] items = Wrapper.Children();
                foreach (VideoOS.ConfigurationApi.ClientService.ConfigurationItem configurationItem in items)
                {
                    if (configurationItem.ItemType == "CustomPropertiesFolder")
                    {
                        return new CustomPropertiesFolder(ServerId, configurationItem);
                    }

                }
                return null;
            }
        }

        /// <summary>
        /// Gets the DeviceDriverSettingsFolder of this item
        /// </summary>
        public DeviceDriverSettingsFolder DeviceDriverSettingsFolder
        {
            get
            {
                // Same lookup pattern: first child of this exact type, or null.
                VideoOS.ConfigurationApi.ClientService.ConfigurationItem[] items = Wrapper.Children();
                foreach (VideoOS.ConfigurationApi.ClientService.ConfigurationItem configurationItem in items)
                {
                    if (configurationItem.ItemType == "DeviceDriverSettingsFolder")
                    {
                        return new DeviceDriverSettingsFolder(ServerId, configurationItem);
                    }

                }
                return null;
            }
        }

        /// <summary>
        /// Gets the HardwareDeviceEventFolder of this item
        /// </summary>
        public HardwareDeviceEventFolder HardwareDeviceEventFolder
        {
            get
            {
                // Same lookup pattern: first child of this exact type, or null.
                VideoOS.ConfigurationApi.ClientService.ConfigurationItem[] items = Wrapper.Children();
                foreach (VideoOS.ConfigurationApi.ClientService.ConfigurationItem configurationItem in items)
                {
                    if (configurationItem.ItemType == "HardwareDeviceEventFolder")
                    {
                        return new HardwareDeviceEventFolder(ServerId, configurationItem);
                    }

                }
                return null;
            }
        }

        /// <summary>
        /// Gets or sets whether the item is enabled.
        /// </summary>
        public bool Enabled
        {
            get
            {
                // This value comes from the item's EnableProperty rather than from a named
                // property like the other settings.
                return Wrapper.ConfigurationItem.EnableProperty.Enabled;
            }
            set
            {
                Wrapper.ConfigurationItem.EnableProperty.Enabled = value;
                // Setters change only the local wrapper. IsDirty marks it as changed so the value
                // can be saved later, and leaving this line out would mean the edit is not
                // recognised as pending.
                Wrapper.IsDirty = true;
            }
        }
        /// <summary>
        /// Gets the Id property
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public String Id
        {
            get
            {
                return Wrapper.GetPropertyValue("Id");
            }

        }
        /// <summary>
        /// Gets the Channel property
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public int Channel
        {
            get
            {
                String value = Wrapper.GetPropertyValue("Channel");
                int parseResult;
                // Int32.TryParse uses the current culture and integer style. A missing or
                // non-numeric value gives 0, which cannot be told apart from a stored 0.
                if (Int32.TryParse(value, out parseResult))
                    return parseResult;
                return 0;
            }

        }
        /// <summary>
        /// Gets the CreatedDate property
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public DateTime CreatedDate
        {
            get
            {
                DateTime parseResult;
                // DateTime.TryParse reads the text using the current culture. If it fails,
                // DateTime.MinValue stands for "no usable date".
                if (DateTime.TryParse(Wrapper.GetPropertyValue("CreatedDate"), out parseResult))
                {
                    return parseResult;
                }
                return DateTime.MinValue;
            }

        }
        /// <summary>
        /// Gets the LastModified property
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public DateTime LastModified
        {
            get
            {
                DateTime parseResult;
                if (DateTime.TryParse(Wrapper.GetPropertyValue("LastModified"), out parseResult))
                {
                    return parseResult;
                }
                return DateTime.MinValue;
            }

        }
        /// <summary>
        /// Gets or sets the GisPoint property
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public String GisPoint
        {
            get
            {
                // The GIS point is passed through as a raw string, with no parsing or checking
                // here.
                return Wrapper.GetPropertyValue("GisPoint");
            }
            set
            {
                Wrapper.SetPropertyValue("GisPoint", value);
                Wrapper.IsDirty = true;
            }
        }
        /// <summary>
        /// Gets or sets the ShortName property
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public String ShortName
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
        /// Gets or sets the Icon property
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public int Icon
        {
            get
            {
                String value = Wrapper.GetPropertyValue("Icon");
                int parseResult;
                if (Int32.TryParse(value, out parseResult))
                    return parseResult;
                return 0;
            }
            set
            {
                // The value is written with the invariant culture, so the server gets plain
                // digits; for example, -5 is sent as "-5".
                Wrapper.SetPropertyValue("Icon", value.ToString(CultureInfo.InvariantCulture));
                Wrapper.IsDirty = true;
            }
        }
        /// <summary>
        /// Gets or sets the 2D direction of coverage, measured in degrees clockwise from north, up to 360
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public double CoverageDirection
        {
            get
            {
                String value = Wrapper.GetPropertyValue("CoverageDirection");
                double parseResult;
                // Reading and writing both use the invariant culture, so the value round-trips on
                // any machine: 12.5 is stored as "12.5", never as "12,5". NumberStyles.Any also
                // accepts thousands separators and exponents, so "1,000" reads as 1000 and "1e2"
                // reads as 100.
                if (Double.TryParse(value, NumberStyles.Any, CultureInfo.InvariantCulture, out parseResult))
                    return parseResult;
                return 0;
            }
            set
            {
                // The value is written as given, and nothing here limits it to the 0 to 360 range.
                // For example, 450 is sent as "450".
                Wrapper.SetPropertyValue("CoverageDirection", value.ToString(CultureInfo.InvariantCulture));
                Wrapper.IsDirty = true;
            }
        }
        /// <summary>
        /// Gets or sets the 2D distance of coverage, measured in meters
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public double CoverageDepth
        {
            get
            {
                String value = Wrapper.GetPropertyValue("CoverageDepth");
                double parseResult;
                // A missing or unparsable depth reads as 0 meters.
                if (Double.TryParse(value, NumberStyles.Any, CultureInfo.InvariantCulture, out parseResult))
                    return parseResult;
                return 0;
            }
            set
            {
                Wrapper.SetPropertyValue("CoverageDepth", value.ToString(CultureInfo.InvariantCulture));
                Wrapper.IsDirty = true;
            }
        }
        /// <summary>
        /// Gets or sets the 2D Microphone coverage field of view, measured in degrees, up to 360
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public double CoverageFieldOfView
        {
            get
            {
                String value = Wrapper.GetPropertyValue("CoverageFieldOfView");
                double parseResult;
                // Parsed the same way as CoverageDirection, so a missing or unparsable value reads
                // as 0 degrees.
                if (Double.TryParse(value, NumberStyles.Any, CultureInfo.InvariantCulture, out parseResult))
                    return parseResult;
                return 0;
            }
            set
            {
                Wrapper.SetPropertyValue("CoverageFieldOfView", value.ToString(CultureInfo.InvariantCulture));
                Wrapper.IsDirty = true;
            }
        }
        /// <summary>
        /// Gets or sets the RecordingEnabled property
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public bool RecordingEnabled
        {
            get
            {
                String value = Wrapper.GetPropertyValue("RecordingEnabled");
                bool parseResult;
                // Boolean.TryParse ignores case and surrounding whitespace, so "True" and "true"
                // both read as true. Any other text, including a missing value, reads as false.
                if (Boolean.TryParse(value, out parseResult))
                    return parseResult;
                return false;
            }
            set
            {
                // bool.ToString writes "True" or "False", which the getter above reads back
                // unchanged.
                Wrapper.SetPropertyValue("RecordingEnabled", value.ToString());
                Wrapper.IsDirty = true;
            }
        }
        /// <summary>
        /// Gets or sets the PrebufferEnabled property
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public bool PrebufferEnabled
        {
            get
            {
                String value = Wrapper.GetPropertyValue("PrebufferEnabled");
                bool parseResult;
                if (Boolean.TryParse(value, out parseResult))
                    return parseResult;
                return false;
            }
            set
            {
                Wrapper.SetPropertyValue("PrebufferEnabled", value.ToString());
                Wrapper.IsDirty = true;
            }
        }
        /// <summary>
        /// Gets or sets the PrebufferInMemory property
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public bool PrebufferInMemory
        {
            get
            {
                String value = Wrapper.GetPropertyValue("PrebufferInMemory");
                bool parseResult;
                if (Boolean.TryParse(value, out parseResult))
                    return parseResult;
                return false;
            }
            set
            {
                Wrapper.SetPropertyValue("PrebufferInMemory", value.ToString());
                Wrapper.IsDirty = true;
            }
        }
        /// <summary>
        /// Gets or sets the PrebufferSeconds property
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public int PrebufferSeconds
        {
            get
            {
                String value = Wrapper.GetPropertyValue("PrebufferSeconds");
                int parseResult;
                // A missing or non-numeric value reads as 0 seconds.
                if (Int32.TryParse(value, out parseResult))
                    return parseResult;
                return 0;
            }
            set
            {
                // The value is written with the invariant culture. For example, 3 is sent as "3".
                Wrapper.SetPropertyValue("PrebufferSeconds", value.ToString(CultureInfo.InvariantCulture));
                Wrapper.IsDirty = true;
            }
        }
        /// <summary>
        /// Gets or sets the EdgeStorageEnabled property
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public bool EdgeStorageEnabled
        {
            get
            {
                String value = Wrapper.GetPropertyValue("EdgeStorageEnabled");
                bool parseResult;
                if (Boolean.TryParse(value, out parseResult))
                    return parseResult;
                return false;
            }
            set
            {
                Wrapper.SetPropertyValue("EdgeStorageEnabled", value.ToString());
                Wrapper.IsDirty = true;
            }
        }
        /// <summary>
        /// Gets or sets the EdgeStoragePlaybackEnabled property
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public bool EdgeStoragePlaybackEnabled
        {
            get
            {
                String value = Wrapper.GetPropertyValue("EdgeStoragePlaybackEnabled");
                bool parseResult;
                if (Boolean.TryParse(value, out parseResult))
                    return parseResult;
                return false;
            }
            set
            {
                Wrapper.SetPropertyValue("EdgeStoragePlaybackEnabled", value.ToString());
                Wrapper.IsDirty = true;
            }
        }

        /// <summary>
        /// Gets or sets the ManualRecordingTimeoutEnabled property
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public bool ManualRecordingTimeoutEnabled
        {
            get
            {
                String value = Wrapper.GetPropertyValue("ManualRecordingTimeoutEnabled");
                bool parseResult;
                // As with the other flags, a missing or unreadable value reads as false.
                if (Boolean.TryParse(value, out parseResult))
                    return parseResult;
                return false;
            }
            set
            {
                Wrapper.SetPropertyValue("ManualRecordingTimeoutEnabled", value.ToString());
                Wrapper.IsDirty = true;
            }
        }
        /// <summary>
        /// Gets or sets the ManualRecordingTimeoutMinutes property
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public int ManualRecordingTimeoutMinutes
        {
            get
            {
                String value = Wrapper.GetPropertyValue("ManualRecordingTimeoutMinutes");
                // A missing or non-numeric value reads as 0 minutes, the same result as a stored
                // 0.
                int parseResult;
                if (Int32.TryParse(value, out parseResult))
                    return parseResult;
                return 0;
            }
            set
            {
                Wrapper.SetPropertyValue("ManualRecordingTimeoutMinutes", value.ToString(CultureInfo.InvariantCulture));
                Wrapper.IsDirty = true;
            }
        }
        /// <summary>
        /// Gets the RecordingStorage property
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public String RecordingStorage
        {
            get
            {
                // There is no setter. The storage is changed through ChangeDeviceRecordingStorage,
                // not by assigning a value here.
                return Wrapper.GetPropertyValue("RecordingStorage");
            }

        }
        /// <summary>
        /// Initialize a MethodInvokeTask that can be used for invocation of GetOtherRecordingServersWithMedia
        /// </summary>
        /// <returns>A MethodInvokeTask object or null, if the Configuration Item has no such method.</returns>
        [SuppressMessage("Microsoft.Design", "CA1024: UsePropertiesWhereAppropriate")]
        [SuppressMessage("Microsoft.Naming", "CA1704: IdentifiersShouldBeSpelledCorrectly")]
        public ClassCollectionServerTask GetOtherRecordingServersWithMedia()
        {
            try
            {
                // This method takes no parameters, so both ExecuteMethod steps are chained with
                // nothing set in between.
                return new ClassCollectionServerTask(Wrapper.ExecuteMethod("GetOtherRecordingServersWithMedia").ExecuteMethod("GetOtherRecordingServersWithMedia"));
            }
            catch(ArgumentException e)
            {
                // Only ArgumentException is logged and turned into a null result; any other
                // exception reaches the caller.
                EnvironmentManager.Instance.Log(false, "Microphone", "Unable to call method 'GetOtherRecordingServersWithMedia':" + e.Message);
            }
            return null;
        }
        /// <summary>
        /// Initialize a MethodInvokeTask that can be used for invocation of GetOtherRecordingStoragesWithMedia
        /// </summary>
        /// <returns>A MethodInvokeTask object or null, if the Configuration Item has no such method.</returns>
        [SuppressMessage("Microsoft.Design", "CA1024: UsePropertiesWhereAppropriate")]
        [SuppressMessage("Microsoft.Naming", "CA1704: IdentifiersShouldBeSpelledCorrectly")]
        public ClassCollectionServerTask GetOtherRecordingStoragesWithMedia()
        {
            try
            {
                // This follows the same no-parameter, two-step chain as
                // GetOtherRecordingServersWithMedia.
                return new ClassCollectionServerTask(Wrapper.ExecuteMethod("GetOtherRecordingStoragesWithMedia").ExecuteMethod("GetOtherRecordingStoragesWithMedia"));
            }
            catch(ArgumentException e)
            {
                EnvironmentManager.Instance.Log(false, "Microphone", "Unable to call method 'GetOtherRecordingStoragesWithMedia':" + e.Message);
            }
            return null;
        }
        /// <summary>
        /// Initialize a MethodInvokeTask that can be used for invocation of RetrieveEdgeStorage
        /// </summary>
        /// <returns>A MethodInvokeTask object or null, if the Configuration Item has no such method.</returns>
        [SuppressMessage("Microsoft.Design", "CA1024: UsePropertiesWhereAppropriate")]
        [SuppressMessage("Microsoft.Naming", "CA1704: IdentifiersShouldBeSpelledCorrectly")]
        public ServerTask RetrieveEdgeStorage(DateTime startTime, DateTime endTime)
        {
            try
            {
                VideoOS.Platform.Proxy.ConfigApi.ConfigurationApiItemWrapper preResponse = Wrapper.ExecuteMethod("RetrieveEdgeStorage");
                // Both times go through TimeConvert.ToGmtString before they are sent, so callers
                // pass DateTime values and the conversion happens only here. The parameter names
                // start with a lower-case letter and must keep that spelling.
                preResponse.SetProperty("startTime", TimeConvert.ToGmtString(startTime));
                preResponse.SetProperty("endTime", TimeConvert.ToGmtString(endTime));
                return new ServerTask(preResponse.ExecuteMethod("RetrieveEdgeStorage"));
            }
            catch(ArgumentException e)
            {
                EnvironmentManager.Instance.Log(false, "Microphone", "Unable to call method 'RetrieveEdgeStorage':" + e.Message);
            }
            return null;
        }
        /// <summary>
        /// Initialize a MethodInvokeTask that can be used for invocation of RetrieveEdgeStorage (Advanced)
        /// </summary>
        /// <returns>A RetrieveEdgeStorageServerTask object or null, if the Configuration Item has no such method.</returns>
        [SuppressMessage("Microsoft.Design", "CA1024: UsePropertiesWhereAppropriate")]
        [SuppressMessage("Microsoft.Naming", "CA1704: IdentifiersShouldBeSpelledCorrectly")]
        public RetrieveEdgeStorageServerTask RetrieveEdgeStorage()
        {
            try
            {
                // Only the first step happens here. The caller must set startTime and endTime in
                // the server's expected format and then run the task.
                return new RetrieveEdgeStorageServerTask(Wrapper.ExecuteMethod("RetrieveEdgeStorage"));
            }
            catch(ArgumentException e)
            {
                EnvironmentManager.Instance.Log(false, "Microphone", "Unable to call method 'RetrieveEdgeStorage':" + e.Message);
            }
            return null;
        }

        /// <summary>
        /// Initialize a MethodInvokeTask that can be used for invocation of TruncateStorage
        /// </summary>
        /// <returns>A MethodInvokeTask object or null, if the Configuration Item has no such method.</returns>
        [SuppressMessage("Microsoft.Design", "CA1024: UsePropertiesWhereAppropriate")]
        [SuppressMessage("Microsoft.Naming", "CA1704: IdentifiersShouldBeSpelledCorrectly")]
        public ServerTask TruncateStorage()
        {
            try
            {
                // No parameters are needed, so the method is prepared and run at once. The
                // returned task represents truncation already requested for this microphone.
                return new ServerTask(Wrapper.ExecuteMethod("TruncateStorage").ExecuteMethod("TruncateStorage"));
            }
            catch(ArgumentException e)
            {
                EnvironmentManager.Instance.Log(false, "Microphone", "Unable to call method 'TruncateStorage':" + e.Message);
            }
            return null;
        }

        /// <summary>
        /// Initialize a MethodInvokeTask that can be used for invocation of TruncateStorageOnOtherRecordingServer
        /// </summary>
        /// <returns>A MethodInvokeTask object or null, if the Configuration Item has no such method.</returns>
        [SuppressMessage("Microsoft.Design", "CA1024: UsePropertiesWhereAppropriate")]
        [SuppressMessage("Microsoft.Naming", "CA1704: IdentifiersShouldBeSpelledCorrectly")]
        public ServerTask TruncateStorageOnOtherRecordingServer(string itemSelection)
        {
            try
            {
                VideoOS.Platform.Proxy.ConfigApi.ConfigurationApiItemWrapper preResponse = Wrapper.ExecuteMethod("TruncateStorageOnOtherRecordingServer");
                // The selection string is passed through unchanged, with no checks for null or
                // empty here.
                preResponse.SetProperty("ItemSelection", itemSelection);
                return new ServerTask(preResponse.ExecuteMethod("TruncateStorageOnOtherRecordingServer"));
            }
            catch(ArgumentException e)
            {
                EnvironmentManager.Instance.Log(false, "Microphone", "Unable to call method 'TruncateStorageOnOtherRecordingServer':" + e.Message);
            }
            return null;
        }
        /// <summary>
        /// Initialize a MethodInvokeTask that can be used for invocation of TruncateStorageOnOtherRecordingServer (Advanced)
        /// </summary>
        /// <returns>A TruncateStorageOnOtherRecordingServerServerTask object or null, if the Configuration Item has no such method.</returns>
        [SuppressMessage("Microsoft.Design", "CA1024: UsePropertiesWhereAppropriate")]
        [SuppressMessage("Microsoft.Naming", "CA1704: IdentifiersShouldBeSpelledCorrectly")]
        public TruncateStorageOnOtherRecordingServerServerTask TruncateStorageOnOtherRecordingServer()
        {
            try
            {
                // The task is returned with ItemSelection unset, so the caller supplies it.
                return new TruncateStorageOnOtherRecordingServerServerTask(Wrapper.ExecuteMethod("TruncateStorageOnOtherRecordingServer"));
            }
            catch(ArgumentException e)
            {
                EnvironmentManager.Instance.Log(false, "Microphone", "Unable to call method 'TruncateStorageOnOtherRecordingServer':" + e.Message);
            }
            return null;
        }

        /// <summary>
        /// Initialize a MethodInvokeTask that can be used for invocation of ChangeDeviceRecordingStorage
        /// </summary>
        /// <returns>A MethodInvokeTask object or null, if the Configuration Item has no such method.</returns>
        [SuppressMessage("Microsoft.Design", "CA1024: UsePropertiesWhereAppropriate")]
        [SuppressMessage("Microsoft.Naming", "CA1704: IdentifiersShouldBeSpelledCorrectly")]
        public ServerTask ChangeDeviceRecordingStorage(string itemSelection, bool moveData)
        {
            try
            {
                VideoOS.Platform.Proxy.ConfigApi.ConfigurationApiItemWrapper preResponse = Wrapper.ExecuteMethod("ChangeDeviceRecordingStorage");
                preResponse.SetProperty("ItemSelection", itemSelection);
                // The key "moveData" starts with a lower-case letter, unlike "ItemSelection", and
                // each must be spelled as shown. The bool is sent as "True" or "False".
                preResponse.SetProperty("moveData", moveData.ToString());
                return new ServerTask(preResponse.ExecuteMethod("ChangeDeviceRecordingStorage"));
            }
            catch(ArgumentException e)
            {
                EnvironmentManager.Instance.Log(false, "Microphone", "Unable to call method 'ChangeDeviceRecordingStorage':" + e.Message);
            }
            return null;
        }
        /// <summary>
        /// Initialize a MethodInvokeTask that can be used for invocation of ChangeDeviceRecordingStorage (Advanced)
        /// </summary>
        /// <returns>A ChangeDeviceRecordingStorageServerTask object or null, if the Configuration Item has no such method.</returns>
        [SuppressMessage("Microsoft.Design", "CA1024: UsePropertiesWhereAppropriate")]
        [SuppressMessage("Microsoft.Naming", "CA1704: IdentifiersShouldBeSpelledCorrectly")]
        public ChangeDeviceRecordingStorageServerTask ChangeDeviceRecordingStorage()
        {
            try
            {
                // The task is returned with neither the storage selection nor moveData set.
                return new ChangeDeviceRecordingStorageServerTask(Wrapper.ExecuteMethod("ChangeDeviceRecordingStorage"));
            }
            catch(ArgumentException e)
            {
                EnvironmentManager.Instance.Log(false, "Microphone", "Unable to call method 'ChangeDeviceRecordingStorage':" + e.Message);
            }
            return null;
        }

        /// <summary>
        /// Initialize a MethodInvokeTask that can be used for invocation of ChangeSecurityPermissions
        /// </summary>
        /// <returns>A MethodInvokeTask object or null, if the Configuration Item has no such method.</returns>
        [SuppressMessage("Microsoft.Design", "CA1024: UsePropertiesWhereAppropriate")]
        [SuppressMessage("Microsoft.Naming", "CA1704: IdentifiersShouldBeSpelledCorrectly")]
        public ServerTask ChangeSecurityPermissions(string userPath)
        {
            try
            {
                VideoOS.Platform.Proxy.ConfigApi.ConfigurationApiItemWrapper preResponse = Wrapper.ExecuteMethod("ChangeSecurityPermissions");
                // The user path is passed through as given, with no checks here.
                preResponse.SetProperty("UserPath", userPath);
                return new ServerTask(preResponse.ExecuteMethod("ChangeSecurityPermissions"));
            }
            catch(ArgumentException e)
            {
                EnvironmentManager.Instance.Log(false, "Microphone", "Unable to call method 'ChangeSecurityPermissions':" + e.Message);
            }
            return null;
        }
        /// <summary>
        /// Initialize a MethodInvokeTask that can be used for invocation of ChangeSecurityPermissions (Advanced)
        /// </summary>
        /// <returns>A ChangeSecurityPermissionsServerTask object or null, if the Configuration Item has no such method.</returns>
        [SuppressMessage("Microsoft.Design", "CA1024: UsePropertiesWhereAppropriate")]
        [SuppressMessage("Microsoft.Naming", "CA1704: IdentifiersShouldBeSpelledCorrectly")]
        public ChangeSecurityPermissionsServerTask ChangeSecurityPermissions()
        {
            try
            {
                // The task is returned with UserPath unset, so the caller fills it in before
                // running it.
                return new ChangeSecurityPermissionsServerTask(Wrapper.ExecuteMethod("ChangeSecurityPermissions"));
            }
            catch(ArgumentException e)
            {
                EnvironmentManager.Instance.Log(false, "Microphone", "Unable to call method 'ChangeSecurityPermissions':" + e.Message);
            }
            return null;
        }
    }
}
