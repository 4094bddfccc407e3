// Stand-in for Belikov.GenuineChannels: the transport context and the hosts it knows.
using System;
using System.Collections.Generic;
using Belikov.GenuineChannels.DotNetRemotingLayer;

namespace Belikov.GenuineChannels.TransportContext
{
    /// <summary>
    /// A channel's view of its connections: its own host identifier, by which the other side calls
    /// back (_gtcp://HostIdentifier/object), and the remote hosts it knows.
    /// </summary>
    public interface ITransportContext
    {
        string HostIdentifier { get; }

        KnownHosts KnownHosts { get; }
    }

    /// <summary>
    /// A remote host: its gtcp address (gtcp://host:port or _gtcp://hostIdentifier) and the transport
    /// context that knows it.
    /// </summary>
    public sealed class HostInformation
    {
        internal HostInformation(string uri, ITransportContext transportContext)
        {
            Uri = uri;
            ITransportContext = transportContext;
        }

        public string Uri { get; }

        public ITransportContext ITransportContext { get; }
    }

    /// <summary>
    /// The remote hosts that a transport context has seen. A host is connected when it is first
    /// seen, and disconnected when its resources are released.
    /// </summary>
    public sealed class KnownHosts
    {
        private readonly Dictionary<string, HostInformation> _hosts = new Dictionary<string, HostInformation>(StringComparer.OrdinalIgnoreCase);
        private readonly ITransportContext _transportContext;
        private readonly Action<GenuineEventArgs> _raise;

        internal KnownHosts(ITransportContext transportContext, Action<GenuineEventArgs> raise)
        {
            _transportContext = transportContext;
            _raise = raise;
        }

        /// <summary>
        /// The host of the address, known or not (an unknown host is not added).
        /// </summary>
        internal HostInformation Get(string uri)
        {
            lock (_hosts)
            {
                return _hosts.TryGetValue(uri, out HostInformation host) ? host : new HostInformation(uri, _transportContext);
            }
        }

        /// <summary>
        /// Adds the host when it is new, and then raises its connection.
        /// </summary>
        internal void Connected(string uri)
        {
            HostInformation host;
            lock (_hosts)
            {
                if (_hosts.ContainsKey(uri))
                    return;
                host = new HostInformation(uri, _transportContext);
                _hosts.Add(uri, host);
            }
            _raise(new GenuineEventArgs(GenuineEventType.ChannelConnection, null, host));
        }

        /// <summary>
        /// Forgets the host; when it was known, its disconnection is raised with the reason.
        /// </summary>
        public void ReleaseHostResources(HostInformation hostInformation, Exception reason)
        {
            if (hostInformation == null)
                throw new ArgumentNullException(nameof(hostInformation));

            bool removed;
            lock (_hosts)
            {
                removed = _hosts.Remove(hostInformation.Uri);
            }
            if (removed)
            {
                _raise(new GenuineEventArgs(GenuineEventType.ChannelDisconnect, reason, hostInformation));
            }
        }
    }
}
