using System;
using VideoOS.Platform.EventsAndState;
using VideoOS.Platform.OAuth;

namespace VideoOS.Event.Server.DRARIVEL.Environment
{
    /// <summary>
    /// What a plug-in's events-and-state session of the event server is made from: the WebSocket address
    /// of the events-and-state API, the plug-in's token cache and its receiver of events.
    /// </summary>
    internal class EventsAndStateSessionConfiguration
    {
        public EventsAndStateSessionConfiguration(Uri uri, IDrarivelTokenCache tokenCache, IEventReceiver eventReceiver)
        {
            Uri = uri;
            TokenCache = tokenCache;
            EventReceiver = eventReceiver;
        }

        public Uri Uri { get; }
        public IDrarivelTokenCache TokenCache { get; }
        public IEventReceiver EventReceiver { get; }
    }

    /// <summary>
    /// Makes the platform's events-and-state sessions of the event server's plug-ins: a session of the
    /// events-and-state WebSocket client, with the call that connects it.
    /// </summary>
    internal static class EventsAndStateSessionBootstrap
    {
        public static (IEventsAndStateSession, Action) Initialize(EventsAndStateSessionConfiguration configuration)
        {
            var session = new VideoOS.EventServer.Events.EventStatusSubscriptionWsApi.Client.EventsAndStateSession(new GatewayProvider(configuration.Uri), configuration.TokenCache,
                configuration.EventReceiver, new Platform.Common.Logging.Logger("EventsAndStateSession"));
            return (session, session.Connect);
        }
    }
}
