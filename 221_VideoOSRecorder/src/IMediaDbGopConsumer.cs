/*
 * Contract for a consumer fed frame groups with an expected recording fps and keyframe interval.
 * It can break the sequence at a new commit time, clear its prebuffer, apply pending configuration
 * updates and report recording statistics.
 */
using System;

using VideoOS.Common.Integration.Media;
using VideoOS.Recorder.ObjectModel;

namespace VideoOS.Recorder
{
    /// <summary>
    /// Interface for consuming GOPs
    /// </summary>
    internal interface IMediaDbGopConsumer
    {
        void CheckForAndApplyConfigUpdates();
        void PutFrameGroup(IFrameGroup frameGroup, double expectedRecordingFps, double keyframeInterval);
        void BreakSequence(DateTime newCommitTime);
        void ClearPrebuffer();

        PipelineRecordingStatistics RecordingStatistics { get; }
    }
}
