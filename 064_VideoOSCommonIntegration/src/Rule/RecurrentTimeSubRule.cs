namespace VideoOS.Common.Integration.Rule
{
    /// <summary>
    /// Describes a recurrent time rule
    /// </summary>
    public class RecurrentTimeSubRule : SubRule
    {
        /// <summary>
        /// Initializes a new instance of the RecurrentTimeSubRule class
        /// </summary>
        public RecurrentTimeSubRule() : base(RuleType.RecurringTime)
        {
        }
    }
}
