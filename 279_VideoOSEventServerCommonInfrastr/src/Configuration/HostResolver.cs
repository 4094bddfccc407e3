using System;
using System.Globalization;
using System.Text.RegularExpressions;
using VideoOS.EventServer.Common.Domain;
using VideoOS.EventServer.Common.Domain.Configuration;
using VideoOS.Platform;

namespace VideoOS.EventServer.Common.Infrastructure.Configuration
{
    /// <summary>
    /// Resolves a host address ("address" or "address,channel") to its camera item through the
    /// device cache, which is emptied whenever a configured server is added, removed or changed.
    /// </summary>
    public class HostResolver : IHostResolver
    {
        private readonly IDeviceManager _deviceManager;
        private readonly IServerConfigManager _serverConfigManager;

        public HostResolver(IDeviceRepository deviceRepository, IServerConfigManager serverConfigManager)
        {
            _deviceManager = DeviceManagerFactory.Create(deviceRepository);
            _serverConfigManager = serverConfigManager;
            _serverConfigManager.ConfigHostAddedEvent += OnConfigHostChanged;
            _serverConfigManager.ConfigHostRemovedEvent += OnConfigHostChanged;
            _serverConfigManager.ConfigHostChangedEvent += OnConfigHostChanged;
        }

        public Item GetHostItem(string address)
        {
            Match match = Regex.Match(address, @"^(?<address>.*?),(?<channel>\d+)$");
            if (!match.Success)
            {
                return GetHostItem(address, 0);
            }
            return GetHostItem(match.Groups["address"].Value, int.Parse(match.Groups["channel"].Value, CultureInfo.InvariantCulture));
        }

        private Item GetHostItem(string address, int channel)
        {
            FQID hostId = GetHostFQID(address, channel) ?? LookupAndAddHosts(address, channel);
            return hostId == null ? null : VideoOS.Platform.Configuration.Instance.GetItem(hostId);
        }

        private FQID GetHostFQID(string address, int channel)
        {
            string formatted = AddressUtility.FormatAddress(address, out _);
            return string.IsNullOrEmpty(formatted) ? null : _deviceManager.Lookup(formatted, AddressUtility.FormatPort(address), channel);
        }

        /// <summary>
        /// A DNS name is resolved to its addresses; the first one that is a known host is cached
        /// under the name (a name with no known host is cached as unknown).
        /// </summary>
        private FQID LookupAndAddHosts(string host, int channel)
        {
            FQID retValue = null;
            string formatted = AddressUtility.FormatAddress(host, out UriHostNameType type);
            if (!string.IsNullOrEmpty(formatted) && type == UriHostNameType.Dns)
            {
                var hosts = AddressUtility.ResolveDNS(formatted);
                if (hosts != null)
                {
                    foreach (string ip in hosts)
                    {
                        retValue = _deviceManager.Lookup(AddressUtility.FormatAddress(ip, out _), AddressUtility.FormatPort(host), channel);
                        if (retValue != null)
                        {
                            break;
                        }
                    }
                    _deviceManager.Add(formatted, AddressUtility.FormatPort(host), channel, retValue);
                }
            }
            return retValue;
        }

        private void OnConfigHostChanged(object sender, ConfigHost configHost)
        {
            _deviceManager.Refresh();
        }

        /// <summary>
        /// Starts from an empty device cache once the configuration is loaded (hosts looked up before, against
        /// no configuration, are forgotten); the configured servers' changes empty it from then on. The hosts
        /// are looked up in the configuration, not through the packet handlers.
        /// </summary>
        public void Start(IPacketHandlerProvider packetHandlerProvider)
        {
            _deviceManager.Refresh();
        }

        public void Close()
        {
            _serverConfigManager.ConfigHostAddedEvent -= OnConfigHostChanged;
            _serverConfigManager.ConfigHostRemovedEvent -= OnConfigHostChanged;
            _serverConfigManager.ConfigHostChangedEvent -= OnConfigHostChanged;
        }

        public void Dispose()
        {
            Close();
        }
    }
}
