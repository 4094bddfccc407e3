// Stand-in for Belikov.GenuineChannels: the gtcp channel over .NET Remoting's TCP channel.
using System;
using System.Collections;
using System.IO;
using System.Net.Sockets;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Tcp;
using System.Runtime.Remoting.Messaging;
using Belikov.GenuineChannels.DotNetRemotingLayer;
using Belikov.GenuineChannels.TransportContext;

namespace Belikov.GenuineChannels.GenuineTcp
{
    /// <summary>
    /// The gtcp channel. It listens on the "port" property (on a free port when there is none, so
    /// that the other side can call back) and sends every call through .NET Remoting's TCP channel:
    /// gtcp://host:port/object goes to tcp://host:port/object, and _gtcp://hostIdentifier/object to
    /// the client whose host identifier that is. Each call carries the caller's host identifier, so
    /// the receiving side knows its hosts: a host's first call raises ChannelConnection, a call to a
    /// host that fails on its socket raises ChannelDisconnect.
    /// </summary>
    public class GenuineTcpChannel : IChannelSender, IChannelReceiver, ITransportContext
    {
        internal const string HostIdentifierHeader = "__GenuineHostIdentifier";

        private readonly TcpChannel _tcpChannel;

        public GenuineTcpChannel(IDictionary properties, bool useIpV6, IClientChannelSinkProvider clientSinkProvider, IServerChannelSinkProvider serverSinkProvider)
        {
            if (properties == null)
                throw new ArgumentNullException(nameof(properties));

            ChannelName = properties["name"] as string ?? "gtcp";
            ChannelPriority = properties["priority"] == null ? 1 : Convert.ToInt32(properties["priority"], System.Globalization.CultureInfo.InvariantCulture);
            KnownHosts = new KnownHosts(this, OnGenuineChannelsEvent);

            var tcpProperties = new Hashtable
            {
                ["name"] = ChannelName + "_tcp",
                ["priority"] = ChannelPriority,
                ["port"] = properties["port"] ?? 0,
            };
            if (useIpV6)
            {
                tcpProperties["bindTo"] = "::";
            }

            // The host identifier travels between the formatter and the transport on both sides.
            IClientChannelSinkProvider clientChain = clientSinkProvider ?? new BinaryClientFormatterSinkProvider();
            AppendProvider(clientChain, new HostClientSinkProvider(this));
            var serverChain = new HostServerSinkProvider(this) { Next = serverSinkProvider ?? new BinaryServerFormatterSinkProvider() };

            _tcpChannel = new TcpChannel(tcpProperties, clientChain, serverChain);

            string[] urls = ((ChannelDataStore)_tcpChannel.ChannelData).ChannelUris;
            HostIdentifier = urls.Length > 0 ? new Uri(urls[0]).Authority : Environment.MachineName;
        }

        public event GenuineChannelsGlobalEventHandler GenuineChannelsEvent;

        public string HostIdentifier { get; }

        public KnownHosts KnownHosts { get; }

        public string ChannelName { get; }

        public int ChannelPriority { get; }

        public object ChannelData => _tcpChannel.ChannelData;

        public string Parse(string url, out string objectURI)
        {
            return _tcpChannel.Parse(ToTcp(url), out objectURI);
        }

        public IMessageSink CreateMessageSink(string url, object remoteChannelData, out string objectURI)
        {
            return _tcpChannel.CreateMessageSink(url == null ? null : ToTcp(url), remoteChannelData, out objectURI);
        }

        public string[] GetUrlsForUri(string objectURI)
        {
            return _tcpChannel.GetUrlsForUri(objectURI);
        }

        public void StartListening(object data)
        {
            _tcpChannel.StartListening(data);
        }

        public void StopListening(object data)
        {
            _tcpChannel.StopListening(data);
        }

        /// <summary>
        /// The host part of a gtcp (or tcp) address: _gtcp://hostIdentifier or gtcp://host:port.
        /// </summary>
        internal static string HostUriOf(string url)
        {
            if (url == null)
                return null;
            int schemeEnd = url.IndexOf("://", StringComparison.Ordinal);
            if (schemeEnd < 0)
                return url;
            int pathStart = url.IndexOf('/', schemeEnd + 3);
            string host = pathStart < 0 ? url : url.Substring(0, pathStart);
            return host.StartsWith("tcp://", StringComparison.OrdinalIgnoreCase) ? "_g" + host : host;
        }

        private static string ToTcp(string url)
        {
            if (url.StartsWith("_gtcp://", StringComparison.OrdinalIgnoreCase))
                return "tcp://" + url.Substring("_gtcp://".Length);
            if (url.StartsWith("gtcp://", StringComparison.OrdinalIgnoreCase))
                return "tcp://" + url.Substring("gtcp://".Length);
            return url;
        }

        private static void AppendProvider(IClientChannelSinkProvider chain, IClientChannelSinkProvider last)
        {
            while (chain.Next != null)
            {
                chain = chain.Next;
            }
            chain.Next = last;
        }

        private void OnGenuineChannelsEvent(GenuineEventArgs e)
        {
            GenuineChannelsEvent?.Invoke(this, e);
        }

