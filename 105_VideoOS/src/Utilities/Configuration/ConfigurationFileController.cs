using System;
using System.Configuration;
using System.Globalization;
using System.ServiceModel.Configuration;
using VideoOS.Utilities.Validation;

namespace VideoOS.Utilities.Configuration
{
    /// <summary>
    /// Reads and writes app settings and WCF service sections in a configuration file named by path
    /// rather than the running program's own file.
    /// </summary>
    public sealed class ConfigurationFileController : IConfigurationFileController
    {
        private readonly string _configName;

        public ConfigurationFileController([ValidatedNotNull] string configName)
        {
            _configName = configName;
        }

        /// <summary>
        /// Create service configuration based on the given file.
        /// </summary>
        public System.Configuration.Configuration CreateConfiguration()
        {
            // Each call opens the file again, so settings read later reflect saves made in
            // between.
            return ConfigurationManager.OpenMappedExeConfiguration(new ExeConfigurationFileMap { ExeConfigFilename = _configName },ConfigurationUserLevel.None);
        }

        /// <summary>
        /// Get configuration of a service from a configuration file
        /// </summary>
        /// <param name="openMappedConfiguration"> configuration with record set up, should be set up by calling <see cref="CreateConfiguration"/></param>
        /// <param name="serviceName">name of the service that should be retrieved</param>
        /// <returns>Service configuration</returns>
        /// <exception cref="InvalidOperationException">Configuration does not have valid service section</exception>
        public ServiceElement GetServiceElementConfiguration([ValidatedNotNull] System.Configuration.Configuration openMappedConfiguration, [ValidatedNotNull] string serviceName)
        {
            if (serviceName == null)
                throw new ArgumentNullException("serviceName");
            // Gets the system.serviceModel group; a file without one is an error, not an empty
            // result.
            var serviceModel = ServiceModelSectionGroup.GetSectionGroup(openMappedConfiguration);
            if (serviceModel == null)
                throw new InvalidOperationException(string.Format(CultureInfo.InvariantCulture, "Expected to find a service model section in {0}.", openMappedConfiguration.FilePath));

            if (serviceModel.Services.Services.Count < 1)
                throw new InvalidOperationException(string.Format(CultureInfo.InvariantCulture, "No services found in service section of {0}.", openMappedConfiguration.FilePath));

            foreach (ServiceElement service in serviceModel.Services.Services)
            {
                // Exact, case-sensitive match on the service name; the first match wins.
                if (serviceName.Equals(service.Name))
                {
                    return service;
                }
            }

            // If services exist but none has this name the result is null, not an exception.
            return null;
        }

        /// <summary>
        /// Get address from an application setting, the application setting needs to have Key as the given <param name="keyName"/> 
        /// the value stored as part of that setting has to be a valid absolute Uri
        /// </summary>
        /// <param name="keyName">Key parameter should be contained in the application section settings</param>
        /// <returns>Uri value specified by the application setting</returns>
        /// <exception cref="InvalidOperationException">Uri key isn't found or setting doesn't have a valid Uri</exception>
        public Uri GetUriAppSetting([ValidatedNotNull] string keyName)
        {
            var config = CreateConfiguration(); 
            var uriKey = config.AppSettings.Settings[keyName];
            if (uriKey == null)
                throw new InvalidOperationException(string.Format(CultureInfo.InvariantCulture, "Expected to find {0} in app settings section of {1}.", keyName, config.FilePath));
            Uri uri;
            // Only absolute URIs are accepted; a relative value counts as invalid.
            if (!Uri.TryCreate(uriKey.Value, UriKind.Absolute, out uri))
                throw new InvalidOperationException(string.Format(CultureInfo.InvariantCulture, "The {0} setting in {1} is not a valid URI.", keyName, config.FilePath));
            return uri;
        }

        /// <summary>
        /// Set a specific value in the configuration
        /// If the given key already exists, the key will be updated with the new value
        /// If the given key does not yet exists, the key will be created with the given value
        /// </summary>
        public void SetOrUpdateAppSetting([ValidatedNotNull] string keyName, [ValidatedNotNull] string value)
        {
            var config = CreateConfiguration();

            // Settings indexer returns null for a missing key, which decides between add and
            // update.
            if (config.AppSettings.Settings[keyName] == null)
            {
                config.AppSettings.Settings.Add(keyName, value);
            }
            else
            {
                config.AppSettings.Settings[keyName].Value = value;
            }
            // Saving as Modified writes only changed settings back to the mapped file.
            config.Save(ConfigurationSaveMode.Modified);
        }
    }
}
