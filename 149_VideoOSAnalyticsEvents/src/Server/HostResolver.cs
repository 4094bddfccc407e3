namespace VideoOS.Analytics.Events.Server
{
    using System;
    using System.Globalization;
    using System.Text.RegularExpressions;
    using Platform;

    /// <summary>
    /// Utility class that determines a Host Camera FQID given an IP address and channel
    /// </summary>
    #region Public classes

    public class HostResolver
    {
        #region Private fields

        private readonly IDeviceManager _deviceManager;

        #endregion Private fields

        #region Constructors

        public HostResolver(string serverType)
        {
            _deviceManager = DeviceManagerFactory.Create(serverType);
        }

        #endregion Constructors

        #region Public methods

        /// <summary>
        /// Lookup an existing FQID with a key based on IP address, Port and channel, returning the FQID if found
        /// </summary>
        /// <param name="address">IP Address</param>
        /// <param name="channel">Channel</param>
        /// <returns>An FQID of a Camera if the search is successful</returns>
        public virtual FQID GetHostFQID(string address, int channel)
        {
            // The address is normalised before lookup, so "Host:8080" and "host:8080" share the
            // key ("host", 8080, channel).
            if (_deviceManager != null)
            {
                UriHostNameType type;
                string formatted = AddressUtility.FormatAddress(address, out type);
                if (!String.IsNullOrEmpty(formatted))
                {
                    int port = AddressUtility.FormatPort(address);
                    return _deviceManager.Lookup(formatted, port, channel);
                }
            }

            return null;
        }

        /// <summary>
        /// Lookup the host device id after the host name has been translated from DNS
        /// </summary>
        /// <param name="host">DNS</param>
        /// <param name="channel">Channel</param>
        /// <returns>The FQID found based on host resolution</returns>
        public virtual FQID LookupAndAddHosts(string host, int channel)
        {
            if (_deviceManager != null)
            {
                FQID retValue = null;

                UriHostNameType type;
                string formatted = AddressUtility.FormatAddress(host, out type);
                if (!string.IsNullOrEmpty(formatted) && type == UriHostNameType.Dns)
                {
                    var hosts = AddressUtility.ResolveDNS(formatted);
                    if (hosts != null)
                    {
                        int port = AddressUtility.FormatPort(host);
                        foreach (string ip in hosts)
                        {
                            retValue = _deviceManager.Lookup(AddressUtility.FormatAddress(ip, out type), port, channel);
                            if (retValue != null)
                            {
                                break;
                            }
                        }

                        // The name is stored with its port even when nothing is found. A later
                        // GetHostFQID for the name returns the cached FQID; a cached null sends
                        // GetHostItem here to resolve the name again.
                        _deviceManager.Add(formatted, port, channel, retValue);
                    }
                }

                return retValue;
            }

            return null;
        }

        public Item GetHostItem(string address)
        {
            Match match = Regex.Match(address, @"^(?<address>.*?),(?<channel>\d+)$");
            if (match.Success)
            {
                address = match.Groups["address"].Value;
                // Too many digits make int.Parse throw OverflowException.
                int channel = int.Parse(match.Groups["channel"].Value, CultureInfo.InvariantCulture);

                return GetHostItem(address, channel);
            }
            else
            {
                return GetHostItem(address, 0);
            }
        }

        public void RefreshDevices()
        {
            if (_deviceManager != null)
            {
                _deviceManager.Refresh();
            }
        }

        #endregion Public methods

        #region Internal methods

        /// <summary>
        /// Tries the direct lookup first, then DNS resolution, then turns the FQID into a
        /// configuration Item.
        /// </summary>
        internal Item GetHostItem(string address, int channel)
        {
            Item retValue = null;

            FQID hostId = GetHostFQID(address, channel);

            // If device was not found, try to resolve the host name
            if (hostId == null)
            {
                hostId = LookupAndAddHosts(address, channel);
            }

            if (hostId != null)
            {
                retValue = Configuration.Instance.GetItem(hostId);
            }

            return retValue;
        }

        #endregion Internal methods
    }

    #endregion Public classes
}
