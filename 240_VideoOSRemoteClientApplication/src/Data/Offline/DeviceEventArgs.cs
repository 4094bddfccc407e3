/*
 * Event arguments that carry the id of the device an event concerns.
 */
using System;

namespace VideoOS.RemoteClient.Application.Data.Offline
{
    internal class DeviceEventArgs : EventArgs
    {
        public System.Guid DeviceId { get; private set; }

        public DeviceEventArgs(System.Guid deviceId)
        {
            DeviceId = deviceId;
        }
    }
}
