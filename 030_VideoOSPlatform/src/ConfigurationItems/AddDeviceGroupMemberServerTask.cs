using System.Diagnostics.CodeAnalysis;
using VideoOS.Platform.Proxy.ConfigApi;
using VideoOS.Platform.Util;

namespace VideoOS.Platform.ConfigurationItems
{
    /// <summary>
    /// Server task that adds a member to a device group
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class AddDeviceGroupMemberServerTask : ServerTask
    {
        /// <summary>
        /// Instances come only from inside this assembly, with the wrapper that carries the
        /// selection.
        /// </summary>
        internal AddDeviceGroupMemberServerTask(ConfigurationApiItemWrapper paramWrapper)
            : base(paramWrapper)
        {
        }

        /// <summary>
        /// Start the Add Device Group Member Server Task
        /// </summary>
        public ServerTask Execute()
        {
            // Adds whatever ItemSelection holds when Execute runs.
            return new ServerTask(Wrapper.ExecuteMethod("AddDeviceGroupMember", null));
        }

        /// <summary>
        /// The value of the ItemSelection property
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public string ItemSelection
        {
            get
            {
                return Wrapper.GetPropertyValue("ItemSelection");
            }
            set
            {
                // The selection is one string in the server's format and is not parsed here.
                Wrapper.SetPropertyValue("ItemSelection", value);
                Wrapper.IsDirty = true;
            }
        }
    }
}
