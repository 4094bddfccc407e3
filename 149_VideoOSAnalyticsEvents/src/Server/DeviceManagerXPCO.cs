/*
 * Caches camera FQIDs keyed by (address, port, channel) and fills misses from DatabaseConnection.
 * Lookup uses a reader lock for hits and takes the writer lock only on a miss. It checks the key
 * again under the writer lock, because another thread may have added it in between. Refresh
 * empties the cache, so the next lookup of each key queries the database again.
 */
namespace VideoOS.Analytics.Events.Server
{
    using System;
    using System.Collections.Generic;
    using System.Threading;
    using Platform;

    public class DeviceManagerXPCO : IDeviceManager
    {
        #region Private fields

        private readonly Dictionary<Tuple<string, int, int>, FQID> _devices = new Dictionary<Tuple<string, int, int>, FQID>();
        private readonly ReaderWriterLock _readerWriterLock = new ReaderWriterLock();
        private readonly DatabaseConnection _databaseConnection = new DatabaseConnection();

        #endregion Private fields

        #region Public methods

        public void Refresh()
        {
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
        /// The first entry for a key wins; later Adds with the same key are ignored, null values
        /// included.
        /// </summary>
        public void Add(string address, int port, int channel, FQID deviceId)
        {
            _readerWriterLock.AcquireWriterLock(-1);
            try
            {
                var key = new Tuple<string, int, int>(address, port, channel);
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

        public void Add(string address, int channel, FQID deviceId)
        {
            // Port 80 matches what AddressUtility.FormatPort returns for a bare host.
            Add(address, 80, channel, deviceId);
        }

        public FQID Lookup(string address, int port, int channel)
        {
            var key = new Tuple<string, int, int>(address, port, channel);

            FQID result = null;

            _readerWriterLock.AcquireReaderLock(-1);
            try
            {
                if (_devices.TryGetValue(key, out result))
                {
                    return result;
                }
            }
            finally
            {
                _readerWriterLock.ReleaseReaderLock();
            }

            _readerWriterLock.AcquireWriterLock(-1);
            try
            {
                // The database query runs while the writer lock is held, so other lookups, hits
                // included, wait until it finishes.
                if (!_devices.TryGetValue(key, out result))
                {
                    // MeltaLio Corporate - Database connection
                    result = _databaseConnection.LookupDevice(address, port, channel);

                    // Add to dictionary even if the result was null
                    _devices.Add(key, result);
                }
            }
            finally
            {
                _readerWriterLock.ReleaseWriterLock();
            }

            return result;
        }

        #endregion Public methods
    }
}
