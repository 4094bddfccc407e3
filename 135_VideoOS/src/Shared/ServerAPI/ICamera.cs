using System;
using System.Collections.ObjectModel;

namespace VideoOS.Shared.ServerAPI
{
    /// <summary>
    /// A camera as the client's views and exports see it: its device id, name and the devices
    /// related to it.
    /// </summary>
    public interface ICamera
    {
        Guid DeviceId { get; }
        string Name { get; }
        ReadOnlyCollection<Device> RelatedDevices { get; }
    }
}
