using System.Linq;

namespace VideoOS.Common.Integration.Rule
{
    /// <summary>
    /// Parameter for configuring, that it should have a TimeRange picker in the action
    /// </summary>
    public class PickerParamTimeRange : PickerParamBase
    {
        /// <summary>
        /// Creates an instance that takes the TimeRange from metadata
        /// </summary>
        /// <returns>Initialized class</returns>
        public static PickerParamTimeRange TimeRangeFromMetadata()
        {
            // Passing true means the range is read from metadata, so the user is not asked for
            // length and direction.
            return new PickerParamTimeRange(true);
        }

        /// <summary>
        /// Should the TimeRange be obtained directly from metadata or should the user only
        /// specify lenght and direction
        /// </summary>
        public bool UseTimeRangeFromMetadata { get; private set; }

        /// <summary>
        /// Constructor with specification of whether TimeRange should come from metadata or only specify the lenght and direction
        /// </summary>
        /// <param name="useTimeRangeFromMetadata"></param>
        public PickerParamTimeRange(bool useTimeRangeFromMetadata)
        {
            // Set once here; the private setter keeps the choice fixed after construction.
            UseTimeRangeFromMetadata = useTimeRangeFromMetadata;
        }
    }
}
