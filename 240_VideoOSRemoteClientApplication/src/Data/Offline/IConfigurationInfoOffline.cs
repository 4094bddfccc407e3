

namespace VideoOS.RemoteClient.Application.Data.Offline
{
    /// <summary>
    /// Implemented by <see cref="ConfigurationInfoOffline"/>: the server's configuration info with its time zone.
    /// </summary>
    public interface IConfigurationInfoOffline : VideoOS.Shared.ServerAPI.Interface.ServerAPI.IConfigurationInfo
    {
        string ServerTimeZoneId { get; set; }
    }
}
