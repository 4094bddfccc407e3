using VideoOS.Platform;

namespace VideoOS.EventServer.Common.Domain.Configuration
{
    /// <summary>
    /// Interface defining a lightweight repository service for the events plugin.
    /// This interface is a copy of a subset of the interface defined in DRARIVELIntegration.IDeviceManager
    /// </summary>
    public interface IDeviceRepository
    {
        /// <summary>
        /// The key is address, port and channel together. IDeviceManager.Lookup has this same
        /// signature.
        /// </summary>
        FQID LookupDevice(string address, int port, int channel);
    }
}
