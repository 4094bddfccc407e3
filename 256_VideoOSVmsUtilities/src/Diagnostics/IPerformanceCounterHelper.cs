using System.Diagnostics;

namespace VideoOS.Vms.Utilities.Diagnostics
{
    /// <summary>
    /// Interface that holds the raw value of a <see cref="PerformanceCounter"/> and manages reading and writing it.
    /// </summary>
    public interface IPerformanceCounterHelper
    {
        /// <summary>
        /// The raw value of a performance counter
        /// </summary>
        long RawValue { get; set; }
    }
}
