// Stand-in for Belikov.GenuineChannels: the utilities and exceptions that callers use.
using System;
using System.Linq;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using Belikov.GenuineChannels.GenuineTcp;
using Belikov.GenuineChannels.TransportContext;

namespace Belikov.GenuineChannels
{
    public static class GenuineUtility
    {
        /// <summary>
        /// The transport context of the gtcp channel that serves the proxy's address.
        /// </summary>
        public static ITransportContext FetchTransportContextFromMbr(MarshalByRefObject mbr)
        {
            return Channel(mbr);
        }

        /// <summary>
        /// The host (gtcp://host:port or _gtcp://hostIdentifier) at which the proxy's object lives.
        /// </summary>
        public static HostInformation FetchHostInformationFromMbr(MarshalByRefObject mbr)
        {
            string url = RemotingServices.GetObjectUri(mbr);
            return Channel(mbr).KnownHosts.Get(GenuineTcpChannel.HostUriOf(url));
        }

        private static GenuineTcpChannel Channel(MarshalByRefObject mbr)
        {
            if (mbr == null)
                throw new ArgumentNullException(nameof(mbr));
            if (!RemotingServices.IsTransparentProxy(mbr))
                throw new ArgumentException("The object is not a remoting proxy.", nameof(mbr));

            return ChannelServices.RegisteredChannels.OfType<GenuineTcpChannel>().FirstOrDefault()
                ?? throw new RemotingException("No gtcp channel is registered.");
        }
    }

    public static class GenuineExceptions
    {
        public static Exception Get_Receive_ConnectionClosed()
        {
            return new RemotingException("The connection has been closed.");
        }
    }
}
