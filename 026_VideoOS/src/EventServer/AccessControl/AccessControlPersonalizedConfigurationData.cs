/*
 * Holds a configuration version and a last-change time for one mapping id. The mapping id is fixed
 * once the object is built, while the version and the timestamp stay writable.
 */
namespace VideoOS.EventServer.AccessControl
{
    using System;

    public class AccessControlPersonalizedConfigurationData
    {
        public Guid MappingId { get; private set; }
        public DateTime LastChanged { get; set; }
        public string ConfigVersion { get; set; }

        /// <summary>
        /// Chains to the full constructor, using the current UTC time as the last-changed value.
        /// </summary>
        public AccessControlPersonalizedConfigurationData(Guid mappingId, string configVersion) : this(mappingId, configVersion, DateTime.UtcNow)
        { }

        public AccessControlPersonalizedConfigurationData(Guid mappingId, string configVersion, DateTime lastChanged)
        {
            MappingId = mappingId;
            ConfigVersion = configVersion;
            LastChanged = lastChanged;
        }
    }
}
