/*
 * Immutable pairing of a device id with an endpoint; the endpoint's string form is computed once
 * in the constructor so the address index can key on it.
 */
using System;
using System.Net;

namespace VideoOS.Recorder
{ 
    internal sealed class PreferredDeviceAddress
    {
        public Guid DeviceId { get; private set; }
        public IPEndPoint Address { get; private set; }
        public string AddressAsString { get; private set; }

        public PreferredDeviceAddress(Guid deviceId, IPEndPoint endPoint)
        {
            DeviceId = deviceId;
            Address = endPoint;
            AddressAsString = endPoint.ToString();
        }
    }
}
