/*
 * Bitrate, frame rate and average frame size; zeros until a calculation sets them.
 */
namespace VideoOS.Recorder.ObjectModel
{
    internal sealed class PipelineStatisticsData
    {
        public ulong BitsPerSecond { get; set; }
        public double FramesPerSecond { get; set; }
        public ulong AverageFrameSizeInBytes { get; set; }
    }
}
