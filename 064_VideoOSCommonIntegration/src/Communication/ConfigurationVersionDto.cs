/*
 * Holds the version counters for configuration, security and token data as public fields, set
 * together by the constructor.
 */
using System;

namespace VideoOS.Common.Integration.Communication
{
    /// <summary>
    /// The versions of the configuration, security and token data
    /// </summary>
    [Serializable]
    public sealed class ConfigurationVersionDto
    {
        public long ConfigVersion;

        public long SecurityVersion;

        public long TokenVersion;

        public ConfigurationVersionDto(long configVersion, long securityVersion, long tokenVersion)
        {
            ConfigVersion = configVersion;
            SecurityVersion = securityVersion;
            TokenVersion = tokenVersion;
        }

        /// <summary>
        /// All three fields are longs, so the returned copy is fully independent and changing it
        /// leaves this instance untouched.
        /// </summary>
        public ConfigurationVersionDto Clone()
        {
            return new ConfigurationVersionDto(ConfigVersion, SecurityVersion, TokenVersion);
        }
    }
}
