using System.Collections.Generic;
using System.Linq;
using VideoOS.Platform.EventsAndState;

namespace VideoOS.Platform.Common.EventsAndState.Protocol
{
    /// <summary>
    /// Wire form of a SubscriptionRule.
    /// </summary>
    public class SubscriptionFilter
    {
        public SubscriptionFilter(SubscriptionRule subscriptionRule)
        {
            Modifier = subscriptionRule.Modifier;
            // A rule that matches any value is sent as the single wildcard "*" instead of a list
            // of ids; source and event type ids are sent as their string forms.
            ResourceTypes = subscriptionRule.ResourceTypes.IsAny ? new string[] { "*" } : subscriptionRule.ResourceTypes.Ids;
            SourceIds = subscriptionRule.SourceIds.IsAny ? new string[] { "*" } : subscriptionRule.SourceIds.Ids.Select(x => x.ToString());
            EventTypes = subscriptionRule.EventTypes.IsAny ? new string[] { "*" } : subscriptionRule.EventTypes.Ids.Select(x => x.ToString());
        }

        public Modifier Modifier { get; set; }

        public IEnumerable<string> ResourceTypes { get; }

        public IEnumerable<string> SourceIds { get; set; }

        public IEnumerable<string> EventTypes { get; set; }
    }
}