        private sealed class HostClientSinkProvider : IClientChannelSinkProvider
        {
            private readonly GenuineTcpChannel _channel;

            public HostClientSinkProvider(GenuineTcpChannel channel)
            {
                _channel = channel;
            }

            public IClientChannelSinkProvider Next { get; set; }

            public IClientChannelSink CreateSink(IChannelSender channel, string url, object remoteChannelData)
            {
                return new HostClientSink(_channel, url, Next.CreateSink(channel, url, remoteChannelData));
            }
        }

        /// <summary>
        /// Adds this side's host identifier to each call; a call whose socket fails disconnects the host.
        /// </summary>
        private sealed class HostClientSink : IClientChannelSink
        {
            private readonly GenuineTcpChannel _channel;
            private readonly string _hostUri;
            private readonly IClientChannelSink _next;

            public HostClientSink(GenuineTcpChannel channel, string url, IClientChannelSink next)
            {
                _channel = channel;
                _hostUri = HostUriOf(url);
                _next = next;
            }

            public IClientChannelSink NextChannelSink => _next;

            public IDictionary Properties => _next.Properties;

            public void ProcessMessage(IMessage msg, ITransportHeaders requestHeaders, Stream requestStream, out ITransportHeaders responseHeaders, out Stream responseStream)
            {
                AddHeaders(msg, requestHeaders);
                try
                {
                    _next.ProcessMessage(msg, requestHeaders, requestStream, out responseHeaders, out responseStream);
                }
                catch (Exception ex) when (ex is SocketException || ex is IOException || ex is RemotingException)
                {
                    _channel.KnownHosts.ReleaseHostResources(_channel.KnownHosts.Get(_hostUri), ex);
                    throw;
                }
            }

            public void AsyncProcessRequest(IClientChannelSinkStack sinkStack, IMessage msg, ITransportHeaders headers, Stream stream)
            {
                AddHeaders(msg, headers);
                _next.AsyncProcessRequest(sinkStack, msg, headers, stream);
            }

            public void AsyncProcessResponse(IClientResponseChannelSinkStack sinkStack, object state, ITransportHeaders headers, Stream stream)
            {
                sinkStack.AsyncProcessResponse(headers, stream);
            }

            public Stream GetRequestStream(IMessage msg, ITransportHeaders headers)
            {
                return _next.GetRequestStream(msg, headers);
            }

            /// <summary>
            /// The caller's host identifier, and the object's address as the TCP transport reads it.
            /// </summary>
            private void AddHeaders(IMessage msg, ITransportHeaders headers)
            {
                headers[HostIdentifierHeader] = _channel.HostIdentifier;
                if (msg is IMethodMessage methodMessage && methodMessage.Uri != null && methodMessage.Uri.IndexOf("gtcp://", StringComparison.OrdinalIgnoreCase) >= 0)
                {
                    msg.Properties["__Uri"] = ToTcp(methodMessage.Uri);
                }
                if (headers[CommonTransportKeys.RequestUri] is string requestUri)
                {
                    headers[CommonTransportKeys.RequestUri] = ToTcp(requestUri);
                }
            }
        }

        private sealed class HostServerSinkProvider : IServerChannelSinkProvider
        {
            private readonly GenuineTcpChannel _channel;

            public HostServerSinkProvider(GenuineTcpChannel channel)
            {
                _channel = channel;
            }

            public IServerChannelSinkProvider Next { get; set; }

            public IServerChannelSink CreateSink(IChannelReceiver channel)
            {
                return new HostServerSink(_channel, Next.CreateSink(channel));
            }

            public void GetChannelData(IChannelDataStore channelData)
            {
                Next?.GetChannelData(channelData);
            }
        }

        /// <summary>
        /// Registers the calling host, by the identifier that its call carries, before the call is dispatched.
        /// </summary>
        private sealed class HostServerSink : IServerChannelSink
        {
            private readonly GenuineTcpChannel _channel;
            private readonly IServerChannelSink _next;

            public HostServerSink(GenuineTcpChannel channel, IServerChannelSink next)
            {
                _channel = channel;
                _next = next;
            }

            public IServerChannelSink NextChannelSink => _next;

            public IDictionary Properties => _next.Properties;

            public ServerProcessing ProcessMessage(IServerChannelSinkStack sinkStack, IMessage requestMsg, ITransportHeaders requestHeaders, Stream requestStream,
                out IMessage responseMsg, out ITransportHeaders responseHeaders, out Stream responseStream)
            {
                if (requestHeaders?[HostIdentifierHeader] is string hostIdentifier && hostIdentifier.Length > 0)
                {
                    _channel.KnownHosts.Connected("_gtcp://" + hostIdentifier);
                }
                return _next.ProcessMessage(sinkStack, requestMsg, requestHeaders, requestStream, out responseMsg, out responseHeaders, out responseStream);
            }

            public void AsyncProcessResponse(IServerResponseChannelSinkStack sinkStack, object state, IMessage msg, ITransportHeaders headers, Stream stream)
            {
                throw new NotSupportedException();
            }

            public Stream GetResponseStream(IServerResponseChannelSinkStack sinkStack, object state, IMessage msg, ITransportHeaders headers)
            {
                return null;
            }
        }
    }
}
