using VideoOS.Platform.Proxy.ConfigApi;

namespace VideoOS.Platform.ConfigurationItems
{
    /// <summary>
    /// Typed view over the wrapper for the "AddRegisteredClaim" task; each setter marks the wrapper
    /// dirty.
    /// </summary>
    [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
    public class AddRegisteredClaimServerTask : ServerTask
    {
        internal AddRegisteredClaimServerTask(ConfigurationApiItemWrapper paramWrapper) : base(paramWrapper) { }

        /// <summary>
        /// Execute "AddRegisteredClaim" on the server. 
        /// </summary>
        public ServerTask Execute()
        {
            return new ServerTask(Wrapper.ExecuteMethod("AddRegisteredClaim", null));
        }

        /// <summary>
        /// Gets or sets the value of the property "Name".
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public string Name
        {
            get { return Wrapper.GetPropertyValue("Name"); }
            set { Wrapper.SetPropertyValue("Name", value); Wrapper.IsDirty = true; }
        }

        /// <summary>
        /// Gets or sets the value of the property "DisplayName".
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public string DisplayName
        {
            get { return Wrapper.GetPropertyValue("DisplayName"); }
            set { Wrapper.SetPropertyValue("DisplayName", value); Wrapper.IsDirty = true; }
        }

        /// <summary>
        /// Gets or sets the value of the property "CaseSensitive".
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public bool CaseSensitive
        {
            get
            {
                // Only "True" or "False" text, in any letter case, parses; anything else,
                // including a missing value, reads as false.
                string value = Wrapper.GetPropertyValue("CaseSensitive");
                bool newValue = false;
                if (bool.TryParse(value, out newValue))
                    return newValue;
                return false;
            }
            // bool.ToString gives "True" or "False", which bool.TryParse in the getter accepts.
            set { Wrapper.SetPropertyValue("CaseSensitive", value.ToString()); Wrapper.IsDirty = true; }
        }
    }
}
