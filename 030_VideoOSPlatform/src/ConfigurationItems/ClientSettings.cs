using System.Diagnostics.CodeAnalysis;
using VideoOS.ConfigurationApi.ClientService;

namespace VideoOS.Platform.ConfigurationItems
{
    /// <summary>
    /// ClientSettings specific configuration item.
    /// Inherits from general ConfigurationItem class.
    /// Categories included are General.
    /// </summary>
    [ExcludeFromCodeCoverage] // Not annotated with "NoCoverageCommandLine" because it causes unit testing deadlocks.
    public class ClientSettings : IConfigurationItem
    {
        /// <summary>
        /// Create a ClientSettings item based on sub Item info.
        /// </summary>
        /// <param name="serverId"></param>
        /// <param name="clientSettings">sub Item including necessary Type and Configuration apiaccess info</param>
        public ClientSettings(ServerId serverId, ConfigurationItem clientSettings)
          : base(serverId, clientSettings)
        {
        }

        /// <summary>
        /// Create a ClientSettings item based on a path
        /// </summary>
        /// <param name="serverId">server id</param>
        /// <param name="path">path of ClientSettings</param>
        public ClientSettings(ServerId serverId, string path)
          : base(serverId, path)
        {
        }

        /// <summary>
        /// Create a ClientSettings item based on a FQID
        /// </summary>
        /// <param name="fqid">FQID of ClientSettings</param>
        public ClientSettings(FQID fqid)
          : base(fqid)
        {
        }

        /// <summary>
        /// Related
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Related")]
        public string Related
        {
            set
            {
                Wrapper.SetPropertyValue("Related", value);
                Wrapper.IsDirty = true; 
            }
            get { return Wrapper.GetPropertyValue("Related"); }
        }

        /// <summary>
        /// Shortcut
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Shortcut")]
        public int Shortcut
        {
            set
            {
                // The invariant culture keeps the stored number free of locale formatting, so
                // int.TryParse can read it back.
                Wrapper.SetPropertyValue("Shortcut", value.ToString(System.Globalization.CultureInfo.InvariantCulture));
                Wrapper.IsDirty = true; 
            }
            get
            {
                string propValue = Wrapper.GetPropertyValue("Shortcut");
                int retValue;
                // int.TryParse uses the current culture here, unlike the setter; values that fail
                // to parse, overflow Int32 or are absent read as 0.
                if (int.TryParse(propValue, out retValue))
                    return retValue;
                // A value of 0 cannot tell an unset shortcut from one set to 0; use
                // ShortcutDefined for that.
                return 0;
            }
        }


        /// <summary>
        /// MulticastEnabled
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Multicast")]
        public bool MulticastEnabled
        {
            set
            {
                Wrapper.SetPropertyValue("MulticastEnabled", value.ToString());
                Wrapper.IsDirty = true;
            }
            get
            {
                string propValue = Wrapper.GetPropertyValue("MulticastEnabled");
                bool retValue;
                if (bool.TryParse(propValue, out retValue))
                    return retValue;
                // Missing or unparsable reads as disabled.
                return false;
            }
        }

        // Not a property in the clientsettings but a filter to be able to see if the shortcut parameter has been defined or not.
        public bool ShortcutDefined
        {
            get
            {
                // A null value or an empty string written by the setter counts as undefined.
                return !string.IsNullOrEmpty(Wrapper.GetPropertyValue("Shortcut"));
            }
            set
            {
                // The current value is read first so that setting true never overwrites an
                // existing shortcut.
                string propValue = Wrapper.GetPropertyValue("Shortcut");

                // If already defined don't need to do anything
                if (value && !string.IsNullOrEmpty(propValue))
                    return;

                // Setting true on an undefined shortcut seeds "0"; setting false always writes an
                // empty string, and the Shortcut getter then returns 0.
                Wrapper.SetPropertyValue("Shortcut", value ? "0" : "");
                Wrapper.IsDirty = true;
            }
        }
    }
}
