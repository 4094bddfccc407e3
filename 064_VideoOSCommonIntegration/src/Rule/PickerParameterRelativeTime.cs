using System;
using System.Diagnostics;

namespace VideoOS.Common.Integration.Rule
{
    /// <summary>
    /// Picker for RelativeTime
    /// </summary>
    public class PickerParameterRelativeTime : PickerParameterBase
    {
        /// <summary>
        /// Gets a RelativeTime  picker for positive values.
        /// </summary>
        /// <value>The RelativeTime picker for positive values.</value>
        public static PickerParameterRelativeTime Positive
        {
            get
            {
                // Zero to Int32.MaxValue, so zero is allowed.
                return new PickerParameterRelativeTime(0, Int32.MaxValue);
            }
        }

        /// <summary>
        /// Gets a RelativeTime  picker for positive values not including zero
        /// </summary>
        /// <value>The RelativeTime picker for positive values not including zero</value>
        public static PickerParameterRelativeTime PositiveNotZero
        {
            get
            {
                // A lower bound of 1 excludes zero.
                return new PickerParameterRelativeTime(1, Int32.MaxValue);
            }
        }

        /// <summary>
        /// Gets a RelativeTime  picker for negative values.
        /// </summary>
        /// <value>The RelativeTime picker for negative values.</value>
        public static PickerParameterRelativeTime Negative
        {
            get
            {
                // Int32.MinValue to zero, so zero is included.
                return new PickerParameterRelativeTime(int.MinValue, 0);
            }
        }

        /// <summary>
        /// Gets a RelativeTime  picker for negative values not including zero
        /// </summary>
        /// <value>The RelativeTime picker for negative values not including zero</value>
        public static PickerParameterRelativeTime NegativeNotZero
        {
            get
            {
                // An upper bound of -1 excludes zero.
                return new PickerParameterRelativeTime(int.MinValue, -1);
            }
        }


        private int minTime;
        private int maxTime;
        /// <summary>
        /// Initializes a new instance of the <see cref="PickerParameterRelativeTime"/> class.
        /// </summary>
        /// <param name="minTime">The min time.</param>
        /// <param name="maxTime">The max time.</param>
        public PickerParameterRelativeTime(int minTime ,int maxTime)
        {
            // The bounds are stored without checks, so minTime greater than maxTime is accepted.
            this.minTime = minTime;
            this.maxTime = maxTime;
        }

        /// <summary>
        /// Gets the min time.
        /// </summary>
        /// <value>The min time.</value>
        public int MinTime
        {
            [DebuggerStepThrough]
            get { return minTime; }
        }

        /// <summary>
        /// Gets the max time.
        /// </summary>
        /// <value>The max time.</value>
        public int MaxTime
        {
            [DebuggerStepThrough]
            get { return maxTime; }
        }
    }
}
