using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

namespace VideoOS.Platform.ConfigurationItems
{
    /// <summary>
    /// Represents an item of type 'AutoDetectConfigurationFolder' in the configuration.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class AutoDetectConfigurationFolder : IConfigurationItem
    {
        /// <summary>
        /// AutoDetectConfigurationFolder constructor
        /// </summary>  
        /// <param name="serverId">serverId for item</param>
        /// <param name="autoDetectConfigurationFolder">base configurationItem for class instance initialization</param>
        public AutoDetectConfigurationFolder(ServerId serverId, VideoOS.ConfigurationApi.ClientService.ConfigurationItem autoDetectConfigurationFolder) : base(serverId, autoDetectConfigurationFolder)
        {            
        }
        /// <summary>
        /// AutoDetectConfigurationFolder constructor
        /// </summary>
        /// <param name="serverId">serverId for item</param>
        /// <param name="path">See <see cref="AutoDetectConfigurationFolder"/> for valid paths</param>
        public AutoDetectConfigurationFolder(ServerId serverId, string path) : base (serverId, path)
        {
        }
        /// <summary>
        /// AutoDetectConfigurationFolder constructor
        /// </summary>
        /// <param name="fqid">fqid for AutoDetectConfigurationFolder</param>
        public AutoDetectConfigurationFolder(FQID fqid) : base (fqid)
        {
        }
        /// <summary>
        /// Always targets the master site's server at the fixed path
        /// "/AutoDetectConfigurationFolder"; reaching any other server needs one of the other
        /// constructors.
        /// </summary>
        public AutoDetectConfigurationFolder()
            :
            base(EnvironmentManager.Instance.MasterSite.ServerId, "/AutoDetectConfigurationFolder")
        {
        }
        /// <summary>
        /// Builds a new list on every get; children of other types are skipped, and the result may
        /// be empty.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704: IdentifiersShouldBeSpelledCorrectly")]
        public ICollection<AutoDetectConfiguration> AutoDetectConfigurations
        {
            get
            {
                List<AutoDetectConfiguration> items = new List<AutoDetectConfiguration>();
                foreach (VideoOS.ConfigurationApi.ClientService.ConfigurationItem item in Wrapper.Children())
                {
                    if (item.ItemType == "AutoDetectConfiguration")
                        items.Add(new AutoDetectConfiguration(ServerId, item));
                }
                return items;
            }
        }
    }
}
