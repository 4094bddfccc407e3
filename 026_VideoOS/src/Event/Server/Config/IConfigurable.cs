using System.Linq;
using System.Xml;

namespace VideoOS.Event.Server.Config
{
    /// <summary>
    /// Interface for ConfigurationManager callback with lifetime control over the configuration.
    /// </summary>
    public interface IConfigurable
    {
        /// <summary>
        /// Unique name identifying the configurable component in the ConfigurationManager
        /// </summary>
        string ConfigurationName { get; }
        /// <summary>
        /// Loading configuration from the XML data above. During configuration changes interfaces with
        /// the ConfigurationChangedReadNow is called prior to Stop/Start and interfaces with
        /// ConfigurationChangedReadFinish is called on configuration changes at the very end of the operation.
        /// </summary>
        /// <param name="configurationNode">Configuration node</param>
        void LoadConfiguration(XmlNode configurationNode);
        /// <summary>
        /// Create default configuration for the configurable component. Used in current cases where
        /// database is missing and recorders can be started without extra configuration information.
        /// </summary>
        void CreateDefaultConfiguration();
        /// <summary>
        /// Save the current configuration for the configurable component in Xml format relative to the
        /// configuration name.
        /// </summary>
        /// <returns></returns>
        Configuration SaveConfiguration();
        /// <summary>
        /// Callback when the configuration was saved.
        /// </summary>
        void ConfigurationSaved();
        /// <summary>
        /// Component is informed of the Database configuration module in order to be able to
        /// read or write database.
        /// </summary>
        /// <param name="configurationDataCache">The data cache current data source is loading.</param>
        void SetConfigurationDataCache(ConfigurationDataCache configurationDataCache);
        /// <summary>
        /// By querying if the data has been set to the data cach for saving
        /// </summary>
        bool ShouldSave { get; }
    }
}
