using System;
using System.Configuration;
using System.ServiceModel.Configuration;

namespace VideoOS.Utilities.Configuration
{
    /// <summary>
    /// Interface used for extracting information from configuration files
    /// </summary>
    public interface IConfigurationFileController
    {
        /// <summary>
        /// Gets URI from AppSettings section in the configuration pointed by executable assembly.
        /// Url (empty or whitespace) value is treated as an invalid input.
        /// </summary>
        /// <param name="keyName">Key to get from AppSettings section in the configuration file pointed to by executable</param>
        Uri GetUriAppSetting([Validation.ValidatedNotNull] string keyName);

        /// <summary>
        /// Sets or updates AppSettings parameter in the configuration pointed by executable assembly.
        /// </summary>
        /// <param name="keyName">Key to get from AppSettings section in the configuration file pointed to by executable</param>
        /// <param name="value">Value to be set</param>
        void SetOrUpdateAppSetting([Validation.ValidatedNotNull] string keyName, [Validation.ValidatedNotNull] string value);

        /// <summary>
        /// Opens Mapped Configuration file for UserMachineConfiguration mode.
        /// </summary>
        System.Configuration.Configuration CreateConfiguration();

        /// <summary>
        /// Gets WCF ServiceElement from server configuration. Configuration File must have valid WCF service section.
        /// If there multiple services - service element that matches the name specified will be returned.  
        /// </summary>
        /// <param name="openMappedConfiguration">Mapped Configuration opened for executable</param>
        /// <param name="serviceName">Name of the service for query</param>
        ServiceElement GetServiceElementConfiguration([Validation.ValidatedNotNull] System.Configuration.Configuration openMappedConfiguration, [Validation.ValidatedNotNull] string serviceName);
    }
}
