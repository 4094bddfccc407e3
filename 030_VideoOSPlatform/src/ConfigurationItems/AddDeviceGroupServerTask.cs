using System.Diagnostics.CodeAnalysis;
using VideoOS.Platform.Proxy.ConfigApi;
using VideoOS.Platform.Util;

namespace VideoOS.Platform.ConfigurationItems
{
    /// <summary>
    /// Server task that adds a device group
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class AddDeviceGroupServerTask : ServerTask
    {
        /// <summary>
        /// Instances come only from inside this assembly, with the wrapper that carries the group
        /// fields.
        /// </summary>
        internal AddDeviceGroupServerTask(ConfigurationApiItemWrapper paramWrapper)
            : base(paramWrapper)
        {
        }

        /// <summary>
        /// Start the Add Device Group Server Task
        /// </summary>
        public ServerTask Execute()
        {
            // Sends GroupName and GroupDescription; the property names differ from the Name and
            // Description used by the other tasks.
            return new ServerTask(Wrapper.ExecuteMethod("AddDeviceGroup", null));
        }

        /// <summary>
        /// The value of the GroupName property
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public string GroupName
        {
            get
            {
                return Wrapper.GetPropertyValue("GroupName");
            }
            set
            {
                // Stored as given; whether the name is unique is left to the server.
                Wrapper.SetPropertyValue("GroupName", value);
                Wrapper.IsDirty = true;
            }
        }
        
        /// <summary>
        /// The value of the GroupDescription property
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public string GroupDescription
        {
            get
            {
                return Wrapper.GetPropertyValue("GroupDescription");
            }
            set
            {
                Wrapper.SetPropertyValue("GroupDescription", value);
                Wrapper.IsDirty = true;
            }
        }
    }
}
