using System;
using VideoOS.Common.Integration.Configuration;

namespace VideoOS.Common.Integration.Communication
{
    /// <summary>
    /// A simple key/value pair of strings.
    /// </summary>
    [Serializable]
    public class KeyValue
    {
        /// <summary>
        /// Key
        /// </summary>
        public string Key;
        /// <summary>
        /// Value
        /// </summary>
        public string Value;
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="key">Key</param>
        /// <param name="value">Value</param>
        public KeyValue(string key, string value)
        {
            Key = key;
            Value = value;
        }
    }

    /// <summary>
    /// Support for passing recorder-specific meta data information as part of the device configuration.
    /// This is needed in the failover setup where the Image Server does not have access to the driver assemblies
    /// needed to download the required information from the recorder.
    /// </summary>
    [Serializable]
    public class RecorderSpecificConfiguration
    {
        /// <summary>
        /// Full configuration of the MeltaLio system
        /// </summary>
        public ConfigurationManagerDataTransferObject ConfigurationDto;
        /// <summary>
        /// Any additional recorder-specific configuration that is optionally passed down to the camera driver's ConfigurationObject.
        /// </summary>
        public KeyValue[] AdditionalConfiguration;
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="configurationDto">Full MeltaLio configuration</param>
        /// <param name="additionalConfiguration">Any additional recorder-specific configuration to make available to a camera driver running in the Image Server</param>
        public RecorderSpecificConfiguration(VideoOS.Common.Integration.Configuration.ConfigurationManagerDataTransferObject configurationDto, KeyValue[] additionalConfiguration)
        {
            // Both references are kept as given and not copied, so later changes to the objects or
            // the array show through.
            ConfigurationDto = configurationDto;
            // May be null or empty when there is no extra configuration, so callers must check
            // before iterating.
            AdditionalConfiguration = additionalConfiguration;
        }
    }

    /// <summary>
    /// Version information related to the configuration
    /// </summary>
    [Serializable]
    public class ConfigurationVersion
    {
        /// <summary>
        /// Configuration Version
        /// </summary>
        public long ConfigVersion;
        /// <summary>
        /// Security configuration version
        /// </summary>
        public long SecurityVersion;
        /// <summary>
        /// Status Token version
        /// </summary>
        public long TokenVersion;
        /// <summary>
        /// Main constructor
        /// </summary>
        /// <param name="configVersion">Configuration version</param>
        /// <param name="securityVersion">Security configuration version</param>
        /// <param name="tokenVersion">Status Token version</param>
        public ConfigurationVersion(long configVersion, long securityVersion, long tokenVersion)
        {
            ConfigVersion = configVersion;
            SecurityVersion = securityVersion;
            TokenVersion = tokenVersion;
        }
        /// <summary>
        /// Deep copy
        /// </summary>
        /// <returns></returns>
        public ConfigurationVersion Clone()
        {
            // All three fields are longs, so copying them field by field gives a fully independent
            // copy.
            return new ConfigurationVersion(ConfigVersion, SecurityVersion, TokenVersion);
        }
    }
}
