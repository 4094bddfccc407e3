using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading;
using VideoOS.Platform;

namespace VideoOS.Analytics.Events.Server
{
    /// <summary>
    /// Provides functionality for looking up DeviceId based on IP address and channel.
    /// </summary>
    public class DeviceManagerXPE : IDeviceManager
    {
        /// <summary>
        /// This map is rebuilt from the live configuration on the first Lookup after a Refresh.
        /// </summary>
        readonly Dictionary<Tuple<string, int, int>, FQID> _devices = new Dictionary<Tuple<string, int, int>, FQID>();
        private bool _refreshDevices = true;
        private readonly ReaderWriterLock _readerWriterLock = new ReaderWriterLock();

        /// <summary>
        /// Initializes a new instance of the DeviceManager class to use
        /// MeltaLio Express
        /// </summary>
        public DeviceManagerXPE()
        {
        }

        /// <summary>
        /// Refreshs the device list 
        /// </summary>
        public void Refresh()
        {
            // The flag is only set here. The rebuild happens on the next Lookup, and any entries
            // added with Add are dropped at that point.
            _refreshDevices = true;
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
            FQID retValue = null;
            Tuple<string, int, int> key = new Tuple<string, int, int>(address, port, channel);

            // The flag is read without the lock, so two threads may both rebuild the map. Each
            // rebuild clears it first, so the result is the same.
            if (_refreshDevices)
            {
                List<Item> cameras = Configuration.Instance.GetItemsByKind(Kind.Camera);
                _readerWriterLock.AcquireWriterLock(-1);
                try
                {
                    _devices.Clear();
                    foreach (Item cam in cameras)
                    {
                        string ip;
                        string channelString;
                        int intChannel = 0;
                        if (cam.Properties != null &&
                            cam.Properties.TryGetValue("IPAddress", out ip) &&
                            cam.Properties.TryGetValue("Channel", out channelString) &&
                            int.TryParse(channelString, out intChannel)
                            )
                        {
                            // The port defaults to 80. If PortAddress fails to parse, TryParse
                            // sets intPort to 0 rather than leaving it at 80.
                            int intPort = 80;
                            if (cam.Properties.ContainsKey("PortAddress"))
                            {
                                int.TryParse(cam.Properties["PortAddress"], NumberStyles.Integer,
                                    CultureInfo.CurrentCulture, out intPort);
                            }
                            
                            var tmpkey = new Tuple<string, int, int>(ip, intPort, intChannel);
                            // If several cameras share the same key, the first one is kept in the
                            // map, but the result returned below is the last one that matched.
                            if (!_devices.ContainsKey(tmpkey))
                            {
                                _devices.Add(tmpkey, cam.FQID);
                            }
                            // The answer for the current key is taken during the rebuild so that
                            // no second lookup is needed.
                            if (key.Equals(tmpkey))
                                retValue = cam.FQID;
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
                    _devices.TryGetValue(key, out retValue);
                }
                finally
                {
                    _readerWriterLock.ReleaseReaderLock();
                }
            }
            return retValue;
        }

    }
}
