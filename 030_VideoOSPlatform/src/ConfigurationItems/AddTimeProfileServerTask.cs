using VideoOS.Platform.Proxy.ConfigApi;
using System.Collections.Generic;

namespace VideoOS.Platform.ConfigurationItems
{
    /// <summary>
    /// Typed view over the wrapper for the "AddTimeProfile" task; each setter marks the wrapper
    /// dirty.
    /// </summary>
    [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
    public class AddTimeProfileServerTask : ServerTask
    {
        internal AddTimeProfileServerTask(ConfigurationApiItemWrapper paramWrapper) : base(paramWrapper) { }

        /// <summary>
        /// Execute "AddTimeProfile" on the server. 
        /// </summary>
        public ServerTask Execute()
        {
            return new ServerTask(Wrapper.ExecuteMethod("AddTimeProfile", null));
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
        /// Gets list of possible values for TimeProfileType.
        /// The key is the value and the value in the dictionary is the locale text
        /// </summary>
        public Dictionary<string, string> TimeProfileTypeValues { get { return Wrapper.GetEnumValues("TimeProfileType"); } }

        /// <summary>
        /// Gets or sets the value of the property "TimeProfileType".
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public string TimeProfileType
        {
            get { return Wrapper.GetPropertyValue("TimeProfileType"); }
            // This is not checked against TimeProfileTypeValues; the string is stored as given.
            set { Wrapper.SetPropertyValue("TimeProfileType", value); Wrapper.IsDirty = true; }
        }
    }
}
