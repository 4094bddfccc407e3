/*
 * Holds integer bounds for CPU, bandwidth and FPS limitation values, and the minimum differences
 * required between CPU and between bandwidth thresholds.
 */
namespace VideoOS.Mobile.Management
{
    /// <summary>
    /// Limits on the CPU/Bandwidth/Performancethresholds.
    /// </summary>
    public class PerformanceConstants
    {
        public const int MinValueBandwidth = 0;
        public const int MaxValueBandwidth = 2097151;
        public const int MinValueFps = 1;
        public const int MinValueCpu = 0;
        public const int MaxValueFps = 60;
        public const int MaxValueCpu = 90;
        public const int MinDifCPUThreshold = 10;
        public const int MinDifbandwidthThreshold = 1000;
    }
}
