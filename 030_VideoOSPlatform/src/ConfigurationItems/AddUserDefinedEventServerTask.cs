/*
 * Holds the Name for a new user-defined event in the shared Wrapper and runs "AddUserDefinedEvent"
 * on the server, returning a new ServerTask around the result.
 */
using VideoOS.Platform.Proxy.ConfigApi;

namespace VideoOS.Platform.ConfigurationItems
{
    [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
    public class AddUserDefinedEventServerTask : ServerTask
    {
        internal AddUserDefinedEventServerTask(ConfigurationApiItemWrapper paramWrapper) : base(paramWrapper) { }

        /// <summary>
        /// Execute "AddUserDefinedEvent" on the server. 
        /// </summary>
        public ServerTask Execute()
        {
            return new ServerTask(Wrapper.ExecuteMethod("AddUserDefinedEvent", null));
        }

        /// <summary>
        /// Gets or sets the value of the property "Name".
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public string Name
        {
            get { return Wrapper.GetPropertyValue("Name"); }
            // Setting the name also flags the wrapper dirty; the getter reads straight from the
            // wrapper with no caching.
            set { Wrapper.SetPropertyValue("Name", value); Wrapper.IsDirty = true; }
        }
    }
}
