/*
 * Holds configuration data as immutable id/text pairs and declares the abstract cache lookup by
 * id. It also wraps cached text together with the UTC time it was last written.
 */
using System;

// ReSharper disable once CheckNamespace
namespace VideoOS.EventServer.Common.Domain.Config.Data
{
    /// <summary>
    /// Configuration data
    /// </summary>
    public class ConfigurationData
    {
        /// <summary>
        /// Identifier
        /// </summary>
        public Guid Id { get; }
        /// <summary>
        /// Data
        /// </summary>
        public string Data { get; }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="id">Identifier</param>
        /// <param name="data">Data</param>
        public ConfigurationData(Guid id, string data)
        {
            Id = id;
            Data = data;
        }
    }

    /// <summary>
    /// Configuration data cache
    /// </summary>
    public abstract class ConfigurationDataCache
    {
        /// <summary>
        /// Get configuration data
        /// </summary>
        /// <param name="id">Identifier</param>
        /// <returns>Data</returns>
        public abstract string GetConfigurationData(Guid id);
    }

    /// <summary>
    /// CacheData used by ConfigurationDataCache
    /// </summary>
    public class ConfigurationDataCacheData
    {
        private string _data;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="data">Data</param>
        public ConfigurationDataCacheData(string data)
        {
            // Assigning through the property setter means LastAccess is stamped at construction as
            // well.
            Data = data;
        }

        /// <summary>
        /// Data
        /// </summary>
        public string Data
        {
            get => _data;
            // Only writes refresh LastAccess, and reading Data leaves it unchanged. The timestamp
            // therefore reflects the latest store, not the latest read.
            set
            {
                _data = value;
                LastAccess = DateTime.UtcNow;
            }
        }

        /// <summary>
        /// Last time this cache entry was accessed
        /// </summary>
        public DateTime LastAccess { get; set; }
    }
}
