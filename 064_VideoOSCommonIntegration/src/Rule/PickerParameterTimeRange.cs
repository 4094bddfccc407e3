namespace VideoOS.Common.Integration.Rule
{
    /// <summary>
    /// Picker parameters for TimeRange
    /// </summary>
    public class PickerParameterTimeRange : PickerParameterBase
    {
        /// <summary>
        /// Gets a TimeRange picker of the type select TimeRange from metadata
        /// </summary>
        /// <returns></returns>
        public static PickerParameterTimeRange TimeRangeFromMetadata()
        {
            // This is the only factory, and it always asks for the time range to be taken from
            // metadata.
            return new PickerParameterTimeRange(true);
        }

        /// <summary>
        /// A value indicating whether the picker should accept pulling a value from metadata
        /// </summary>
        public bool UseTimeRangeFromMetadata { get; private set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="PickerParameterTimeRange"/> class.
        /// </summary>
        /// <param name="useTimeRangeFromMetadata">if set to <c>true</c> [use timerange from metadata].</param>
        public PickerParameterTimeRange(bool useTimeRangeFromMetadata)
        {
            // Passing false through the constructor gives a picker that does not accept a metadata
            // value.
            UseTimeRangeFromMetadata = useTimeRangeFromMetadata;
        }
    }
}
