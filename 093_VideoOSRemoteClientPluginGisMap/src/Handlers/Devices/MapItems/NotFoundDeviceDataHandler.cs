/*
 * Handler that ignores both kind and id and returns a new NotFoundDeviceData on every call.
 */
using System;

namespace VideoOS.RemoteClient.Plugin.GisMap.Handlers.Devices.MapItems
{
    internal sealed class NotFoundDeviceDataHandler : IDeviceDataHandler
    {
        public IDeviceData HandleGetDeviceData(Guid kind, Guid objectId)
        {
            return new NotFoundDeviceData();
        }
    }
}
