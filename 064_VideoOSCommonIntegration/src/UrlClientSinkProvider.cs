/*
 * Builds .NET remoting client sinks: each new UrlClientChannelSink gets the target URL and wraps
 * the sink built by the next provider in the chain.
 */
using System.Runtime.Remoting.Channels;

namespace VideoOS.Common.Integration
{
    public class UrlClientSinkProvider : IClientChannelSinkProvider
    {
        private IClientChannelSinkProvider next;

        public IClientChannelSink CreateSink(IChannelSender channel, string url, object remoteChannelData)
        {
            IClientChannelSink nextSink = null;
            // Without a next provider, the new sink wraps null.
            if (next != null)
                nextSink = next.CreateSink(channel, url, remoteChannelData);
            return new UrlClientChannelSink(nextSink, url);
        }

        public IClientChannelSinkProvider Next
        {
            get { return next; }
            set { next = value;  }
        }

    }
}
