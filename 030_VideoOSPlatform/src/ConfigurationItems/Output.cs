/*
 * Typed view of an output item. It reaches three kinds of sub-folder by scanning the item's
 * children. It exposes scalar settings stored as named string properties on the inherited Wrapper,
 * parsing numbers and dates on read and using a default when parsing fails. It also offers a
 * ChangeSecurityPermissions call: the one-argument form takes the wrapper from a first
 * ExecuteMethod call, sets UserPath on it and executes again, while the parameterless form returns
 * the first wrapper as a typed task. Setters mark the wrapper dirty after writing; Id, Channel and
 * the two dates are read-only.
 */
using System;
using System.Globalization;
using VideoOS.ConfigurationApi.ClientService;
using System.Diagnostics.CodeAnalysis;
using VideoOS.Platform;
using VideoOS.Platform.Proxy.ConfigApi;
using VideoOS.Platform.ConfigurationItems;

namespace VideoOS.Platform.ConfigurationItems
{
    [ExcludeFromCodeCoverage]
    public class Output : IConfigurationItem
    {
        public Output(ServerId serverId, ConfigurationItem output) : base(serverId, output) {}

        public Output(ServerId serverId, string path) : base(serverId, path) {}

        public Output(FQID fqid) : base(fqid) {}

        /// <summary>
        /// Scans Children() on every read and returns a new object for the first child whose
        /// ItemType is "CustomPropertiesFolder". It returns null when there is none, so callers
        /// must check for null.
        /// </summary>
        public CustomPropertiesFolder CustomPropertiesFolder
        {
            get
            {
                foreach (ConfigurationItem item in Wrapper.Children())
                {
                    if (item.ItemType == "CustomPropertiesFolder")
                    {
                        return new CustomPropertiesFolder(ServerId, item);
                    }
                }
                return null;
            }
        }

        /// <summary>
        /// Same first-match scan for "DeviceDriverSettingsFolder"; any later children of that type
        /// are never reached.
        /// </summary>
        public DeviceDriverSettingsFolder DeviceDriverSettingsFolder
        {
            get
            {
                foreach (ConfigurationItem item in Wrapper.Children())
                {
                    if (item.ItemType == "DeviceDriverSettingsFolder")
                    {
                        return new DeviceDriverSettingsFolder(ServerId, item);
                    }
                }
                return null;
            }
        }

        /// <summary>
        /// Same scan for "HardwareDeviceEventFolder", returning null if none is present.
        /// </summary>
        public HardwareDeviceEventFolder HardwareDeviceEventFolder
        {
            get
            {
                foreach (ConfigurationItem item in Wrapper.Children())
                {
                    if (item.ItemType == "HardwareDeviceEventFolder")
                    {
                        return new HardwareDeviceEventFolder(ServerId, item);
                    }
                }
                return null;
            }
        }

        /// <summary>
        /// Toggled on the item's EnableProperty instead of a named property; the setter still marks
        /// the wrapper dirty.
        /// </summary>
        public bool Enabled
        {
            get
            {
                return (Wrapper.ConfigurationItem.EnableProperty.Enabled);
            }
            set
            {
                Wrapper.ConfigurationItem.EnableProperty.Enabled = value;
                Wrapper.IsDirty = true;
            }
        }

        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public string Id
        {
            get
            {
                return Wrapper.GetPropertyValue("Id");
            }
        }
        /// <summary>
        /// Read-only. A missing or unparsable value gives 0, which cannot be told apart from a
        /// stored 0.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public int Channel
        {
            get
            {
                string value;
                value = Wrapper.GetPropertyValue("Channel");
                int returnValue = 0;
                if (int.TryParse(value, out returnValue))
                    return returnValue;
                return 0;
            }
        }
        /// <summary>
        /// Parsed with DateTime.TryParse under the current culture. On failure the result is
        /// DateTime.MinValue, which callers can test for.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public DateTime CreatedDate
        {
            get
            {
                string value = Wrapper.GetPropertyValue("CreatedDate");
                DateTime returnValue;
                if (DateTime.TryParse(value, out returnValue))
                    return returnValue;
                return DateTime.MinValue;
            }
        }
        /// <summary>
        /// Same parsing and DateTime.MinValue fallback as CreatedDate.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public DateTime LastModified
        {
            get
            {
                string value = Wrapper.GetPropertyValue("LastModified");
                DateTime returnValue;
                if (DateTime.TryParse(value, out returnValue))
                    return returnValue;
                return DateTime.MinValue;
            }
        }

