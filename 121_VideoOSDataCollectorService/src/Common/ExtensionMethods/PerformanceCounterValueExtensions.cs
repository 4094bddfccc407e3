/*
 * Shortens a counter value's instance name to its bracketed id when the name holds one; for
 * example, an extracted id 7 gives "[7]".
 */
using VideoOS.DataCollector.Service.Entities.DataCollection;

namespace VideoOS.DataCollector.Service.Common.ExtensionMethods
{
    public static class PerformanceCounterValueExtensions
    {
        public static PerformanceCounterValue FormatInstanceNameWithId(this PerformanceCounterValue performanceCounterValue)
        {
            // The value is changed in place and returned for chaining; names without an id stay as
            // they are.
            performanceCounterValue.InstanceName = PerformanceCounterInstance.InstanceNameContainsId(performanceCounterValue.InstanceName, out var id)
                                                       ? "[" + id + "]"
                                                       : performanceCounterValue.InstanceName;

            return performanceCounterValue;
        }
    }
}
