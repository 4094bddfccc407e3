using System.Diagnostics.CodeAnalysis;
using VideoOS.Platform.Proxy.ConfigApi;
using VideoOS.Platform.Util;

namespace VideoOS.Platform.ConfigurationItems
{
    /// <summary>
    /// Server task that adds an analytics event
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class AddAnalyticsEventServerTask : ServerTask
    {
        /// <summary>
        /// Instances come only from inside this assembly, with the wrapper that carries the field
        /// values.
        /// </summary>
        internal AddAnalyticsEventServerTask(ConfigurationApiItemWrapper paramWrapper)
            : base(paramWrapper)
        {
        }

        /// <summary>
        /// Start the Add Analytics Event Server Task
        /// </summary>
        public ServerTask Execute()
        {
            // Sends only the values set through Name and Description; the server method name must
            // match exactly.
            return new ServerTask(Wrapper.ExecuteMethod("AddAnalyticsEvent", null));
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
                // Marking the wrapper dirty keeps the change pending for Execute, as in every
                // setter here.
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
