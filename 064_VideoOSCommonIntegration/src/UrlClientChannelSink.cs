/*
 * Fixes the target of remoting calls. The sink sits in a client channel's sink chain, and on both
 * the synchronous and asynchronous request paths it writes its URL into the request URI transport
 * header before handing the call to the next sink.
 */
using System.Collections;
using System.IO;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Messaging;

namespace VideoOS.Common.Integration
{
    /// <summary>
    /// A client channel sink that sends every request to the URL it was created for (as the request's
    /// URI transport header) and passes it on to the next sink.
    /// </summary>
    public class UrlClientChannelSink : IClientChannelSink
    {
        private readonly IClientChannelSink _nextSink;
        private readonly string _url;

        public UrlClientChannelSink(IClientChannelSink nextSink, string url)
        {
            _nextSink = nextSink;
            _url = url;
        }

        public IClientChannelSink NextChannelSink => _nextSink;

        public IDictionary Properties => null;

        public void ProcessMessage(IMessage msg, ITransportHeaders requestHeaders, Stream requestStream, out ITransportHeaders responseHeaders, out Stream responseStream)
        {
            // Overwrites any URI the header already held, so the stored URL always wins.
            requestHeaders[CommonTransportKeys.RequestUri] = _url;
            _nextSink.ProcessMessage(msg, requestHeaders, requestStream, out responseHeaders, out responseStream);
        }

        public void AsyncProcessRequest(IClientChannelSinkStack sinkStack, IMessage msg, ITransportHeaders headers, Stream stream)
        {
            headers[CommonTransportKeys.RequestUri] = _url;
            _nextSink.AsyncProcessRequest(sinkStack, msg, headers, stream);
        }

        public void AsyncProcessResponse(IClientResponseChannelSinkStack sinkStack, object state, ITransportHeaders headers, Stream stream)
        {
            // The response is passed up the stack unchanged; this sink alters only requests.
            sinkStack.AsyncProcessResponse(headers, stream);
        }

        public Stream GetRequestStream(IMessage msg, ITransportHeaders headers)
        {
            // Creating the request stream is left entirely to the next sink.
            return _nextSink.GetRequestStream(msg, headers);
        }
    }
}
