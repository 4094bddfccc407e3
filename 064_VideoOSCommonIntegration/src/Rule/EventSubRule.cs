namespace VideoOS.Common.Integration.Rule
{
    /// <summary>
    /// Describes an event rule
    /// </summary>
    public class EventSubRule : SubRule
    {
        /// <summary>
        /// Initializes a new instance of the EventSubRule class
        /// </summary>
        public EventSubRule() : base(RuleType.Event)
        {
        }
    }
}
