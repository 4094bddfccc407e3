using VideoOS.ConfigurationApi.ClientService;
using System;
using VideoOS.Platform.Proxy.ConfigApi;
using System.Diagnostics.CodeAnalysis;

namespace VideoOS.Platform.ConfigurationItems
{
    /// <summary>
    /// An InputEventGroup is a configuration item
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class InputEventGroup : IConfigurationItem
    {
        /// <summary>
        /// Creates an instance of the InputEventGroup class
        /// </summary>
        /// <param name="serverId">The ServerId where the configuration item resides</param>
        /// <param name="inputEventGroup">Wrapped configuration item</param>
        public InputEventGroup(ServerId serverId, ConfigurationItem inputEventGroup) : base(serverId, inputEventGroup) { }

        /// <summary>
        /// Creates an instance of the InputEventGroup class
        /// </summary>
        /// <param name="serverId">The ServerId where the configuration item resides</param>
        /// <param name="path">The path to the configuration item on the originating server</param>
        public InputEventGroup(ServerId serverId, string path) : base(serverId, path) { }

        /// <summary>
        /// Creates an instance of the InputEventGroup class
        /// </summary>
        /// <param name="fqid">The Full Qualified ID object defining this item</param>
        public InputEventGroup(FQID fqid) : base(fqid) { }

        #region Child Item Folders
        /// <summary>
        /// Returns the only child instance of type InputEventFolder. 
        /// Returns null if no InputEventFolder child exist.
        /// </summary>
        public InputEventFolder InputEventFolder
        {
            get
            {
                // The first child of type "InputEventFolder" is returned; the children are fetched
                // again on each read.
                foreach (ConfigurationItem subItem in Wrapper.Children())
                {
                    if (subItem.ItemType == "InputEventFolder")
                        return new InputEventFolder(ServerId, subItem);
                }
                // Null when the group has no member folder.
                return null;
            }
        }

        /// <summary>
        /// Returns the only child instance of type InputEventGroupFolder. 
        /// Returns null if no InputEventGroupFolder child exist.
        /// </summary>
        public InputEventGroupFolder InputEventGroupFolder
        {
            get
            {
                // A group can hold subgroups through this folder; only the first match is wrapped.
                foreach (ConfigurationItem subItem in Wrapper.Children())
                {
                    if (subItem.ItemType == "InputEventGroupFolder")
                        return new InputEventGroupFolder(ServerId, subItem);
                }
                return null;
            }
        }
        #endregion Child Item Folders
        #region Properties
        /// <summary>
        /// Returns or sets the inheritance property, Id, of type string. 
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public string Id
        {
            get { return Wrapper.GetPropertyValue("Id"); }
        }

        /// <summary>
        /// Returns or sets the inheritance property, LastModified, of type DateTime. 
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public DateTime LastModified
        {
            get
            {
                // Current-culture parse; MinValue means missing or unparsable.
                var val = Wrapper.GetPropertyValue("LastModified");
                DateTime res;
                if (DateTime.TryParse(val, out res))
                    return res;
                return DateTime.MinValue;
            }
        }

        /// <summary>
        /// Returns or sets the inheritance property, BuiltIn, of type bool. 
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public bool BuiltIn
        {
            get
            {
                var val = Wrapper.GetPropertyValue("BuiltIn");
                var res = false;
                // bool.TryParse takes only "True" or "False" in any case, with optional
                // surrounding white space, so any other text reads as false.
                if (bool.TryParse(val, out res))
                    return res;
                // false covers both "not built in" and "value missing".
                return false;
            }
        }
        #endregion Properties
    }
}
