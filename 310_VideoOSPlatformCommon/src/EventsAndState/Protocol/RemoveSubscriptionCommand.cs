namespace VideoOS.Platform.Common.EventsAndState.Protocol
{
    /// <summary>
    /// The "removeSubscription" command for one subscription id.
    /// </summary>
    public class RemoveSubscriptionCommand : CommandBase
    {
        public RemoveSubscriptionCommand() : base("removeSubscription")
        {
        }

        /// <summary>
        /// Sent as a string.
        /// </summary>
        public string SubscriptionId { get; set; }
    }
}
