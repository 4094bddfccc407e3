

namespace VideoOS.RemoteClient.Application.Data.Offline
{
    /// <summary>
    /// Implemented by <see cref="ConfigurationInfoOffline"/>.
    /// </summary>
    public interface IConfigurationInfoOffline
    {
        string ServerTimeZoneId { get; set; }
    }
}
