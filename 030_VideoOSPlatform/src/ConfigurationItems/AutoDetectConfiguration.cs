using System.Diagnostics.CodeAnalysis;

namespace VideoOS.Platform.ConfigurationItems
{
    /// <summary>
    /// Represents an item of type 'AutoDetectConfiguration' in the configuration.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class AutoDetectConfiguration : IConfigurationItem
    {
        /// <summary>
        /// AutoDetectConfiguration constructor
        /// </summary>  
        /// <param name="serverId">serverId for item</param>
        /// <param name="autoDetectConfiguration">base configurationItem for class instance initialization</param>
        public AutoDetectConfiguration(ServerId serverId, VideoOS.ConfigurationApi.ClientService.ConfigurationItem autoDetectConfiguration) : base(serverId, autoDetectConfiguration)
        {            
        }
        /// <summary>
        /// AutoDetectConfiguration constructor
        /// </summary>
        /// <param name="serverId">serverId for item</param>
        /// <param name="path">See <see cref="AutoDetectConfiguration"/> for valid paths</param>
        public AutoDetectConfiguration(ServerId serverId, string path) : base (serverId, path)
        {
        }
        /// <summary>
        /// AutoDetectConfiguration constructor
        /// </summary>
        /// <param name="fqid">fqid for AutoDetectConfiguration</param>
        public AutoDetectConfiguration(FQID fqid) : base (fqid)
        {
        }

        /// <summary>
        /// Returns only the first child of the matching type, or null when there is none, so
        /// callers must check for null.
        /// </summary>
        public DetectedDeviceCredentialsFolder DetectedDeviceCredentialsFolder
        {
            get
            {
                foreach (VideoOS.ConfigurationApi.ClientService.ConfigurationItem item in Wrapper.Children())
                {
                    if (item.ItemType == "DetectedDeviceCredentialsFolder")
                        return new DetectedDeviceCredentialsFolder(ServerId, item);
                }
                return null;
            }
        }
        /// <summary>
        /// Automatic detection configurations ID.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public string Id
        {
            get
            {
                string prop = Wrapper.GetPropertyValue("Id");
                return prop;
            }
        }
        /// <summary>
        /// Is automatic detection enabled?
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public bool Enabled
        {
            get
            {
                // An unreadable value reads as false, which looks the same as detection being
                // turned off.
                string prop = Wrapper.GetPropertyValue("Enabled");
                bool b;
                if (bool.TryParse(prop, out b))
                    return b;
                return false;
            }
            set
            {
                // Written as "True" or "False", and only sent when the item is saved, because it
                // is marked dirty.
                Wrapper.SetPropertyValue("Enabled", value.ToString());
                Wrapper.IsDirty = true;
            }
        }
    }
}
