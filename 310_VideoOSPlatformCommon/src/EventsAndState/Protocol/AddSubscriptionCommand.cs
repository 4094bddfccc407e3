using System.Collections.Generic;

namespace VideoOS.Platform.Common.EventsAndState.Protocol
{
    /// <summary>
    /// The "addSubscription" command; each filter is one subscription rule.
    /// </summary>
    public class AddSubscriptionCommand : CommandBase
    {
        public AddSubscriptionCommand() : base("addSubscription")
        {
        }

        public List<SubscriptionFilter> Filters { get; set; }
    }
}