        /// <summary>
        /// Kept as an unparsed string; no format is checked before it is stored.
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
        /// Stored as invariant text, so 3 becomes "3", and read back with int.TryParse, falling
        /// back to 0.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public int Icon
        {
            get
            {
                string value;
                value = Wrapper.GetPropertyValue("Icon");
                int returnValue = 0;
                if (int.TryParse(value, out returnValue))
                    return returnValue;
                return 0;
            }
            set
            {
                Wrapper.SetPropertyValue("Icon", value.ToString(CultureInfo.InvariantCulture));
                Wrapper.IsDirty = true;
            }
        }

        /// <summary>
        /// Read with NumberStyles.Any and the invariant culture, the same culture the setter writes
        /// with. So 90.5 is stored as "90.5" and parses back to 90.5 whatever the local decimal
        /// separator is. Unparsable text reads as 0.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public double CoverageDirection
        {
            get
            {
                string value;
                value = Wrapper.GetPropertyValue("CoverageDirection");
                double returnValue = 0;
                if (double.TryParse(value, NumberStyles.Any, CultureInfo.InvariantCulture, out returnValue))
                    return returnValue;
                return 0;
            }
            set
            {
                Wrapper.SetPropertyValue("CoverageDirection", value.ToString(CultureInfo.InvariantCulture));
                Wrapper.IsDirty = true;
            }
        }

        /// <summary>
        /// Same invariant-culture round trip and 0 fallback as CoverageDirection.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public double CoverageDepth
        {
            get
            {
                string value;
                value = Wrapper.GetPropertyValue("CoverageDepth");
                double returnValue = 0;
                if (double.TryParse(value, NumberStyles.Any, CultureInfo.InvariantCulture, out returnValue))
                    return returnValue;
                return 0;
            }
            set
            {
                Wrapper.SetPropertyValue("CoverageDepth", value.ToString(CultureInfo.InvariantCulture));
                Wrapper.IsDirty = true;
            }
        }

        /// <summary>
        /// Same handling again. No range check is applied, so any double, including a negative one,
        /// is written as given.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public double CoverageFieldOfView
        {
            get
            {
                string value;
                value = Wrapper.GetPropertyValue("CoverageFieldOfView");
                double returnValue = 0;
                if (double.TryParse(value, NumberStyles.Any, CultureInfo.InvariantCulture, out returnValue))
                    return returnValue;
                return 0;
            }
            set
            {
                Wrapper.SetPropertyValue("CoverageFieldOfView", value.ToString(CultureInfo.InvariantCulture));
                Wrapper.IsDirty = true;
            }
        }
        /// <summary>
        /// Two ExecuteMethod calls run in a fixed order. The first returns the wrapper that carries
        /// the argument, UserPath is set on it, and only the second call on that wrapper produces
        /// the ServerTask. Only ArgumentException is caught; it is logged under "Output" and null
        /// is returned.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1024: UsePropertiesWhereAppropriate")]
        [SuppressMessage("Microsoft.Naming", "CA1704: IdentifiersShouldBeSpelledCorrectly")]
        public ServerTask ChangeSecurityPermissions(string userPath)
        {
            try
            {
                ConfigurationApiItemWrapper wrapper = Wrapper.ExecuteMethod("ChangeSecurityPermissions", null);

                wrapper.SetProperty("UserPath", userPath);

                var result = wrapper.ExecuteMethod("ChangeSecurityPermissions", null);
                return new ServerTask(result);
            }
            catch (ArgumentException ex)
            {
                EnvironmentManager.Instance.Log(false, "Output", "Unable to call method 'ChangeSecurityPermissions':" + ex.Message);
            }
            return null;
        }

        /// <summary>
        /// Returns the first-call wrapper as a ChangeSecurityPermissionsServerTask, with no
        /// UserPath set and no second call. Returns null after a logged ArgumentException.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1024: UsePropertiesWhereAppropriate")]
        [SuppressMessage("Microsoft.Naming", "CA1704: IdentifiersShouldBeSpelledCorrectly")]
        public ChangeSecurityPermissionsServerTask ChangeSecurityPermissions()
        {
            try
            {
                return new ChangeSecurityPermissionsServerTask(Wrapper.ExecuteMethod("ChangeSecurityPermissions", null));
            }
            catch (ArgumentException ex)
            {
                EnvironmentManager.Instance.Log(false, "Output", "Unable to call method 'ChangeSecurityPermissions':" + ex.Message);
            }
            return null;
        }
    }
}
