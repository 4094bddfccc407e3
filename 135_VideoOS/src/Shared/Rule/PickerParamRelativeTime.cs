namespace VideoOS.Shared.Rule
{
    /// <summary>
    /// Picker param for relativeTime.
    /// </summary>
    public class PickerParamRelativeTime : PickerParamBase
    {
        readonly int minTime;
        readonly int maxTime;

        /// <summary>
        /// Preset PickerParamRelativeTime for positive time
        /// </summary>
        public static PickerParamRelativeTime Positive
        {
            get
            {
                // Zero is allowed here; PositiveNotZero moves the lower bound to 1.
                return new PickerParamRelativeTime(
                    0,
                    int.MaxValue);
            }
        }

        /// <summary>
        /// Preset PickerParamRelativeTime for positive time where zero is not allowed
        /// </summary>
        public static PickerParamRelativeTime PositiveNotZero
        {
            get
            {
                return new PickerParamRelativeTime(
                    1,
                    int.MaxValue);
            }
        }

        /// <summary>
        /// Preset PickerParamRelativeTime for negative time
        /// </summary>
        public static PickerParamRelativeTime Negative
        {
            get
            {
                // Range runs up to and including 0; NegativeNotZero stops at -1.
                return new PickerParamRelativeTime(
                    int.MinValue,
                    0);
            }
        }

        /// <summary>
        /// Preset PickerParamRelativeTime for negative time where zero is not allowed
        /// </summary>
        public static PickerParamRelativeTime NegativeNotZero
        {
            get
            {
                return new PickerParamRelativeTime(
                    int.MinValue,
                    -1);
            }
        }

        /// <summary>
        /// Create PickerParamRelativeTime.
        /// </summary>
        /// <param name="minTime">minTime</param>
        /// <param name="maxTime">maxTime</param>
        public PickerParamRelativeTime(int minTime, int maxTime)
        {
            this.minTime = minTime;
            this.maxTime = maxTime;
        }

        /// <summary>
        /// Get minTime
        /// </summary>
        public int MinTime
        {
            get{ return minTime; }
        }
        /// <summary>
        /// Get maxTime
        /// </summary>
        public int MaxTime
        {
            get{ return maxTime; }
        }
    }
}
