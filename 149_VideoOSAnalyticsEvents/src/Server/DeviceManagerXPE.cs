/*
 * Caches camera FQIDs keyed by (IP address, port, channel), built from the IPAddress, Channel and
 * PortAddress properties of camera items in the platform configuration. Refresh only raises a
 * flag. The next Lookup reloads all cameras, rebuilds the dictionary under the writer lock and
 * answers from that scan. Later lookups read the dictionary under a reader lock. Entries added
 * through Add last until the next rebuild clears them.
 */
namespace VideoOS.Analytics.Events.Server
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Threading;
    using Platform;

    public class DeviceManagerXPE : IDeviceManager
    {
        #region Private fields

        private readonly Dictionary<Tuple<string, int, int>, FQID> _devices = new Dictionary<Tuple<string, int, int>, FQID>();
        /// <summary>
        /// Starts true, so the first Lookup loads the cameras.
        /// </summary>
        private Boolean _refreshDevices = true;
        private readonly ReaderWriterLock _readerWriterLock = new ReaderWriterLock();

        #endregion Private fields

        #region Public methods

        public void Refresh()
        {
            _refreshDevices = true;
        }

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
            Add(address, 80, channel, deviceId);
        }

        public FQID Lookup(string address, int port, int channel)
        {
            FQID result = null;
            var key = new Tuple<string, int, int>(address, port, channel);

            if (_refreshDevices)
            {
                // Fetched before the writer lock is taken, so the configuration call does not
                // block readers.
                List<Item> cameras = Configuration.Instance.GetItemsByKind(Kind.Camera);

                _readerWriterLock.AcquireWriterLock(-1);
                try
                {
                    _devices.Clear();
                    foreach (Item camera in cameras)
                    {
                        Int32 ichannel = 0;
                        string ip;
                        string channelString;
                        if (camera.Properties != null && camera.Properties.TryGetValue("IPAddress", out ip) && camera.Properties.TryGetValue("Channel", out channelString) && Int32.TryParse(channelString, out ichannel))
                        {
                            int port2 = 80;
                            if (camera.Properties.ContainsKey("PortAddress"))
                            {
                                // A PortAddress that fails to parse sets port2 to 0, not 80.
                                Int32.TryParse(camera.Properties["PortAddress"], NumberStyles.Integer, CultureInfo.CurrentCulture, out port2);
                            }

                            var key2 = new Tuple<string, int, int>(ip, port2, ichannel);
                            if (!_devices.ContainsKey(key2))
                            {
                                _devices.Add(key2, camera.FQID);
                            }

                            // When several cameras share a key, the dictionary keeps the first one
                            // scanned, while result takes the last.
                            if (key.Equals(key2))
                            {
                                result = camera.FQID;
                            }
                        }
                    }

                    _refreshDevices = false;
                }
                finally
                {
                    _readerWriterLock.ReleaseWriterLock();
                }
            }
            else
            {
                _readerWriterLock.AcquireReaderLock(-1);
                try
                {
                    _devices.TryGetValue(key, out result);
                }
                finally
                {
                    _readerWriterLock.ReleaseReaderLock();
                }
            }

            return result;
        }

        #endregion Public methods
    }
}
