using System.Diagnostics.CodeAnalysis;
using VideoOS.Platform.Proxy.ConfigApi;
using VideoOS.Platform.Util;

namespace VideoOS.Platform.ConfigurationItems
{
    /// <summary>
    /// Server task that adds a client profile
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class AddClientProfileServerTask : ServerTask
    {
        /// <summary>
        /// Instances come only from inside this assembly, with the wrapper that carries the profile
        /// fields.
        /// </summary>
        internal AddClientProfileServerTask(ConfigurationApiItemWrapper paramWrapper)
            : base(paramWrapper)
        {
        }

        /// <summary>
        /// Start the Add Client Profile Server Task
        /// </summary>
        public ServerTask Execute()
        {
            // Sends only the Name and Description set through this object.
            return new ServerTask(Wrapper.ExecuteMethod("AddClientProfile", null));
        }

        /// <summary>
        /// The value of the Name property
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public string Name
        {
            get
            {
                return Wrapper.GetPropertyValue("Name");
            }
            set
            {
                // Marked dirty so the value is pending for Execute; nothing is checked client
                // side.
                Wrapper.SetPropertyValue("Name", value);
                Wrapper.IsDirty = true;
            }
        }
        
        /// <summary>
        /// The value of the Description property
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public string Description
        {
            get
            {
                return Wrapper.GetPropertyValue("Description");
            }
            set
            {
                Wrapper.SetPropertyValue("Description", value);
                Wrapper.IsDirty = true;
            }
        }
    }
}
