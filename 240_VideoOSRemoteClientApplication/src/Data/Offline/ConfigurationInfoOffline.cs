/*
 * Extends the shared server configuration info with a server time zone identifier for offline use.
 */
namespace VideoOS.RemoteClient.Application.Data.Offline
{
    public class ConfigurationInfoOffline : VideoOS.Common.Proxy.Server.WCF.ConfigurationInfo, IConfigurationInfoOffline
    {
        public string ServerTimeZoneId { get; set; }
    }
}
