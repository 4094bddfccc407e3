/*
 * Builds the parameters for a hosted hardware scan from hardware that the server reports as hosted
 * but not yet added. The IDs are resolved through a read-only configuration. Each distinct hosting
 * server becomes one Server entry with its host, port and credentials, and that server's hardware
 * is attached beneath it. Lookup failures are rethrown as ConfigurationProviderLocalizedException
 * with a localized message.
 */
using System;
using System.Linq;
using VideoOS.Administration.Client;
using VideoOS.Common.Integration.DeviceDiscovery;
using VideoOS.Common.Integration.Configuration;

namespace VideoOS.Administration.AddIn
{
    class HostingConfigurationProvider : IHostingConfigurationProvider
    {
        public HostedScanParameters GetHostedScanParameters()
        {
            HostedScanParameters result = new HostedScanParameters();
            try
            {
                var hardwareIds = StaticApp.App.ServerManager.QueryHostedHardwareIdsNotAdded();
                // With no IDs, no configuration is loaded and an empty result is returned.
                if (hardwareIds.Length > 0)
                {
                    using (ConfigurationManager manager = new ReadOnlyConfigurationManager(new HostingDataLoader()))
                    {
                        HostedHardware[] hostedHw = manager.FindHostedHardwareByIds(hardwareIds);
                        // Hardware on servers 1, 1 and 2 gives two Server entries, and the first
                        // one holds two hardware items.
                        foreach (int serverId in hostedHw.Select(h => h.HostingServerId).Distinct())
                        {
                            HostingServer hostingServer = manager.FindHostingServerById(serverId);

                            // InternalAddress must be an absolute URI. Without an explicit port,
                            // Uri.Port gives the scheme's default port.
                            Uri uri = new Uri(hostingServer.InternalAddress);

                            Server host = result.Servers.Add(hostingServer.HostingType, uri.Host, uri.Port, hostingServer.UserName, hostingServer.Password);

                            foreach (HostedHardware hostedHardware in hostedHw.Where(h => h.HostingServerId == hostingServer.Id))
                            {
                                HardwareInfo hardwareInfo = host.Hardware.Add(hostedHardware.ManufacturerId, hostedHardware.UserName, hostedHardware.Password);
                                hardwareInfo.Name = hostedHardware.Name;
                                hardwareInfo.Id = hostedHardware.Id;
                            }
                        }
                    }
                }
            }
            catch (GetServerConfigurationException ex)
            {
                // Both failure kinds get the same message, and the original stays as
                // InnerException.
                throw new ConfigurationProviderLocalizedException(Properties.HardwareDetectionResources.MsgBoxGetHostedScanParametersFailed, ex);
            }
            catch (ConfigurationItemNotFoundException ex)
            {
                throw new ConfigurationProviderLocalizedException(Properties.HardwareDetectionResources.MsgBoxGetHostedScanParametersFailed, ex);
            }
            return result;
        }
    }

    [Serializable]
    public class ConfigurationProviderLocalizedException : Exception
    {
        public ConfigurationProviderLocalizedException()
            : base()
        {
        }

        public ConfigurationProviderLocalizedException(string message)
            : base(message)
        {
        }

        public ConfigurationProviderLocalizedException(string message, Exception inner)
            : base(message, inner)
        {
        }

        /// <summary>
        /// Rebuilds the exception from serialized data, which a [Serializable] exception needs in
        /// order to be deserialized.
        /// </summary>
        protected ConfigurationProviderLocalizedException(
        System.Runtime.Serialization.SerializationInfo info,
        System.Runtime.Serialization.StreamingContext context)
            : base(info, context)
        {
        }
    }

}
