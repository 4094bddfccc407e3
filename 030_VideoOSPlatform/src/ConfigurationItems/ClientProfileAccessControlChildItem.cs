using System.Diagnostics.CodeAnalysis;
using System.Collections.Generic;
using VideoOS.ConfigurationApi.ClientService;
using VideoOS.Platform.Proxy.ConfigApi;

namespace VideoOS.Platform.ConfigurationItems
{
    /// <summary>
    /// Client Profile Access Control child item of parent item ClientProfile.
    /// Found under the tree node: Client
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class ClientProfileAccessControlChildItem : IConfigurationChildItem
    {
        /// <summary>
        /// Internal: made by ClientProfile when listing its children, with the profile's wrapper as
        /// parent.
        /// </summary>
        internal ClientProfileAccessControlChildItem(ServerId serverId, ConfigurationItem clientProfileAccessControlChildItem, ConfigurationApiItemWrapper parentWrapper)
            : base(serverId, clientProfileAccessControlChildItem, parentWrapper)
        {
        }

        /// <summary>
        /// Initializes a new instance of the ClientProfileAccessControlChildItem class.
        /// </summary>
        /// <param name="serverId"></param>
        /// <param name="path"></param>
        public ClientProfileAccessControlChildItem(ServerId serverId, string path)
            : base(serverId, path)
        {
        }

        /// <summary>
        /// Initializes a new instance of the ClientProfileAccessControlChildItem class.
        /// </summary>
        /// <param name="fqid"></param>
        public ClientProfileAccessControlChildItem(FQID fqid)
            : base(fqid)
        {
        }

        /// <summary>
        /// Show toast that informs when an access request is received.
        /// </summary>
        public Dictionary<string, string> ShowAccessRequestNotificationsValues
        {
            get
            {
                // Gives the allowed values for ShowAccessRequestNotifications; the setter below
                // does not check against them.
                return Wrapper.GetEnumValues("ShowAccessRequestNotifications");
            }
        }

        /// <summary>
        /// Show toast that informs when an access request is received.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public string ShowAccessRequestNotifications
        {
            // Raw string value; compare it with the entries of
            // ShowAccessRequestNotificationsValues.
            get { return Wrapper.GetPropertyValue("ShowAccessRequestNotifications"); }
            // Marking the wrapper dirty records that there are unsaved changes; the change is only
            // held on the wrapper.
            set { Wrapper.SetPropertyValue("ShowAccessRequestNotifications", value); Wrapper.IsDirty = true; }
        }

        /// <summary>
        /// Show toast that informs when an access request is received. Locked.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public bool ShowAccessRequestNotificationsLocked
        {
            get
            {
                // Unparsable or missing text reads as false.
                string value = Wrapper.GetPropertyValue("ShowAccessRequestNotificationsLocked");
                bool result;
                if (bool.TryParse(value, out result))
                    return result;
                return false;
            }
            // Written as "True" or "False" by bool.ToString(), which the getter's TryParse reads
            // back.
            set { Wrapper.SetPropertyValue("ShowAccessRequestNotificationsLocked", value.ToString()); Wrapper.IsDirty = true; }
        }
    }
}
