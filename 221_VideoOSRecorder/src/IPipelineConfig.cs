using System;

namespace VideoOS.Recorder
{
    /// <summary>
    /// The interface for pipeline configurations
    /// </summary>
    public interface IPipelineConfig
    {
        /// <summary>
        /// Gets the maximum number of GOP frames
        /// </summary>
        int GopFrameCountLimit { get; }
        /// <summary>
        /// Gets the maximum number of GOP bytes
        /// </summary>
        int GopByteCountLimit { get; }
        /// <summary>
        /// Gets the maximum time span for a GOP
        /// </summary>
        TimeSpan GopTimeSpanLimit { get; }
        /// <summary>
        /// Gets the time span for an audio GOP
        /// </summary>
        TimeSpan AudioGopTimeSpan { get; }
        /// <summary>
        /// Gets the time span for a metadata GOP
        /// </summary>
        TimeSpan MetadataGopTimeSpan { get; }
        /// <summary>
        /// Gets the audio burst delay time
        /// </summary>
        TimeSpan AudioBurstDelay { get; }
        /// <summary>
        /// Gets the thread stack size of the live pipelines
        /// </summary>
        int LiveThreadMaxStackSize { get; }
        /// <summary>
        /// Gets the maximum number of frames in the queue
        /// </summary>
        int MaxFramesInQueue { get; }
        /// <summary>
        /// Gets the number of bytes in the process queue
        /// </summary>
        ulong MaxBytesInQueue { get; }
        /// <summary>
        /// Gets the thread stack size of the pipeline 2
        /// </summary>
        int ProcessingThreadMaxStackSize { get; }
        /// <summary>
        /// Gets the maximum time in pipeline 2
        /// </summary>
        TimeSpan MaxActiveTimePipeline2 { get; }
    }
}
