/*
 * Bundles a system configuration with recorder-specific name/value pairs. KeyValueDto is a mutable
 * pair, and RecorderSpecificConfigurationDto keeps both references exactly as passed, without
 * copying or null checks.
 */
using System;
using System.Diagnostics;

namespace VideoOS.Common.Integration.Communication
{
    #region KeyValueDto
    [Serializable]
    public sealed class KeyValueDto
    {
        string key;

        string value;

        public string Key
        {
            [DebuggerStepThrough]
            get { return key; }
            [DebuggerStepThrough]
            set { key = value; }
        }

        public string Value
        {
            // Inside a getter, value refers to the field, because only setters have the implicit
            // value parameter.
            [DebuggerStepThrough]
            get { return value; }
            // Here value is the setter's implicit parameter, so this.value is needed to reach the
            // field.
            [DebuggerStepThrough]
            set { this.value = value; }
        }

        public KeyValueDto(string key, string value)
        {
            this.key = key;
            this.value = value;
        }
    }
    #endregion

    /// <summary>
    /// Specific data that each recorder need to add to the common system configuration
    /// </summary>
    [Serializable]
    public sealed class RecorderSpecificConfigurationDto
    {
        public SystemConfigurationDto SystemConfigurationDto;

        /// <summary>
        /// Special data for a specific recorder type
        /// </summary>
        public KeyValueDto[] AdditionalConfiguration;
        
        /// <summary>
        /// Neither argument is validated, so a null configuration or null array is stored as is.
        /// </summary>
        public RecorderSpecificConfigurationDto(SystemConfigurationDto systemConfigurationDto, KeyValueDto[] additionalConfiguration)
        {
            SystemConfigurationDto = systemConfigurationDto;
            AdditionalConfiguration = additionalConfiguration;
        }
    }
}
