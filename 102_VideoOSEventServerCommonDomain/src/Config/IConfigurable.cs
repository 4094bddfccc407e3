/*
 * Lets a component name its configuration section, load it from XML or create defaults, and hand
 * back a Configuration to save. It is told when saving has finished.
 */
using System.Xml;
using VideoOS.EventServer.Common.Domain.Config.Data;

namespace VideoOS.EventServer.Common.Domain.Config
{
    public interface IConfigurable
    {
        string ConfigurationName { get; }

        void LoadConfiguration(XmlNode configurationNode);

        void CreateDefaultConfiguration();

        Configuration.Configuration SaveConfiguration();

        void ConfigurationSaved();

        void SetConfigurationDataCache(ConfigurationDataCache configurationDataCache);

        bool ShouldSave { get; }
    }
}
