using VideoOS.Platform.Proxy.ConfigApi;
using System.Collections.Generic;

namespace VideoOS.Platform.ConfigurationItems
{
    /// <summary>
    /// Typed view over the wrapper for the "AddVideoWall" task; each setter marks the wrapper
    /// dirty.
    /// </summary>
    [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
    public class AddVideoWallServerTask : ServerTask
    {
        internal AddVideoWallServerTask(ConfigurationApiItemWrapper paramWrapper) : base(paramWrapper) { }

        /// <summary>
        /// Execute "AddVideoWall" on the server. 
        /// </summary>
        public ServerTask Execute()
        {
            return new ServerTask(Wrapper.ExecuteMethod("AddVideoWall", null));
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
        /// Gets or sets the value of the property "StatusText".
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public bool StatusText
        {
            get
            {
                // Despite the name, this is a boolean; text that is missing or not a boolean reads
                // as false.
                string value = Wrapper.GetPropertyValue("StatusText");
                bool newValue = false;
                if (bool.TryParse(value, out newValue))
                    return newValue;
                return false;
            }
            set { Wrapper.SetPropertyValue("StatusText", value.ToString()); Wrapper.IsDirty = true; }
        }
        /// <summary>
        /// Gets list of possible values for TitleBar.
        /// The key is the value and the value in the dictionary is the locale text
        /// </summary>
        public Dictionary<string, string> TitleBarValues { get { return Wrapper.GetEnumValues("TitleBar"); } }

        /// <summary>
        /// Gets or sets the value of the property "TitleBar".
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public string TitleBar
        {
            get { return Wrapper.GetPropertyValue("TitleBar"); }
            // This is not checked against TitleBarValues; the string is stored as given.
            set { Wrapper.SetPropertyValue("TitleBar", value); Wrapper.IsDirty = true; }
        }
    }
}
