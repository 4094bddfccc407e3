using System;

namespace VideoOS.Installer.Interfaces.Content
{
    /// <summary>
    /// Representation of a system configuration.
    /// </summary>
    public class SystemConfigurationElement
    {
        /// <summary>
        /// Gets the ID.
        /// </summary>
        public Guid Id { get; }

        /// <summary>
        /// Gets the display name as a key.
        /// </summary>
        public string DisplayNameKey { get; }

        /// <summary>
        /// Gets the assembly qualified type name of an <see cref="IConfigurationImplementation" />.
        /// </summary>
        public string ConfigurationImplementationType { get; }

        /// <summary>
        /// Gets the system feature the component is responsible for.
        /// </summary>
        public SystemFeature SystemFeature { get; }

        /// <summary>
        /// Gets the purpose of the configuration.
        /// </summary>
        public ConfigurationPurpose ConfigurationPurpose { get; }

        /// <summary>
        /// Initializes a new instance of the <see cref="SystemConfigurationElement"/> class.
        /// </summary>
        /// <param name="id">The ID.</param>
        /// <param name="displayNameKey">The disply name key.</param>
        /// <param name="configPurpose">The purpose of the configuration.</param>
        /// <param name="systemFeature">The system feature the component is responsible for.</param>
        /// <param name="configurationImplementationType">The assembly qualified type name of an <see cref="IConfigurationImplementation" />.</param>
        public SystemConfigurationElement(
            Guid id,
            string displayNameKey,
            ConfigurationPurpose configPurpose,
            SystemFeature systemFeature,
            string configurationImplementationType)
        {
            // No argument is validated here, unlike the endpoint types; Guid.Empty and null names
            // are accepted.
            this.Id = id;
            this.DisplayNameKey = displayNameKey;
            this.ConfigurationPurpose = configPurpose;
            this.SystemFeature = systemFeature;
            this.ConfigurationImplementationType = configurationImplementationType;
        }
    }
}
