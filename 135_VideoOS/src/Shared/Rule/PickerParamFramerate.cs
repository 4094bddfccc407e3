namespace VideoOS.Shared.Rule
{
    /// <summary>
    /// Picker param ffor framerate.
    /// </summary>
    public class PickerParamFramerate : PickerParamBase
    {
        double _minFramerate;
        double _maxFramerate;

        /// <summary>
        /// Preset PickerParamFramerate for positive framerate
        /// </summary>
        public static PickerParamFramerate Positive
        {
            // Lower bound 0.01 keeps zero and negative rates out; upper bound is 1000 frames.
            get { return new PickerParamFramerate(0.01, 1000.0); }
        }

        /// <summary>
        /// Get min framerate
        /// </summary>
        public double MinFramerate
        {
            get { return _minFramerate; }
        }
        /// <summary>
        /// Get max framerate
        /// </summary>
        public double MaxFramerate
        {
            get { return _maxFramerate; }
        }

        /// <summary>
        /// Create PickerParamFramerate
        /// </summary>
        /// <param name="minFramerate">minFramerate</param>
        /// <param name="maxFramerate">maxFramerate</param>
        public PickerParamFramerate(double minFramerate, double maxFramerate)
        {
            _minFramerate = minFramerate;
            _maxFramerate = maxFramerate;
        }
    }
}
