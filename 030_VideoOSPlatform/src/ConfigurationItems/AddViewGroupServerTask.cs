using VideoOS.Platform.Proxy.ConfigApi;

namespace VideoOS.Platform.ConfigurationItems
{
    /// <summary>
    /// Typed view over the wrapper for the "AddViewGroup" task; each setter marks the wrapper
    /// dirty.
    /// </summary>
    [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
    public class AddViewGroupServerTask : ServerTask
    {
        internal AddViewGroupServerTask(ConfigurationApiItemWrapper paramWrapper) : base(paramWrapper) { }

        /// <summary>
        /// Execute "AddViewGroup" on the server. 
        /// </summary>
        public ServerTask Execute()
        {
            return new ServerTask(Wrapper.ExecuteMethod("AddViewGroup", null));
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
        /// Gets or sets the value of the property "ViewGroupDataXml".
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public string ViewGroupDataXml
        {
            get { return Wrapper.GetPropertyValue("ViewGroupDataXml"); }
            // The XML is stored as a plain string; this class does not parse or check it.
            set { Wrapper.SetPropertyValue("ViewGroupDataXml", value); Wrapper.IsDirty = true; }
        }
    }
}
