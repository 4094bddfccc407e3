using System;
using System.Net;
using VideoOS.Mobile.Portable.Net;

namespace VideoOS.Mobile.UPNP.DeviceDiscoveryService
{
    /// <summary>A service that announces itself over a discovery protocol and answers searches.</summary>
    public interface IDiscoverableService : IDisposable
    {
        string ExternalHttpPath { get; set; }
        ushort ExternalHttpPort { get; set; }
        void Start();
        void Stop();
    }

    /// <summary>
    /// The discovery protocol (SSDP) that <see cref="DiscoverableService"/> runs on each local
    /// interface: its packets' TTL, the announcement (or bye-bye) and the answer to a request.
    /// </summary>
    public interface IDiscoveryProtocol
    {
        short PacketTtl { get; }
        void AnouncePacket(IMulticastClient client, bool isByeBye);
        void ProcessRequest(IMulticastClient client, string request, IPEndPoint endPoint);
    }
}
