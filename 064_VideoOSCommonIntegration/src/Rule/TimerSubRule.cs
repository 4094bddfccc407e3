namespace VideoOS.Common.Integration.Rule
{
    /// <summary>
    /// Describes a timer rule
    /// </summary>
    public class TimerSubRule : SubRule
    {
        /// <summary>
        /// Initializes a new instance of the TimerSubRule class
        /// </summary>
        public TimerSubRule() : base(RuleType.Timer)
        {
        }

        private int timerValue;

        /// <summary>
        /// Gets/Sets the timer value
        /// </summary>
        public int TimerValue
        {
            get { return timerValue; }
            set { timerValue = value; }
        }

        /// <summary>
        /// Gets a value indicating if this subrule can be a start rule
        /// </summary>
        public override bool CanBeStartRule
        {
            // Timer sub-rules report that they cannot be start rules. The setters in Rule do not
            // check this flag.
            get { return false; }
        }
    }
}
