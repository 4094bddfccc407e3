/*
 * Protocol form of one subscription filter: an include or exclude modifier plus string lists of
 * resource types, source ids and event types. SubscriptionMapper treats a first entry of "*" as a
 * wildcard.
 */
using System.Collections.Generic;
using VideoOS.EventServer.Events.EventStatusSubscriptionWsApi.Subscription;

namespace VideoOS.EventServer.Events.EventStatusSubscriptionWsApi.Protocol
{
    public class SubscriptionFilter
    {
        public Modifier Modifier { get; set; }
        public List<string> ResourceTypes { get; set; }
        public List<string> SourceIds { get; set; }
        public List<string> EventTypes { get; set; }
    }
}
