/*
 * A server task that collects the settings for a new role and then asks the server to run
 * "AddRole". Each property reads or writes a named value through the shared Wrapper, and every
 * setter also marks the wrapper dirty. Boolean values are kept as text, and a read falls back to
 * false when that text does not parse. Values set on the properties are held on the same Wrapper
 * that Execute calls, which sends the method with no extra arguments and wraps what comes back in
 * a new ServerTask.
 */
using VideoOS.Platform.Proxy.ConfigApi;

namespace VideoOS.Platform.ConfigurationItems
{
    [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
    public class AddRoleServerTask : ServerTask
    {
        /// <summary>
        /// Hands the wrapper to the ServerTask base; Execute and every property below read and
        /// write through that one Wrapper, so values set here sit on the same object that Execute
        /// calls.
        /// </summary>
        internal AddRoleServerTask(ConfigurationApiItemWrapper paramWrapper) : base(paramWrapper) { }

        /// <summary>
        /// Execute "AddRole" on the server. 
        /// </summary>
        public ServerTask Execute()
        {
            // The null argument passes no extra parameters to the method call; the result is
            // wrapped in a new ServerTask, separate from this task.
            return new ServerTask(Wrapper.ExecuteMethod("AddRole", null));
        }

        /// <summary>
        /// Gets or sets the value of the property "Name".
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public string Name
        {
            get { return Wrapper.GetPropertyValue("Name"); }
            // Strings pass to the wrapper as given, with no trimming or checks, and the dirty flag
            // is set even when the new value equals the old one.
            set { Wrapper.SetPropertyValue("Name", value); Wrapper.IsDirty = true; }
        }

        /// <summary>
        /// Gets or sets the value of the property "Description".
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public string Description
        {
            get { return Wrapper.GetPropertyValue("Description"); }
            set { Wrapper.SetPropertyValue("Description", value); Wrapper.IsDirty = true; }
        }

        /// <summary>
        /// Gets or sets the value of the property "DualAuthorizationRequired".
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public bool DualAuthorizationRequired
        {
            get
            {
                string value = Wrapper.GetPropertyValue("DualAuthorizationRequired");
                bool newValue = false;
                // bool.TryParse accepts only "True" or "False", ignoring case and surrounding
                // whitespace; a null, empty or other value such as "1" falls through to false, so
                // false can mean either unset or explicitly off.
                if (bool.TryParse(value, out newValue))
                    return newValue;
                return false;
            }
            // bool.ToString writes "True" or "False", which the getter's TryParse reads back
            // unchanged.
            set { Wrapper.SetPropertyValue("DualAuthorizationRequired", value.ToString()); Wrapper.IsDirty = true; }
        }

        /// <summary>
        /// Gets or sets the value of the property "MakeUsersAnonymousDuringPTZSession".
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public bool MakeUsersAnonymousDuringPTZSession
        {
            get
            {
                string value = Wrapper.GetPropertyValue("MakeUsersAnonymousDuringPTZSession");
                bool newValue = false;
                // Same rule as above: only text that parses as a boolean can yield true, and
                // anything else reads as false.
                if (bool.TryParse(value, out newValue))
                    return newValue;
                return false;
            }
            set { Wrapper.SetPropertyValue("MakeUsersAnonymousDuringPTZSession", value.ToString()); Wrapper.IsDirty = true; }
        }

        /// <summary>
        /// Gets or sets the value of the property "AllowMobileClientLogOn".
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public bool AllowMobileClientLogOn
        {
            get
            {
                string value = Wrapper.GetPropertyValue("AllowMobileClientLogOn");
                bool newValue = false;
                // Unparsable text, e.g. "yes", reads as false here too.
                if (bool.TryParse(value, out newValue))
                    return newValue;
                return false;
            }
            set { Wrapper.SetPropertyValue("AllowMobileClientLogOn", value.ToString()); Wrapper.IsDirty = true; }
        }

        /// <summary>
        /// Gets or sets the value of the property "AllowSmartClientLogOn".
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public bool AllowSmartClientLogOn
        {
            get
            {
                string value = Wrapper.GetPropertyValue("AllowSmartClientLogOn");
                bool newValue = false;
                if (bool.TryParse(value, out newValue))
                    return newValue;
                return false;
            }
            // Writes "True" or "False" and marks the wrapper dirty, matching the other boolean
            // setters.
            set { Wrapper.SetPropertyValue("AllowSmartClientLogOn", value.ToString()); Wrapper.IsDirty = true; }
        }

        /// <summary>
        /// Gets or sets the value of the property "AllowWebClientLogOn".
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public bool AllowWebClientLogOn
        {
            get
            {
                string value = Wrapper.GetPropertyValue("AllowWebClientLogOn");
                bool newValue = false;
                // As with the other flags, an unset value and an explicit false both read back as
                // false.
                if (bool.TryParse(value, out newValue))
                    return newValue;
                return false;
            }
            set { Wrapper.SetPropertyValue("AllowWebClientLogOn", value.ToString()); Wrapper.IsDirty = true; }
        }

        /// <summary>
        /// Gets or sets the value of the property "RoleDefaultTimeProfile".
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public string RoleDefaultTimeProfile
        {
            // The profile is held as a plain string; no lookup or validation happens in this
            // class.
            get { return Wrapper.GetPropertyValue("RoleDefaultTimeProfile"); }
            set { Wrapper.SetPropertyValue("RoleDefaultTimeProfile", value); Wrapper.IsDirty = true; }
        }

        /// <summary>
        /// Gets or sets the value of the property "RoleClientLogOnTimeProfile".
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public string RoleClientLogOnTimeProfile
        {
            // Same pass-through as RoleDefaultTimeProfile: the getter returns the wrapper's text
            // unchanged.
            get { return Wrapper.GetPropertyValue("RoleClientLogOnTimeProfile"); }
            set { Wrapper.SetPropertyValue("RoleClientLogOnTimeProfile", value); Wrapper.IsDirty = true; }
        }
    }
}
