using System;
using System.Collections.Generic;
using System.Threading;
using VideoOS.Central.Util;
using VideoOS.Platform;

namespace VideoOS.Analytics.Events.Server
{
    /// <summary>
    /// Provides functionality for looking up DeviceId based on IP address and channel and camera name.  
    /// Used when not running on Meltalio Express.
    /// </summary>
    public class DeviceManagerXPCO : IDeviceManager
    {
        /// <summary>
        /// This caches results by (address, port, channel), including null results from failed
        /// lookups.
        /// </summary>
        readonly Dictionary<Tuple<string, int, int>, FQID> _devices = new Dictionary<Tuple<string, int, int>, FQID>();
        private readonly ReaderWriterLock _readerWriterLock = new ReaderWriterLock();
        readonly DeviceProvider _deviceProvider = new DeviceProvider(new DatabaseConnectionProvider());
        /// <summary>
        /// Initializes a new instance of the DeviceManager class to use
        /// MeltaLio Enterprise/Professional
        /// </summary>
        public DeviceManagerXPCO()
        {
        }

        /// <summary>
        /// Refreshs the device list by removing entries
        /// </summary>
        public void Refresh()
        {
            // Clear runs under the writer lock so it cannot race with a concurrent Lookup or Add.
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
        /// Adds a device
        /// </summary>
        /// <param name="address">IpAddress or DNS name</param>
        /// <param name="port">Port</param>
        /// <param name="channel">Camera channel</param>
        /// <param name="deviceId">FQID</param>
        public void Add(string address, int port, int channel, FQID deviceId)
        {
            _readerWriterLock.AcquireWriterLock(-1);
            try
            {
                Tuple<string, int, int> key = new Tuple<string, int, int>(address, port, channel);
                // The first registration for a key wins, and later Adds for the same key are
                // ignored.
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
        /// Adds a device
        /// </summary>
        /// <param name="address">IpAddress or DNS name</param>
        /// <param name="channel">Camera channel</param>
        /// <param name="deviceId">FQID</param>
        public void Add(string address, int channel, FQID deviceId)
        {
            Add(address, 80, channel, deviceId);
        }

        /// <summary>
        /// Looks up a device by IP address and channel
        /// </summary>
        /// <param name="address">IpAddress or DNS name</param>
        /// <param name="port">Port number</param>
        /// <param name="channel">Channel number</param>
        /// <returns>FQID</returns>
        public FQID Lookup(string address, int port, int channel)
        {
            Tuple<string, int, int> key = new Tuple<string, int, int>(address, port, channel);
            FQID retValue;
            _readerWriterLock.AcquireReaderLock(-1);
            try
            {
                if (_devices.TryGetValue(key, out retValue))
                    return retValue;
            }
            finally
            {
                _readerWriterLock.ReleaseReaderLock();
            }
            // The key is checked again under the writer lock because another thread may have
            // filled it between the two locks.
            _readerWriterLock.AcquireWriterLock(-1);
            try
            {
                if (!_devices.TryGetValue(key, out retValue))
                {
                    // The database query runs while the writer lock is held, so every other Lookup
                    // waits until it finishes.
                    retValue = _deviceProvider.LookupDevice(address, port, channel);
                    _devices.Add(key, retValue);
                }
            }
            finally
            {
                _readerWriterLock.ReleaseWriterLock();
            }

            return retValue;
        }
    }
}
