using System;

namespace VideoOS.Platform.Data
{
    /// <summary>
    /// Shared information about PCM audio data.
    /// </summary>
    public interface IPcmAudioData : ISourceData
    {
        /// <summary>
        /// Duration of the audio data.
        /// </summary>
        TimeSpan Duration { get; }

        /// <summary>
        /// End time of the audio data.
        /// </summary>
        DateTime EndDateTime { get; }

        /// <summary>
        /// Settings of the PCM source.
        /// </summary>
        VideoOS.Platform.Util.IPcmSourceSettings PcmSourceSettings { get; }
    }
}
