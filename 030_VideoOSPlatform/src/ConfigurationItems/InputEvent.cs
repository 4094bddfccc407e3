using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;

using VideoOS.ConfigurationApi.ClientService;
using VideoOS.Platform.Proxy.ConfigApi;

namespace VideoOS.Platform.ConfigurationItems
{
    /// <summary>
    /// An InputEvent is a configuration item
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class InputEvent : IConfigurationItem
    {
        /// <summary>
        /// Creates an instance of the InputEvent class
        /// </summary>
        /// <param name="serverId">The ServerId where the configuration item resides</param>
        /// <param name="inputEvent">Wrapped configuration item</param>
        public InputEvent(ServerId serverId, ConfigurationItem inputEvent) : base(serverId, inputEvent) { }

        /// <summary>
        /// Creates an instance of the InputEvent class
        /// </summary>
        /// <param name="serverId">The ServerId where the configuration item resides</param>
        /// <param name="path">The path to the configuration item on the originating server</param>
        public InputEvent(ServerId serverId, string path) : base(serverId, path) { }

        /// <summary>
        /// Creates an instance of the InputEvent class
        /// </summary>
        /// <param name="fqid">The Full Qualified ID object defining this item</param>
        public InputEvent(FQID fqid) : base(fqid) { }

        #region Child Item Folders
        /// <summary>
        /// Returns the only child instance of type CustomPropertiesFolder. 
        /// Returns null if no CustomPropertiesFolder child exist.
        /// </summary>
        public CustomPropertiesFolder CustomPropertiesFolder
        {
            get
            {
                // Each read fetches the children again; the first child whose ItemType is
                // "CustomPropertiesFolder" wins and any later one of that type is ignored.
                foreach (ConfigurationItem subItem in Wrapper.Children())
                {
                    if (subItem.ItemType == "CustomPropertiesFolder")
                        return new CustomPropertiesFolder(ServerId, subItem);
                }
                // Null rather than an exception means callers must check before use when the item
                // has no such folder.
                return null;
            }
        }

        /// <summary>
        /// Returns the only child instance of type DeviceDriverSettingsFolder. 
        /// Returns null if no DeviceDriverSettingsFolder child exist.
        /// </summary>
        public DeviceDriverSettingsFolder DeviceDriverSettingsFolder
        {
            get
            {
                // Same first-match rule as the custom properties folder; the ItemType comparison
                // is ordinal and case-sensitive, so the type string must match exactly.
                foreach (ConfigurationItem subItem in Wrapper.Children())
                {
                    if (subItem.ItemType == "DeviceDriverSettingsFolder")
                        return new DeviceDriverSettingsFolder(ServerId, subItem);
                }
                return null;
            }
        }

        /// <summary>
        /// Returns the only child instance of type HardwareDeviceEventFolder. 
        /// Returns null if no HardwareDeviceEventFolder child exist.
        /// </summary>
        public HardwareDeviceEventFolder HardwareDeviceEventFolder
        {
            get
            {
                // Only the first child of type "HardwareDeviceEventFolder" is wrapped; a new
                // wrapper object is built on every read.
                foreach (ConfigurationItem subItem in Wrapper.Children())
                {
                    if (subItem.ItemType == "HardwareDeviceEventFolder")
                        return new HardwareDeviceEventFolder(ServerId, subItem);
                }
                return null;
            }
        }

        /// <summary>
        /// Returns or sets the inheritance property, Enabled, of type bool. 
        /// </summary>
        public bool Enabled
        {
            get { return Wrapper.ConfigurationItem.EnableProperty.Enabled; }
            set
            {
                // The value goes into the wrapped item's enable property directly, not through
                // SetPropertyValue, so it is kept apart from the named property values.
                Wrapper.ConfigurationItem.EnableProperty.Enabled = value;
                // Marking the wrapper dirty is what tells a later save that there is something to
                // send; leaving it out would drop the change silently.
                Wrapper.IsDirty = true;
            }
        }

        #endregion Child Item Folders
        #region Properties
        /// <summary>
        /// Returns or sets the inheritance property, Id, of type string. 
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public string Id
        {
            get { return Wrapper.GetPropertyValue("Id"); }
        }

        /// <summary>
        /// Returns or sets the inheritance property, Channel, of type int. 
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public int Channel
        {
            get
            {
                // Missing or non-numeric text and values out of int range all read as 0, so 0
                // cannot be told apart from a failed parse.
                var val = Wrapper.GetPropertyValue("Channel");
                var res = 0;
                // int.TryParse here uses the current culture, unlike the invariant culture used
                // for the double properties below.
                if (int.TryParse(val, out res))
                    return res;
                return 0;
            }
        }

        /// <summary>
        /// Returns or sets the inheritance property, CreatedDate, of type DateTime. 
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public DateTime CreatedDate
        {
            get
            {
                // The date is parsed with the current culture, so the same server text can read
                // differently on clients with other regional settings.
                var val = Wrapper.GetPropertyValue("CreatedDate");
                DateTime res;
                if (DateTime.TryParse(val, out res))
                    return res;
                // DateTime.MinValue stands for "missing or unparsable"; callers should test for it
                // rather than treat it as a real date.
                return DateTime.MinValue;
            }
        }

        /// <summary>
        /// Returns or sets the inheritance property, LastModified, of type DateTime. 
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public DateTime LastModified
        {
            get
            {
                var val = Wrapper.GetPropertyValue("LastModified");
                DateTime res;
                // Same current-culture parse and MinValue fallback as CreatedDate.
                if (DateTime.TryParse(val, out res))
                    return res;
                return DateTime.MinValue;
            }
        }

        /// <summary>
        /// Returns or sets the inheritance property, GisPoint, of type string. 
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public string GisPoint
        {
            get { return Wrapper.GetPropertyValue("GisPoint"); }
            set
            {
                // The string is stored as given, null included; no format check is made on the
                // client.
                Wrapper.SetPropertyValue("GisPoint", value);
                Wrapper.IsDirty = true;
            }
        }

        /// <summary>
        /// Returns or sets the inheritance property, ShortName, of type string. 
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public string ShortName
        {
            get { return Wrapper.GetPropertyValue("ShortName"); }
            set
            {
                // Dirty is set after the value so the pending change is recorded only once the
                // value is in place.
                Wrapper.SetPropertyValue("ShortName", value);
                Wrapper.IsDirty = true;
            }
        }

        /// <summary>
        /// Returns or sets the inheritance property, Icon, of type int. 
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public int Icon
        {
            get
            {
                // Same parse rule as Channel: unparsable text reads as 0.
                var val = Wrapper.GetPropertyValue("Icon");
                var res = 0;
                if (int.TryParse(val, out res))
                    return res;
                return 0;
            }
            set
            {
                // Written with the invariant culture so the server gets plain digits whatever the
                // client's regional settings.
                Wrapper.SetPropertyValue("Icon", value.ToString(CultureInfo.InvariantCulture));
                Wrapper.IsDirty = true;
            }
        }

        /// <summary>
        /// Returns or sets the inheritance property, CoverageDirection, of type double. 
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public double CoverageDirection
        {
            get
            {
                // Parsing and writing both use the invariant culture, so a value like 12.5
                // round-trips as "12.5" and not "12,5".
                var val = Wrapper.GetPropertyValue("CoverageDirection");
                var res = 0d;
                // NumberStyles.Any also accepts thousands separators, currency symbols and
                // exponents, so text such as "1,000" reads as 1000.
                if (double.TryParse(val, NumberStyles.Any, CultureInfo.InvariantCulture, out res))
                    return res;
                // Unparsable text reads as 0, which is also a valid direction.
                return 0d;
            }
            set
            {
                // NaN and infinity would be written as their invariant names; the getter parses
                // them back.
                Wrapper.SetPropertyValue("CoverageDirection", value.ToString(CultureInfo.InvariantCulture));
                Wrapper.IsDirty = true;
            }
        }

        /// <summary>
        /// Returns or sets the inheritance property, CoverageDepth, of type double. 
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public double CoverageDepth
        {
            get
            {
                var val = Wrapper.GetPropertyValue("CoverageDepth");
                var res = 0d;
                // Same invariant-culture parse as CoverageDirection, with 0 on failure.
                if (double.TryParse(val, NumberStyles.Any, CultureInfo.InvariantCulture, out res))
                    return res;
                return 0d;
            }
            set
            {
                Wrapper.SetPropertyValue("CoverageDepth", value.ToString(CultureInfo.InvariantCulture));
                Wrapper.IsDirty = true;
            }
        }

        /// <summary>
        /// Returns or sets the inheritance property, CoverageFieldOfView, of type double. 
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public double CoverageFieldOfView
        {
            get
            {
                var val = Wrapper.GetPropertyValue("CoverageFieldOfView");
                var res = 0d;
                // Same invariant-culture parse, with 0 on failure.
                if (double.TryParse(val, NumberStyles.Any, CultureInfo.InvariantCulture, out res))
                    return res;
                return 0d;
            }
            set
            {
                Wrapper.SetPropertyValue("CoverageFieldOfView", value.ToString(CultureInfo.InvariantCulture));
                Wrapper.IsDirty = true;
            }
        }

        #endregion Properties
        #region Method Invoke

        /// <summary>
        /// Execute the method 'ChangeSecurityPermissions'.
        /// </summary>
        /// <param name="userPath">Key to retrieve values from the invoke method.</param>
        [SuppressMessage("Microsoft.Design", "CA1024: UsePropertiesWhereAppropriate")]
        [SuppressMessage("Microsoft.Naming", "CA1704: IdentifiersShouldBeSpelledCorrectly")]
        public ServerTask ChangeSecurityPermissions(string userPath)
        {
            try
            {
                // Two steps: the first call returns a parameter item to fill in, and the second
                // call on that item runs the method on the server.
                ConfigurationApiItemWrapper parameters = Wrapper.ExecuteMethod(
                    "ChangeSecurityPermissions",
                    null);
                // The parameter must be set before the second ExecuteMethod, or the server
                // receives it unset.
                parameters.SetProperty("UserPath", userPath);
                ConfigurationApiItemWrapper response = parameters.ExecuteMethod("ChangeSecurityPermissions", null);
                return new ServerTask(response);
            }
            catch (ArgumentException ex)
            {
                // Only ArgumentException is caught and logged; other failures reach the caller.
                EnvironmentManager.Instance.Log(
                    false,
                    "InputEvent",
                    "Unable to call method 'ChangeSecurityPermissions':" + ex.Message);
            }
            // Null means the call could not be made; callers must check for it before using the
            // task.
            return null;
        }

        /// <summary>
        /// Execute the method 'ChangeSecurityPermissions' that uses ChangeSecurityPermissionsServerTask
        /// to keep the ChangeSecurityPermissionsServerTask as a reference.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1024: UsePropertiesWhereAppropriate")]
        [SuppressMessage("Microsoft.Naming", "CA1704: IdentifiersShouldBeSpelledCorrectly")]
        public ChangeSecurityPermissionsServerTask ChangeSecurityPermissions()
        {
            try
            {
                // Only the first step is run here, so the returned task holds unfilled parameters
                // the caller sets before executing.
                return new ChangeSecurityPermissionsServerTask(Wrapper.ExecuteMethod(
                "ChangeSecurityPermissions",
                null));
            }
            catch (ArgumentException ex)
            {
                EnvironmentManager.Instance.Log(
                        false,
                        "InputEvent",
                        "Unable to call method 'ChangeSecurityPermissions':" + ex.Message);
            }
            return null;
        }
        #endregion Method Invoke
    }
}
