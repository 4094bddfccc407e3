/*
 * Result of recording statistics: recorded frame rate as a rounded percentage of expected.
 */
namespace VideoOS.Recorder.ObjectModel
{
    internal sealed class PipelineRecordingStatisticsData
    {
        public long RecordedFpsPercent { get; }

        public PipelineRecordingStatisticsData(long recordedFpsPercent)
        {
            RecordedFpsPercent = recordedFpsPercent;
        }
    }
}
