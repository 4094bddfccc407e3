/*
 * Caches device identifiers by network endpoint and bundles a configuration snapshot.
 * DeviceManagerFactory always returns a DeviceManagerXPCO. That class maps an address, port and
 * channel to an FQID, fills misses from the device repository, and keeps results until Refresh
 * clears them. Configuration pairs the full XML with per-file overrides keyed by id and a list of
 * ids to remove.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VideoOS.EventServer.Common.Domain.Config.Data;

// ReSharper disable once CheckNamespace
namespace VideoOS.EventServer.Common.Domain.Configuration
{
    /// <summary>
    /// Implementation of IDeviceManager
    /// </summary>
    public static class DeviceManagerFactory
    {
        /// <summary>
        /// Create a device manager instance
        /// </summary>
        /// <param name="deviceRepository"></param>
        /// <returns></returns>
        public static IDeviceManager Create(IDeviceRepository deviceRepository)
        {
            return new DeviceManagerXPCO(deviceRepository);
        }
    }

    /// <summary>
    /// Implementation of IDeviceManager
    /// </summary>
    public class DeviceManagerXPCO : IDeviceManager
    {
        /// <summary>
        /// One lock guards _devices. Lookups share the read lock, while Add, Refresh and cache
        /// fills take the write lock.
        /// </summary>
        private readonly System.Threading.ReaderWriterLock _readerWriterLock = new System.Threading.ReaderWriterLock();
        /// <summary>
        /// Keys compare by value on all three parts, and address matching is case-sensitive, so the
        /// same host written differently gives separate entries.
        /// </summary>
        private readonly Dictionary<Tuple<string, int, int>, VideoOS.Platform.FQID> _devices = new Dictionary<Tuple<string, int, int>, VideoOS.Platform.FQID>();
        private readonly IDeviceRepository _deviceProvider;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="deviceRepository"></param>
        public DeviceManagerXPCO(IDeviceRepository deviceRepository)
        {
            _deviceProvider = deviceRepository;
        }

        /// <summary>
        /// Forget all devices. This will start fresh
        /// </summary>
        public void Refresh()
        {
            // A timeout of -1 waits indefinitely for the lock.
            _readerWriterLock.AcquireWriterLock(-1);
            try
            {
                _devices.Clear();
            }
            finally
            {
                _readerWriterLock.ReleaseWriterLock();
            }
        }

        /// <summary>
        /// Add a device to the manager
        /// </summary>
        /// <param name="address"></param>
        /// <param name="port"></param>
        /// <param name="channel"></param>
        /// <param name="deviceId"></param>
        public void Add(string address, int port, int channel, VideoOS.Platform.FQID deviceId)
        {
            _readerWriterLock.AcquireWriterLock(-1);
            try
            {
                Tuple<string, int, int> key = new Tuple<string, int, int>(address, port, channel);
                // A duplicate key is ignored, so the first device registered for an endpoint wins
                // until Refresh.
                if (!_devices.ContainsKey(key))
                {
                    _devices.Add(key, deviceId);
                }
            }
            finally
            {
                _readerWriterLock.ReleaseWriterLock();
            }
        }

        /// <summary>
        /// Add a device to the manager
        /// </summary>
        /// <param name="address"></param>
        /// <param name="channel"></param>
        /// <param name="deviceId"></param>
        public void Add(string address, int channel, VideoOS.Platform.FQID deviceId)
        {
            // Without a port, the device is registered on port 80.
            Add(address, 80, channel, deviceId);
        }

        /// <summary>
        /// Find a device
        /// </summary>
        /// <param name="address"></param>
        /// <param name="port"></param>
        /// <param name="channel"></param>
        /// <returns></returns>
        public VideoOS.Platform.FQID Lookup(string address, int port, int channel)
        {
            Tuple<string, int, int> key = new Tuple<string, int, int>(address, port, channel);

            VideoOS.Platform.FQID device = null;
            _readerWriterLock.AcquireReaderLock(-1);
            try
            {
                // Fast path: a cached hit is returned while holding only the shared read lock.
                if (_devices.TryGetValue(key, out device))
                {
                    return device;
                }
            }
            finally
            {
                _readerWriterLock.ReleaseReaderLock();
            }
            // The read lock is released before the write lock is taken, so another thread may fill
            // the entry in between. The second TryGetValue stops a duplicate Add, which would
            // throw.
            _readerWriterLock.AcquireWriterLock(-1);
            try
            {
                if (!_devices.TryGetValue(key, out device))
                {
                    // Whatever the repository returns is cached as is, so later lookups for this
                    // key skip the repository until Refresh.
                    device = _deviceProvider.LookupDevice(address, port, channel);
                    _devices.Add(key, device);
                }
            }
            finally
            {
                _readerWriterLock.ReleaseWriterLock();
            }
            return device;
        }
    }

    /// <summary>
    /// Configuration
    /// </summary>
    public class Configuration
    {
        private readonly string _configXml;
        private readonly Dictionary<Guid, ConfigurationData> _configurationData;
        private readonly List<Guid> _removedConfigurationData;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="configXml">The whole configuration in XML format</param>
        public Configuration(string configXml) : this(configXml, null, null)
        {

        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="configXml">The whole configuration in XML format</param>
        /// <param name="configurationData">Configuration data in single files that overwrites the configuration files in the xml</param>
        /// <param name="removedConfigurationData">Configurqation data in single files that is to be removed</param>
        public Configuration(string configXml, ConfigurationData[] configurationData, Guid[] removedConfigurationData)
        {
            _configXml = configXml;
            // ToDictionary throws ArgumentException if two entries share an Id. A null array
            // becomes an empty dictionary.
            _configurationData = new List<ConfigurationData>(configurationData ?? Array.Empty<ConfigurationData>()).ToDictionary(o => o.Id, o => o);
            // Ids that also appear among the overrides are dropped from the removal list, so an
            // updated entry wins over a removal. For example, overrides {A} and removals {A, B}
            // leave only B marked as removed.
            _removedConfigurationData = new List<Guid>(removedConfigurationData ?? Array.Empty<Guid>()).FindAll(x => !_configurationData.ContainsKey(x));
        }

        /// <summary>
        /// Configuration in XML format
        /// </summary>
        public string ConfigXml => _configXml;

        /// <summary>
        /// Configuration data in single files that overwrites the configuration files in the xml 
        /// </summary>
        public ConfigurationData[] ConfigurationData => _configurationData.Values.ToArray();

        /// <summary>
        /// Configuration data that has been removed since last update
        /// </summary>
        public Guid[] RemovedConfigurationData => _removedConfigurationData.ToArray();
    }
}
