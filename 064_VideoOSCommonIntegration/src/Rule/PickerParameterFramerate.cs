using System.Diagnostics;

namespace VideoOS.Common.Integration.Rule
{
    /// <summary>
    /// Picker for Framerate
    /// </summary>
    public class PickerParameterFramerate : PickerParameterBase
    {

        /// <summary>
        /// Gets the Framerate picker for only values that represent a valid framerate.
        /// </summary>
        /// <value>The Framerate picker for positive values.</value>
        public static PickerParameterFramerate Positive
        {
            get
            {
                // The range is 0.01 to 1000.0 inclusive. Zero is excluded because a frame rate
                // must be positive.
                return new PickerParameterFramerate(0.01, 1000.0);
            }
        }

        private double _minFramerate;

        /// <summary>
        /// Gets min framerate.
        /// Must be 0.01 or larger
        /// </summary>
        /// <value>The min framerate.</value>
        public double MinFramerate
        {
            [DebuggerStepThrough]
            get { return _minFramerate; }
        }

        private double _maxFramerate;

        /// <summary>
        /// Gets max framerate.
        /// Must be 0.01 or larger
        /// </summary>
        /// <value>The max framerate.</value>
        public double MaxFramerate
        {
            [DebuggerStepThrough]
            get { return _maxFramerate; }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PickerParameterFramerate"/> class.
        /// </summary>
        /// <param name="minFramerate">The min Framerate.</param>
        /// <param name="maxFramerate">The max Framerate.</param>
        public PickerParameterFramerate(double minFramerate, double maxFramerate)
        {
            // Neither bound is checked, so a caller may pass a minimum above the maximum or below
            // 0.01.
            _minFramerate = minFramerate;
            _maxFramerate = maxFramerate;
        }
    }
}
