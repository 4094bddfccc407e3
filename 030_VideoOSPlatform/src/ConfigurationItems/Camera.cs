using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using VideoOS.Platform.Proxy.ConfigApi;

namespace VideoOS.Platform.ConfigurationItems
{
    /// <summary>
    /// This class defines operations that are available on Camera.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class Camera : IConfigurationItem
    {
        /// <summary>
        /// This wrapper can be built from a configuration item already fetched, from a
        /// configuration path, or from an FQID. All three defer to the base class.
        /// </summary>
        public Camera(ServerId serverId, VideoOS.ConfigurationApi.ClientService.ConfigurationItem camera) : base(serverId, camera)
        {}

        public Camera(ServerId serverId, string path) : base(serverId, path)
        {}

        public Camera(FQID fqid) : base(fqid)
        {}

        /// <summary>
        /// Get ClientSettingsFolder (singular) under this item
        /// </summary>
        /// <value>
        /// Returns null if no child items with ItemType ClientSettingsFolder are found.
        /// </value>
        public ClientSettingsFolder ClientSettingsFolder
        {
            get
            {
                // Every read of this property calls Children() again and builds a new wrapper, so
                // keep the result when it is used several times. Only the first child with this
                // ItemType is taken. The string match is exact and case-sensitive, and the result
                // is null when no child matches.
                foreach (var child in Wrapper.Children())
                {
                    if (child.ItemType == "ClientSettingsFolder")
                    {
                        return new ClientSettingsFolder(ServerId, child);
                    }
                }
                return null;
            }
        }

        /// <summary>
        /// Get CustomPropertiesFolder (singular) under this item
        /// </summary>
        /// <value>
        /// Returns null if no child items with ItemType CustomPropertiesFolder are found.
        /// </value>
        public CustomPropertiesFolder CustomPropertiesFolder
        {
            get
            {
                // This uses the same lookup as ClientSettingsFolder: the first
                // CustomPropertiesFolder child, found again on every read, or null when there is
                // none.
                foreach (var child in Wrapper.Children())
                {
                    if (child.ItemType == "CustomPropertiesFolder")
                    {
                        return new CustomPropertiesFolder(ServerId, child);
                    }
                }
                return null;
            }
        }

        /// <summary>
        /// Get DeviceDriverSettingsFolder (singular) under this item
        /// </summary>
        /// <value>
        /// Returns null if no child items with ItemType DeviceDriverSettingsFolder are found.
        /// </value>
        public DeviceDriverSettingsFolder DeviceDriverSettingsFolder
        {
            get
            {
                // DeviceDriverSettingsFolder is found again on every read. StreamDefinitions goes
                // through this property, so each of its reads walks the children again.
                foreach (var child in Wrapper.Children())
                {
                    if (child.ItemType == "DeviceDriverSettingsFolder")
                    {
                        return new DeviceDriverSettingsFolder(ServerId, child);
                    }
                }
                return null;
            }
        }

        /// <summary>
        /// Get HardwareDeviceEventFolder (singular) under this item
        /// </summary>
        /// <value>
        /// Returns null if no child items with ItemType HardwareDeviceEventFolder are found.
        /// </value>
        public HardwareDeviceEventFolder HardwareDeviceEventFolder
        {
            get
            {
                // This takes the first HardwareDeviceEventFolder child, or null when there is
                // none. A new wrapper is built on every read.
                foreach (var child in Wrapper.Children())
                {
                    if (child.ItemType == "HardwareDeviceEventFolder")
                    {
                        return new HardwareDeviceEventFolder(ServerId, child);
                    }
                }
                return null;
            }
        }

        /// <summary>
        /// Get MotionDetectionFolder (singular) under this item
        /// </summary>
        /// <value>
        /// Returns null if no child items with ItemType MotionDetectionFolder are found.
        /// </value>
        public MotionDetectionFolder MotionDetectionFolder
        {
            get
            {
                // This takes the first MotionDetectionFolder child, or null when there is none. A
                // new wrapper is built on every read.
                foreach (var child in Wrapper.Children())
                {
                    if (child.ItemType == "MotionDetectionFolder")
                    {
                        return new MotionDetectionFolder(ServerId, child);
                    }
                }
                return null;
            }
        }

        /// <summary>
        /// Get PatrollingProfileFolder (singular) under this item
        /// </summary>
        /// <value>
        /// Returns null if no child items with ItemType PatrollingProfileFolder are found.
        /// </value>
        public PatrollingProfileFolder PatrollingProfileFolder
        {
            get
            {
                // This takes the first PatrollingProfileFolder child, or null when there is none.
                // A new wrapper is built on every read.
                foreach (var child in Wrapper.Children())
                {
                    if (child.ItemType == "PatrollingProfileFolder")
                    {
                        return new PatrollingProfileFolder(ServerId, child);
                    }
                }
                return null;
            }
        }

        /// <summary>
        /// Get PrivacyProtectionFolder (singular) under this item
        /// </summary>
        /// <value>
        /// Returns null if no child items with ItemType PrivacyProtectionFolder are found.
        /// </value>
        public PrivacyProtectionFolder PrivacyProtectionFolder
        {
            get
            {
                // This takes the first PrivacyProtectionFolder child, or null when there is none.
                // A new wrapper is built on every read.
                foreach (var child in Wrapper.Children())
                {
                    if (child.ItemType == "PrivacyProtectionFolder")
                    {
                        return new PrivacyProtectionFolder(ServerId, child);
                    }
                }
                return null;
            }
        }

        /// <summary>
        /// Get PtzPresetFolder (singular) under this item
        /// </summary>
        /// <value>
        /// Returns null if no child items with ItemType PtzPresetFolder are found.
        /// </value>
        public PtzPresetFolder PtzPresetFolder
        {
            get
            {
                // This takes the first PtzPresetFolder child, or null when there is none. A new
                // wrapper is built on every read.
                foreach (var child in Wrapper.Children())
                {
                    if (child.ItemType == "PtzPresetFolder")
                    {
                        return new PtzPresetFolder(ServerId, child);
                    }
                }
                return null;
            }
        }

        /// <summary>
        /// Get StreamFolder (singular) under this item
        /// </summary>
        /// <value>
        /// Returns null if no child items with ItemType StreamFolder are found.
        /// </value>
        public StreamFolder StreamFolder
        {
            get
            {
                // StreamUsages goes through this property, so each read of StreamUsages walks the
                // children again.
                foreach (var child in Wrapper.Children())
                {
                    if (child.ItemType == "StreamFolder")
                    {
                        return new StreamFolder(ServerId, child);
                    }
                }
                return null;
            }
        }

        /// <summary>
        /// Get/set property 'Enabled'
        /// </summary>
        /// <value>
        /// The property value.
        /// </value>
        public bool Enabled
        {
            // Enabled reads the item's EnableProperty directly. It does not use the named property
            // list that the other members here use.
            get { return Wrapper.ConfigurationItem.EnableProperty.Enabled; }
            set
            {
                Wrapper.ConfigurationItem.EnableProperty.Enabled = value;
                // Setting IsDirty flags the item as changed. Every setter in this class does this
                // right after writing the value, and a setter that skips it leaves the change
                // unflagged.
                Wrapper.IsDirty = true;
            }
        }
        /// <summary>
        /// Get property 'Id'
        /// </summary>
        /// <value>
        /// The property value.
        /// </value>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public string Id
        {
            get
            {
                // The value is returned as the raw string, with no parsing or check.
                return Wrapper.GetPropertyValue("Id");
            }
        }

        /// <summary>
        /// Get property 'Channel'
        /// </summary>
        /// <value>
        /// The property value.
        /// </value>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public int Channel
        {
            get
            {
                // The integer is parsed with the current culture's rules. A missing or non-numeric
                // value gives 0, which cannot be told apart from a real channel 0.
                string s = Wrapper.GetPropertyValue("Channel");
                int i = 0;
                if (Int32.TryParse(s, out i))
                  return i;
                else
                  return 0;
            }
        }

        /// <summary>
        /// Get property 'CreatedDate'
        /// </summary>
        /// <value>
        /// The property value.
        /// </value>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public DateTime CreatedDate
        {
            get
            {
                DateTime t = DateTime.MinValue;

                // On failure TryParse itself sets t to DateTime.MinValue, so both returns give
                // MinValue for a missing or unreadable date. Parsing follows the current culture's
                // date format.
                if (DateTime.TryParse(Wrapper.GetPropertyValue("CreatedDate"), out t))
                    return t;
                return t;
            }
        }

        /// <summary>
        /// Get property 'LastModified'
        /// </summary>
        /// <value>
        /// The property value.
        /// </value>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public DateTime LastModified
        {
            get
            {
                DateTime t = DateTime.MinValue;

                // This behaves like CreatedDate: an unreadable or missing value comes back as
                // DateTime.MinValue, parsed with the current culture.
                if (DateTime.TryParse(Wrapper.GetPropertyValue("LastModified"), out t))
                    return t;
                return t;
            }
        }

        /// <summary>
        /// Get/set property 'GisPoint'
        /// </summary>
        /// <value>
        /// The property value.
        /// </value>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public string GisPoint
        {
            get
            {
                return Wrapper.GetPropertyValue("GisPoint");
            }
            set
            {
                // The string is stored as given, and no format check happens here.
                Wrapper.SetPropertyValue("GisPoint", value);
                Wrapper.IsDirty = true;
            }
        }

        /// <summary>
        /// Get/set property 'ShortName'
        /// </summary>
        /// <value>
        /// The property value.
        /// </value>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public string ShortName
        {
            get
            {
                return Wrapper.GetPropertyValue("ShortName");
            }
            set
            {
                // The string is stored as given, and no format check happens here.
                Wrapper.SetPropertyValue("ShortName", value);
                Wrapper.IsDirty = true;
            }
        }

        /// <summary>
        /// Get/set property 'Icon'
        /// </summary>
        /// <value>
        /// The property value.
        /// </value>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public int Icon
        {
            get
            {
                string s = Wrapper.GetPropertyValue("Icon");
                int i = 0;
                // A missing or unparsable value reads as 0.
                if (Int32.TryParse(s, out i))
                  return i;
                else
                  return 0;
            }
            set
            {
                // The value is written with InvariantCulture, so 12 is stored as "12" whatever the
                // machine's locale.
                Wrapper.SetPropertyValue("Icon", value.ToString(CultureInfo.InvariantCulture));
                Wrapper.IsDirty = true;
            }
        }

        /// <summary>
        /// Get/set property 'CoverageDirection'
        /// </summary>
        /// <value>
        /// The property value.
        /// </value>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public double CoverageDirection
        {
            get
            {
                string s = Wrapper.GetPropertyValue("CoverageDirection");
                double i = 0.0;
                // Invariant parsing with NumberStyles.Any accepts forms such as "1,234.5" (read as
                // 1234.5) and surrounding whitespace. A missing or unreadable value gives 0.0,
                // which is the same as a stored 0. Reading has to stay invariant to match the
                // setter's format.
                if (double.TryParse(s, NumberStyles.Any, CultureInfo.InvariantCulture, out i))
                    return i;
                else
                    return 0.0;
            }
            set
            {
                // Invariant formatting keeps the decimal point, so 45.5 is stored as "45.5" even
                // where the culture uses a comma.
                Wrapper.SetPropertyValue("CoverageDirection", value.ToString(CultureInfo.InvariantCulture));
                Wrapper.IsDirty = true;
            }
        }

        /// <summary>
        /// Get/set property 'CoverageDepth'
        /// </summary>
        /// <value>
        /// The property value.
        /// </value>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public double CoverageDepth
        {
            get
            {
                string s = Wrapper.GetPropertyValue("CoverageDepth");
                double i = 0.0;
                // The read is invariant to match the setter, and a missing or unreadable value
                // gives 0.0.
                if (double.TryParse(s, NumberStyles.Any, CultureInfo.InvariantCulture, out i))
                    return i;
                else
                    return 0.0;
            }
            set
            {
                // The value is written with InvariantCulture, so 7.25 is stored as "7.25".
                Wrapper.SetPropertyValue("CoverageDepth", value.ToString(CultureInfo.InvariantCulture));
                Wrapper.IsDirty = true;
            }
        }

        /// <summary>
        /// Get/set property 'CoverageFieldOfView'
        /// </summary>
        /// <value>
        /// The property value.
        /// </value>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public double CoverageFieldOfView
        {
            get
            {
                string s = Wrapper.GetPropertyValue("CoverageFieldOfView");
                double i = 0.0;
                // The read is invariant to match the setter, and a missing or unreadable value
                // gives 0.0.
                if (double.TryParse(s, NumberStyles.Any, CultureInfo.InvariantCulture, out i))
                    return i;
                else
                    return 0.0;
            }
            set
            {
                // The value is written with InvariantCulture, so the getter's invariant parse
                // reads it back unchanged.
                Wrapper.SetPropertyValue("CoverageFieldOfView", value.ToString(CultureInfo.InvariantCulture));
                Wrapper.IsDirty = true;
            }
        }

        /// <summary>
        /// Get/set property 'RecordingFramerate'
        /// </summary>
        /// <value>
        /// The property value.
        /// </value>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public double RecordingFramerate
        {
            get
            {
                string s = Wrapper.GetPropertyValue("RecordingFramerate");
                double i = 0.0;
                // A missing value reads as 0.0, the same as a stored 0. For example, "12.5" reads
                // as 12.5.
                if (double.TryParse(s, NumberStyles.Any, CultureInfo.InvariantCulture, out i))
                    return i;
                else
                    return 0.0;
            }
            set
            {
                // The value is written with InvariantCulture, so 12.5 is stored as "12.5"
                // regardless of the local decimal separator.
                Wrapper.SetPropertyValue("RecordingFramerate", value.ToString(CultureInfo.InvariantCulture));
                Wrapper.IsDirty = true;
            }
        }

        /// <summary>
        /// Get/set property 'RecordKeyframesOnly'
        /// </summary>
        /// <value>
        /// The property value.
        /// </value>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public bool RecordKeyframesOnly
        {
            get
            {
                string s = Wrapper.GetPropertyValue("RecordKeyframesOnly");
                bool i = false;
                // bool.TryParse accepts "True", "true" or "FALSE" in any letter case, with
                // surrounding whitespace allowed. Values like "1" or "yes", and a missing value,
                // all read as false.
                if (bool.TryParse(s, out i))
                    return i;
                else
                    return false;
            }
            set
            {
                // bool.ToString() always gives "True" or "False", which the getter reads back.
                Wrapper.SetPropertyValue("RecordKeyframesOnly", value.ToString());
                Wrapper.IsDirty = true;
            }
        }

        /// <summary>
        /// Get/set property 'RecordOnRelatedDevices'
        /// </summary>
        /// <value>
        /// The property value.
        /// </value>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public bool RecordOnRelatedDevices
        {
            get
            {
                string s = Wrapper.GetPropertyValue("RecordOnRelatedDevices");
                bool i = false;
                // Only the words true or false parse here; anything else, including a missing
                // value, reads as false.
                if (bool.TryParse(s, out i))
                    return i;
                else
                    return false;
            }
            set
            {
                // The value is stored as "True" or "False".
                Wrapper.SetPropertyValue("RecordOnRelatedDevices", value.ToString());
                Wrapper.IsDirty = true;
            }
        }

        /// <summary>
        /// Get/set property 'RecordingEnabled'
        /// </summary>
        /// <value>
        /// The property value.
        /// </value>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public bool RecordingEnabled
        {
            get
            {
                string s = Wrapper.GetPropertyValue("RecordingEnabled");
                bool i = false;
                // A missing or unreadable value reads as false, so recording appears off when the
                // property is absent.
                if (bool.TryParse(s, out i))
                    return i;
                else
                    return false;
            }
            set
            {
                // The value is stored as "True" or "False".
                Wrapper.SetPropertyValue("RecordingEnabled", value.ToString());
                Wrapper.IsDirty = true;
            }
        }

        /// <summary>
        /// Get/set property 'PrebufferEnabled'
        /// </summary>
        /// <value>
        /// The property value.
        /// </value>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public bool PrebufferEnabled
        {
            get
            {
                string s = Wrapper.GetPropertyValue("PrebufferEnabled");
                bool i = false;
                // A missing or unreadable value reads as false.
                if (bool.TryParse(s, out i))
                    return i;
                else
                    return false;
            }
            set
            {
                Wrapper.SetPropertyValue("PrebufferEnabled", value.ToString());
                Wrapper.IsDirty = true;
            }
        }

        /// <summary>
        /// Get/set property 'PrebufferInMemory'
        /// </summary>
        /// <value>
        /// The property value.
        /// </value>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public bool PrebufferInMemory
        {
            get
            {
                string s = Wrapper.GetPropertyValue("PrebufferInMemory");
                bool i = false;
                // A missing or unreadable value reads as false.
                if (bool.TryParse(s, out i))
                    return i;
                else
                    return false;
            }
            set
            {
                Wrapper.SetPropertyValue("PrebufferInMemory", value.ToString());
                Wrapper.IsDirty = true;
            }
        }

        /// <summary>
        /// Get/set property 'PrebufferSeconds'
        /// </summary>
        /// <value>
        /// The property value.
        /// </value>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public int PrebufferSeconds
        {
            get
            {
                string s = Wrapper.GetPropertyValue("PrebufferSeconds");
                int i = 0;
                // A missing or non-numeric value gives 0, the same as an explicit 0 seconds. The
                // current culture's integer rules apply.
                if (Int32.TryParse(s, out i))
                  return i;
                else
                  return 0;
            }
            set
            {
                // The value is written with InvariantCulture, so 3 is stored as "3".
                Wrapper.SetPropertyValue("PrebufferSeconds", value.ToString(CultureInfo.InvariantCulture));
                Wrapper.IsDirty = true;
            }
        }

        /// <summary>
        /// Get/set property 'EdgeStorageEnabled'
        /// </summary>
        /// <value>
        /// The property value.
        /// </value>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public bool EdgeStorageEnabled
        {
            get
            {
                string s = Wrapper.GetPropertyValue("EdgeStorageEnabled");
                bool i = false;
                // A missing or unreadable value reads as false.
                if (bool.TryParse(s, out i))
                    return i;
                else
                    return false;
            }
            set
            {
                Wrapper.SetPropertyValue("EdgeStorageEnabled", value.ToString());
                Wrapper.IsDirty = true;
            }
        }

        /// <summary>
        /// Get/set property 'EdgeStoragePlaybackEnabled'
        /// </summary>
        /// <value>
        /// The property value.
        /// </value>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public bool EdgeStoragePlaybackEnabled
        {
            get
            {
                string s = Wrapper.GetPropertyValue("EdgeStoragePlaybackEnabled");
                bool i = false;
                // A missing or unreadable value reads as false.
                if (bool.TryParse(s, out i))
                    return i;
                else
                    return false;
            }
            set
            {
                Wrapper.SetPropertyValue("EdgeStoragePlaybackEnabled", value.ToString());
                Wrapper.IsDirty = true;
            }
        }

        /// <summary>
        /// Get/set property 'ManualRecordingTimeoutEnabled'
        /// </summary>
        /// <value>
        /// The property value.
        /// </value>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public bool ManualRecordingTimeoutEnabled
        {
            get
            {
                string s = Wrapper.GetPropertyValue("ManualRecordingTimeoutEnabled");
                bool i = false;
                // A missing or unreadable value reads as false.
                if (bool.TryParse(s, out i))
                    return i;
                else
                    return false;
            }
            set
            {
                Wrapper.SetPropertyValue("ManualRecordingTimeoutEnabled", value.ToString());
                Wrapper.IsDirty = true;
            }
        }

        /// <summary>
        /// Get/set property 'ManualRecordingTimeoutMinutes'
        /// </summary>
        /// <value>
        /// The property value.
        /// </value>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public int ManualRecordingTimeoutMinutes
        {
            get
            {
                string s = Wrapper.GetPropertyValue("ManualRecordingTimeoutMinutes");
                int i = 0;
                // A missing or non-numeric value gives 0 minutes, the same as an explicit 0.
                if (Int32.TryParse(s, out i))
                  return i;
                else
                  return 0;
            }
            set
            {
                // The value is written with InvariantCulture, so 15 is stored as "15".
                Wrapper.SetPropertyValue("ManualRecordingTimeoutMinutes", value.ToString(CultureInfo.InvariantCulture));
                Wrapper.IsDirty = true;
            }
        }

        /// <summary>
        /// Get property 'RecordingStorage'
        /// </summary>
        /// <value>
        /// The property value.
        /// </value>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public string RecordingStorage
        {
            get
            {
                // This property is read-only here. ChangeDeviceRecordingStorage is the method that
                // acts on storage.
                return Wrapper.GetPropertyValue("RecordingStorage");
            }
        }

        /// <summary>
        /// Invoke method 'GetOtherRecordingServersWithMedia'
        ///  #tocexclude
        /// </summary>
        /// <returns>A ServerTask is returned so caller may monitor progress.</returns>
        /// <remarks> For internal use</remarks>
        [SuppressMessage("Microsoft.Design", "CA1024: UsePropertiesWhereAppropriate")]
        [SuppressMessage("Microsoft.Naming", "CA1704: IdentifiersShouldBeSpelledCorrectly")]
        public ClassCollectionServerTask GetOtherRecordingServersWithMedia()
        {
            try
            {
                // This is a two-step call. The first ExecuteMethod returns a task item that
                // carries the method's parameters, and ExecuteMethod with the same name on that
                // item runs it. This method sets no parameters between the two steps.
                VideoOS.Platform.Proxy.ConfigApi.ConfigurationApiItemWrapper task = Wrapper.ExecuteMethod("GetOtherRecordingServersWithMedia", null);
                VideoOS.Platform.Proxy.ConfigApi.ConfigurationApiItemWrapper result = task.ExecuteMethod("GetOtherRecordingServersWithMedia", null);

                return new ClassCollectionServerTask(result);
            }
            catch (ArgumentException exc)
            {
                // Only ArgumentException is caught and logged, after which the method returns
                // null. Any other exception reaches the caller. Callers of every method below must
                // check for null in the same way.
                EnvironmentManager.Instance.Log(false, "Camera", "Unable to call method 'GetOtherRecordingServersWithMedia':" + exc.Message);
            }
            return null;
        }

        /// <summary>
        /// Invoke method 'GetOtherRecordingStoragesWithMedia'
        ///  #tocexclude
        /// </summary>
        /// <returns>A ServerTask is returned so caller may monitor progress.</returns>
        /// <remarks> For internal use</remarks>
        [SuppressMessage("Microsoft.Design", "CA1024: UsePropertiesWhereAppropriate")]
        [SuppressMessage("Microsoft.Naming", "CA1704: IdentifiersShouldBeSpelledCorrectly")]
        public ClassCollectionServerTask GetOtherRecordingStoragesWithMedia()
        {
            try
            {
                // This uses the same two-step call with no parameters: get the task item, then
                // execute it under the same method name.
                VideoOS.Platform.Proxy.ConfigApi.ConfigurationApiItemWrapper task = Wrapper.ExecuteMethod("GetOtherRecordingStoragesWithMedia", null);
                VideoOS.Platform.Proxy.ConfigApi.ConfigurationApiItemWrapper result = task.ExecuteMethod("GetOtherRecordingStoragesWithMedia", null);

                return new ClassCollectionServerTask(result);
            }
            catch (ArgumentException exc)
            {
                EnvironmentManager.Instance.Log(false, "Camera", "Unable to call method 'GetOtherRecordingStoragesWithMedia':" + exc.Message);
            }
            return null;
        }

        /// <summary>
        /// Invoke method 'RetrieveEdgeStorage'
        ///  #tocexclude
        /// </summary>
        /// <returns>A ServerTask is returned so caller may monitor progress.</returns>
        /// <remarks> For internal use</remarks>
        [SuppressMessage("Microsoft.Design", "CA1024: UsePropertiesWhereAppropriate")]
        [SuppressMessage("Microsoft.Naming", "CA1704: IdentifiersShouldBeSpelledCorrectly")]
        public ServerTask RetrieveEdgeStorage(DateTime startTime, DateTime endTime)
        {
            try
            {
                // The parameters must be set on the task item before the second ExecuteMethod, or
                // the call runs without them.
                VideoOS.Platform.Proxy.ConfigApi.ConfigurationApiItemWrapper task = Wrapper.ExecuteMethod("RetrieveEdgeStorage", null);
                // Both times are converted with TimeConvert.ToGmtString before they are set, and
                // the conversion is the same for start and end.
                task.SetProperty("startTime", VideoOS.Platform.Util.TimeConvert.ToGmtString(startTime));
                task.SetProperty("endTime", VideoOS.Platform.Util.TimeConvert.ToGmtString(endTime));
                VideoOS.Platform.Proxy.ConfigApi.ConfigurationApiItemWrapper result = task.ExecuteMethod("RetrieveEdgeStorage", null);

                return new ServerTask(result);
            }
            catch (ArgumentException exc)
            {
                EnvironmentManager.Instance.Log(false, "Camera", "Unable to call method 'RetrieveEdgeStorage':" + exc.Message);
            }
            return null;
        }

        /// <summary>
        /// Invoke method 'RetrieveEdgeStorage'
        ///  #tocexclude
        /// </summary>
        /// <returns>A RetrieveEdgeStorageServerTask is returned so caller may monitor progress. </returns>
        /// <remarks> For internal use</remarks>
        [SuppressMessage("Microsoft.Design", "CA1024: UsePropertiesWhereAppropriate")]
        [SuppressMessage("Microsoft.Naming", "CA1704: IdentifiersShouldBeSpelledCorrectly")]
        public RetrieveEdgeStorageServerTask RetrieveEdgeStorage()
        {
            try
            {
                // Only the first step happens here. The returned RetrieveEdgeStorageServerTask
                // wraps the task item with no parameters set, and no second ExecuteMethod is made.
                return new RetrieveEdgeStorageServerTask(Wrapper.ExecuteMethod("RetrieveEdgeStorage", null));
            }
            catch (ArgumentException exc)
            {
                EnvironmentManager.Instance.Log(false, "Camera", "Unable to call method 'RetrieveEdgeStorage':" + exc.Message);
            }
            return null;
        }

        /// <summary>
        /// Invoke method 'TruncateStorage'
        /// Truncate all the recordings on this device from all archives.
        /// Recording that are locked will not be truncated.
        /// </summary>
        /// <returns>A ServerTask is returned so caller may monitor progress.</returns>
        [SuppressMessage("Microsoft.Design", "CA1024: UsePropertiesWhereAppropriate")]
        [SuppressMessage("Microsoft.Naming", "CA1704: IdentifiersShouldBeSpelledCorrectly")]
        public ServerTask TruncateStorage()
        {
            try
            {
                // TruncateStorage takes no parameters, so nothing is set between the two calls.
                VideoOS.Platform.Proxy.ConfigApi.ConfigurationApiItemWrapper task = Wrapper.ExecuteMethod("TruncateStorage", null);
                VideoOS.Platform.Proxy.ConfigApi.ConfigurationApiItemWrapper result = task.ExecuteMethod("TruncateStorage", null);

                return new ServerTask(result);
            }
            catch (ArgumentException exc)
            {
                EnvironmentManager.Instance.Log(false, "Camera", "Unable to call method 'TruncateStorage':" + exc.Message);
            }
            return null;
        }

        /// <summary>
        /// Invoke method 'TruncateStorageOnOtherRecordingServer'
        /// Truncate the recordings in the specified storage on this device.
        /// Recording that are locked will not be truncated.
        /// </summary>
        /// <param name="itemSelection">Fqid of the storage to clear</param>
        /// <returns>A ServerTask is returned so caller may monitor progress.</returns>
        [SuppressMessage("Microsoft.Design", "CA1024: UsePropertiesWhereAppropriate")]
        [SuppressMessage("Microsoft.Naming", "CA1704: IdentifiersShouldBeSpelledCorrectly")]
        public ServerTask TruncateStorageOnOtherRecordingServer(string itemSelection)
        {
            try
            {
                VideoOS.Platform.Proxy.ConfigApi.ConfigurationApiItemWrapper task = Wrapper.ExecuteMethod("TruncateStorageOnOtherRecordingServer", null);
                // itemSelection is passed through unchanged as "ItemSelection" before the method
                // is executed.
                task.SetProperty("ItemSelection", itemSelection);
                VideoOS.Platform.Proxy.ConfigApi.ConfigurationApiItemWrapper result = task.ExecuteMethod("TruncateStorageOnOtherRecordingServer", null);

                return new ServerTask(result);
            }
            catch (ArgumentException exc)
            {
                EnvironmentManager.Instance.Log(false, "Camera", "Unable to call method 'TruncateStorageOnOtherRecordingServer':" + exc.Message);
            }
            return null;
        }

        /// <summary>
        /// Invoke method 'TruncateStorageOnOtherRecordingServer'
        /// Truncate the recordings in the specified storage on this device.
        /// Calling this method will start a 'last-mile' check of the ItemSelection parameter. The returned TruncateStorageOnOtherRecordingServerServerTask object 
        /// will contain a receivedTask property, which will either be a ServerTask object if the recording server supports the last-mile check and the values could be evaluated, or a StringTask if not.
        /// Note that when calling VerifyPath(), argument must be set to Fqid._path for the selected recording server.
        /// </summary>
        /// <returns>A TruncateStorageOnOtherRecordingServerServerTask is returned so caller may monitor progress.</returns>
        /// <remarks><para>VerifyPath support was added in VMS version 2016 (data service update). Therefore, caller should check the type of the receivedTask property: 
        /// if it is a ServerTask object then use its Path property to construct the stop Path. If it is a StringTask object then simply ignore the VerifyPath feature and use ServerTask.TaskDone
        /// and ServerTask.TaskCompleted to monitor progress.</para></remarks>
        [SuppressMessage("Microsoft.Design", "CA1024: UsePropertiesWhereAppropriate")]
        [SuppressMessage("Microsoft.Naming", "CA1704: IdentifiersShouldBeSpelledCorrectly")]
        public TruncateStorageOnOtherRecordingServerServerTask TruncateStorageOnOtherRecordingServer()
        {
            try
            {
                // Only the first step happens here. The returned object wraps the task item, and
                // the ItemSelection handling described above rests on it.
                return new TruncateStorageOnOtherRecordingServerServerTask(Wrapper.ExecuteMethod("TruncateStorageOnOtherRecordingServer", null));
            }
            catch (ArgumentException exc)
            {
                EnvironmentManager.Instance.Log(false, "Camera", "Unable to call method 'TruncateStorageOnOtherRecordingServer':" + exc.Message);
            }
            return null;
        }

        /// <summary>
        /// Invoke method 'ChangeDeviceRecordingStorage'
        ///  #tocexclude
        /// </summary>
        /// <returns>A ServerTask is returned so caller may monitor progress.</returns>
        /// <remarks> For internal use</remarks>
        [SuppressMessage("Microsoft.Design", "CA1024: UsePropertiesWhereAppropriate")]
        [SuppressMessage("Microsoft.Naming", "CA1704: IdentifiersShouldBeSpelledCorrectly")]
        public ServerTask ChangeDeviceRecordingStorage(string itemSelection, bool moveData)
        {
            try
            {
                VideoOS.Platform.Proxy.ConfigApi.ConfigurationApiItemWrapper task = Wrapper.ExecuteMethod("ChangeDeviceRecordingStorage", null);
                // Both parameters must be set before the second ExecuteMethod.
                task.SetProperty("ItemSelection", itemSelection);
                // moveData is sent as the string "True" or "False".
                task.SetProperty("moveData", moveData.ToString());
                VideoOS.Platform.Proxy.ConfigApi.ConfigurationApiItemWrapper result = task.ExecuteMethod("ChangeDeviceRecordingStorage", null);

                return new ServerTask(result);
            }
            catch (ArgumentException exc)
            {
                EnvironmentManager.Instance.Log(false, "Camera", "Unable to call method 'ChangeDeviceRecordingStorage':" + exc.Message);
            }
            return null;
        }

        /// <summary>
        /// Invoke method 'ChangeDeviceRecordingStorage'
        ///  #tocexclude
        /// </summary>
        /// <returns>A ChangeDeviceRecordingStorageServerTask is returned so caller may monitor progress. </returns>
        /// <remarks> For internal use</remarks>
        [SuppressMessage("Microsoft.Design", "CA1024: UsePropertiesWhereAppropriate")]
        [SuppressMessage("Microsoft.Naming", "CA1704: IdentifiersShouldBeSpelledCorrectly")]
        public ChangeDeviceRecordingStorageServerTask ChangeDeviceRecordingStorage()
        {
            try
            {
                // Only the first step happens here. No ItemSelection or moveData is set, and no
                // second ExecuteMethod is made.
                return new ChangeDeviceRecordingStorageServerTask(Wrapper.ExecuteMethod("ChangeDeviceRecordingStorage", null));
            }
            catch (ArgumentException exc)
            {
                EnvironmentManager.Instance.Log(false, "Camera", "Unable to call method 'ChangeDeviceRecordingStorage':" + exc.Message);
            }
            return null;
        }

        /// <summary>
        /// Invoke method 'ChangeSecurityPermissions'
        ///  #tocexclude
        /// </summary>
        /// <returns>A ServerTask is returned so caller may monitor progress.</returns>
        /// <remarks> For internal use</remarks>
        [SuppressMessage("Microsoft.Design", "CA1024: UsePropertiesWhereAppropriate")]
        [SuppressMessage("Microsoft.Naming", "CA1704: IdentifiersShouldBeSpelledCorrectly")]
        public ServerTask ChangeSecurityPermissions(string userPath)
        {
            try
            {
                VideoOS.Platform.Proxy.ConfigApi.ConfigurationApiItemWrapper task = Wrapper.ExecuteMethod("ChangeSecurityPermissions", null);
                // userPath is passed through unchanged as "UserPath" before the task item is
                // executed.
                task.SetProperty("UserPath", userPath);
                VideoOS.Platform.Proxy.ConfigApi.ConfigurationApiItemWrapper result = task.ExecuteMethod("ChangeSecurityPermissions", null);

                return new ServerTask(result);
            }
            catch (ArgumentException exc)
            {
                EnvironmentManager.Instance.Log(false, "Camera", "Unable to call method 'ChangeSecurityPermissions':" + exc.Message);
            }
            return null;
        }

        /// <summary>
        /// Invoke method 'ChangeSecurityPermissions'
        ///  #tocexclude
        /// </summary>
        /// <returns>A ChangeSecurityPermissionsServerTask is returned so caller may monitor progress. </returns>
        /// <remarks> For internal use</remarks>
        [SuppressMessage("Microsoft.Design", "CA1024: UsePropertiesWhereAppropriate")]
        [SuppressMessage("Microsoft.Naming", "CA1704: IdentifiersShouldBeSpelledCorrectly")]
        public ChangeSecurityPermissionsServerTask ChangeSecurityPermissions()
        {
            try
            {
                // Only the first step happens here. The returned object wraps the task item with
                // no UserPath set.
                return new ChangeSecurityPermissionsServerTask(Wrapper.ExecuteMethod("ChangeSecurityPermissions", null));
            }
            catch (ArgumentException exc)
            {
                EnvironmentManager.Instance.Log(false, "Camera", "Unable to call method 'ChangeSecurityPermissions':" + exc.Message);
            }
            return null;
        }
        /// <summary>
        /// Gets the stream usages for this device. We assume that all streams use the same configuration when adding, so we return the
        /// configuration from the first one.
        /// </summary>
        /// <returns>null or list of stream usages for this device.</returns>
        public ICollection<StreamUsageChildItem> StreamUsages
        {
            get
            {
                // The result is null when there is no StreamFolder or when it has no Streams
                // collection.
                var streams = StreamFolder?.Streams;

                if (streams == null)
                    return null;

                // Only the first stream's usages are returned. An empty Streams collection also
                // gives null rather than an empty collection.
                return streams.FirstOrDefault()?.StreamUsageChildItems;
            }
        }

        /// <summary>
        /// Gets the stream definitions for this device. We assume that all streams use the same configuration when adding, so we return the
        /// configuration from the first one.
        /// </summary>
        public ICollection<StreamChildItem> StreamDefinitions
        {
            get
            {
                // The result is null when there is no DeviceDriverSettingsFolder or when its
                // DeviceDriverSettings is null.
                var streams = DeviceDriverSettingsFolder?.DeviceDriverSettings;

                if (streams == null)
                    return null;

                // Only the first DeviceDriverSettings entry is used. An empty collection gives
                // null.
                return streams.FirstOrDefault()?.StreamChildItems;
            }
        }
    }
}
