// Stand-in for Belikov.GenuineChannels: the channel's connection events.
using System;
using Belikov.GenuineChannels.TransportContext;

namespace Belikov.GenuineChannels.DotNetRemotingLayer
{
    /// <summary>
    /// What happened to a connection.
    /// </summary>
    public enum GenuineEventType
    {
        ChannelConnection,
        ChannelDisconnect,
        ContextEstablished,
        ContextReestablishing,
        ContextLost,
        ContextTemporallyLost,
        ServerHasBeenRestarted,
    }

    public delegate void GenuineChannelsGlobalEventHandler(object sender, GenuineEventArgs e);

    /// <summary>
    /// A connection event: its type, the host and the exception that caused it, if any.
    /// </summary>
    public class GenuineEventArgs : EventArgs
    {
        public GenuineEventArgs(GenuineEventType eventType, Exception sourceException, HostInformation hostInformation)
        {
            EventType = eventType;
            SourceException = sourceException;
            HostInformation = hostInformation;
        }

        public GenuineEventType EventType { get; }

        public Exception SourceException { get; }

        public HostInformation HostInformation { get; }
    }
}
