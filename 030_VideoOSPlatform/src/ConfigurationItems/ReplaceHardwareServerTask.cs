using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Security;
using VideoOS.Platform.Proxy.ConfigApi;

namespace VideoOS.Platform.ConfigurationItems
{
    /// <summary>
    /// Wraps the ReplaceHardware task. Connection details, credentials, driver choice and a
    /// device-deletion flag are all stored as string parameters on Wrapper. Numbers and flags are
    /// converted to and from text on each access, and nothing is validated here.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class ReplaceHardwareServerTask : ServerTask
    {
        internal ReplaceHardwareServerTask(ConfigurationApiItemWrapper paramWrapper)
            : base(paramWrapper)
        {
        }

        /// <summary>
        /// Execute the ServerTask ReplaceHardware
        /// </summary>
        public ServerTask Execute()
        {
            // Sends every parameter currently stored, with no extra arguments. Set the address,
            // credentials and driver before calling.
            return new ServerTask(Wrapper.ExecuteMethod(@"ReplaceHardware", null));
        }

        /// <summary>
        /// mandatory, some drivers can ignore and replace using the 'Address' property in ReplacePhysicalCameras instead
        /// </summary>
        [SuppressMessage(@"Microsoft.Naming", @"CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public string Address
        {
            get
            {
                return Wrapper.GetPropertyValue(@"Address");
            }
            set
            {
                Wrapper.SetPropertyValue(@"Address", value);
                Wrapper.IsDirty = true;
            }
        }

        /// <summary>
        /// mandatory, normally Port = 80, if unspecified
        /// </summary>
        [SuppressMessage(@"Microsoft.Naming", @"CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public int Port
        {
            get
            {
                // Port is held as text. Reading it parses that text into a number.
                string value = Wrapper.GetPropertyValue(@"Port");
                int ret;
                if (int.TryParse(value, out ret))
                {
                    return ret;
                }
                // A missing or non-numeric value reads as 0. A port of 0 therefore means "not
                // parsed", not a real port.
                return 0;
            }
            set
            {
                // Writes with the invariant culture, so 8080 is stored as "8080" with no group
                // separators.
                Wrapper.SetPropertyValue(@"Port", value.ToString(CultureInfo.InvariantCulture));
                Wrapper.IsDirty = true;
            }
        }

        /// <summary>
        /// If unspecified, HTTPS is disabled per default
        /// </summary>
        [SuppressMessage(@"Microsoft.Naming", @"CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public bool UseHttps
        {
            get
            {
                string value = Wrapper.GetPropertyValue(@"UseHttps");
                bool ret;
                if (bool.TryParse(value, out ret))
                {
                    return ret;
                }
                // An absent or unreadable value reads as false, which matches the documented
                // default of HTTPS being off.
                return false;
            }
            set
            {
                // Stored as "True" or "False".
                Wrapper.SetPropertyValue(@"UseHttps", value.ToString());
                Wrapper.IsDirty = true;
            }
        }

        /// <summary>
        /// Only used if UseHttps is set to True. If unspecified, 443 (default https port) is used
        /// </summary>
        [SuppressMessage(@"Microsoft.Naming", @"CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public int HttpsPort
        {
            get
            {
                string value = Wrapper.GetPropertyValue(@"HttpsPort");
                int ret;
                if (int.TryParse(value, out ret))
                {
                    return ret;
                }
                // Unset or non-numeric text reads as 0, not 443. Any fallback to 443 is left to
                // the server.
                return 0;
            }
            set
            {
                // Uses invariant formatting, so 443 is stored as "443".
                Wrapper.SetPropertyValue(@"HttpsPort", value.ToString(CultureInfo.InvariantCulture));
                Wrapper.IsDirty = true;
            }
        }

        /// <summary>
        /// User name to log in onto the device
        /// </summary>
        [SuppressMessage(@"Microsoft.Naming", @"CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public string UserName
        {
            get
            {
                return Wrapper.GetPropertyValue(@"UserName");
            }
            set
            {
                Wrapper.SetPropertyValue(@"UserName", value);
                Wrapper.IsDirty = true;
            }
        }

        /// <summary>
        /// Password to log in onto the device
        /// </summary>
        [SuppressMessage(@"Microsoft.Naming", @"CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public SecureString SecurePassword
        {
            get
            {
                // The parameter name is "Password", not the property name. Reading returns the
                // stored value as a SecureString.
                return Wrapper.GetPropertySecureValue(@"Password");
            }
            set
            {
                // Passes the SecureString to the "Password" parameter, using a different
                // SetPropertyValue overload from the string properties.
                Wrapper.SetPropertyValue(@"Password", value);
                Wrapper.IsDirty = true;
            }
        }

        /// <summary>
        /// User-friendly key-value pairs for Driver
        /// </summary>
        public Dictionary<string, string> DriverValues
        {
            get
            {
                // Lists the driver choices the wrapper reports. Driver should be one of these.
                return Wrapper.GetEnumValues(@"Driver");
            }
        }

        /// <summary>
        /// To which hardware driver to use
        /// </summary>
        [SuppressMessage(@"Microsoft.Naming", @"CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public string Driver
        {
            get
            {
                return Wrapper.GetPropertyValue(@"Driver");
            }
            set
            {
                Wrapper.SetPropertyValue(@"Driver", value);
                Wrapper.IsDirty = true;
            }
        }

        /// <summary>
        /// Hardware driver specific data for connecting to hardware. If present, expected to be a JSON formatted string. The format of this JSON string will be driver specific. If the driver requires arguments to be passed along for connecting please refer to the driver documentation
        /// </summary>
        [SuppressMessage(@"Microsoft.Naming", @"CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public string CustomDriverData
        {
            get
            {
                return Wrapper.GetPropertyValue(@"CustomDriverData");
            }
            set
            {
                // Stored as given, with no JSON check here. Its format depends on the driver.
                Wrapper.SetPropertyValue(@"CustomDriverData", value);
                Wrapper.IsDirty = true;
            }
        }

        /// <summary>
        /// Allow to delete disabled or excluded cameras device.
        /// </summary>
        [SuppressMessage(@"Microsoft.Naming", @"CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public bool AllowDeletingDisabledDevices
        {
            get
            {
                string value = Wrapper.GetPropertyValue(@"AllowDeletingDisabledDevices");
                bool ret;
                if (bool.TryParse(value, out ret))
                {
                    return ret;
                }
                // Defaults to false when the value is missing or unparsable.
                return false;
            }
            set
            {
                // Written as "True" or "False".
                Wrapper.SetPropertyValue(@"AllowDeletingDisabledDevices", value.ToString());
                Wrapper.IsDirty = true;
            }
        }
    }
}
