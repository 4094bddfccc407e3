using VideoOS.Platform;

namespace VideoOS.EventServer.Common.Domain.Configuration
{
    /// <summary>
    /// This interface contains operation for DeviceManager for Analog event plugin in windows service.
    /// </summary>
    public interface IDeviceManager
    {
        void Refresh();
        /// <summary>
        /// This overload has no port. The four-argument Add and Lookup both take one.
        /// </summary>
        void Add(string address, int channel, FQID deviceId);
        void Add(string address, int port, int channel, FQID deviceId);
        FQID Lookup(string address, int port, int channel);
    }
}
