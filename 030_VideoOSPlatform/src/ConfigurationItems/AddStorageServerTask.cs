using VideoOS.Platform.Proxy.ConfigApi;
using System.Globalization;

namespace VideoOS.Platform.ConfigurationItems
{
    /// <summary>
    /// Typed view over the wrapper for the "AddStorage" task; each setter marks the wrapper dirty.
    /// </summary>
    [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
    public class AddStorageServerTask : ServerTask
    {
        internal AddStorageServerTask(ConfigurationApiItemWrapper paramWrapper) : base(paramWrapper) { }

        /// <summary>
        /// Execute "AddStorage" on the server. 
        /// </summary>
        public ServerTask Execute()
        {
            // No extra arguments are passed; the path, limits and other settings travel through
            // the properties.
            return new ServerTask(Wrapper.ExecuteMethod("AddStorage", null));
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
        /// Gets or sets the value of the property "Description".
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public string Description
        {
            get { return Wrapper.GetPropertyValue("Description"); }
            set { Wrapper.SetPropertyValue("Description", value); Wrapper.IsDirty = true; }
        }

        /// <summary>
        /// Gets or sets the value of the property "DiskPath".
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public string DiskPath
        {
            get { return Wrapper.GetPropertyValue("DiskPath"); }
            set { Wrapper.SetPropertyValue("DiskPath", value); Wrapper.IsDirty = true; }
        }

        /// <summary>
        /// Gets or sets the value of the property "Signing".
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public bool Signing
        {
            get
            {
                // Text that is missing or not a boolean reads as false.
                string value = Wrapper.GetPropertyValue("Signing");
                bool newValue = false;
                if (bool.TryParse(value, out newValue))
                    return newValue;
                return false;
            }
            set { Wrapper.SetPropertyValue("Signing", value.ToString()); Wrapper.IsDirty = true; }
        }

        /// <summary>
        /// Gets or sets the value of the property "RetainMinutes".
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public int RetainMinutes
        {
            get
            {
                // Text that is missing or not numeric reads as 0.
                string value = Wrapper.GetPropertyValue("RetainMinutes");
                int newValue = 0;
                if (int.TryParse(value, out newValue))
                    return newValue;
                return 0;
            }
            // Written in the invariant culture so int.TryParse reads it back, for example 1440 is
            // stored as "1440".
            set { Wrapper.SetPropertyValue("RetainMinutes", value.ToString(CultureInfo.InvariantCulture)); Wrapper.IsDirty = true; }
        }

        /// <summary>
        /// Gets or sets the value of the property "MaxSize".
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public int MaxSize
        {
            get
            {
                // Text that is missing or not numeric reads as 0.
                string value = Wrapper.GetPropertyValue("MaxSize");
                int newValue = 0;
                if (int.TryParse(value, out newValue))
                    return newValue;
                return 0;
            }
            set { Wrapper.SetPropertyValue("MaxSize", value.ToString(CultureInfo.InvariantCulture)); Wrapper.IsDirty = true; }
        }
    }
}
