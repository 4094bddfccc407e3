namespace VideoOS.Common.Integration.Rule
{
    /// <summary>
    /// Describes a time interval rule
    /// </summary>
    public class TimeIntervalSubRule : SubRule
    {
        /// <summary>
        /// Initializes a new instance of the TimeIntervalSubRule class
        /// </summary>
        public TimeIntervalSubRule() : base(RuleType.TimeInterval)
        {
        }

        /// <summary>
        /// This is only a flag. Nothing in this class sets or clears it.
        /// </summary>
        private bool isIntervalStarted;

        /// <summary>
        /// Gets/Sets a value indicating if the interval is started
        /// </summary>
        public bool IsIntervalStarted
        {
            get { return isIntervalStarted; }
            set { isIntervalStarted = value; }
        }

    }
}
