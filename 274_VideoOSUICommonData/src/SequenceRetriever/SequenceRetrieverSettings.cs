using System;

namespace VideoOS.UI.Common.Data.SequenceRetriever
{
    public class SequenceRetrieverSettings
    {
        /// <summary>
        /// The defaults load at least 20 sequences a camera at a time, look at most one day away
        /// for them, and load at least one hour at a time when moving by time intervals.
        /// </summary>
        public SequenceRetrieverSettings(
            int minLoadCountSequencesOnly = 20,
            TimeSpan? retrieverMaxLoadTimeSpan = null,
            TimeSpan? minLoadTimeSlicingOnly = null)
        {
            MinLoadCountSequencesOnly = minLoadCountSequencesOnly;
            RetrieverMaxLoadTimeSpan = retrieverMaxLoadTimeSpan ?? TimeSpan.FromDays(1);
            MinLoadTimeSlicingOnly = minLoadTimeSlicingOnly ?? TimeSpan.FromHours(1);
        }

        /// <summary>The least number of sequences loaded a camera when moving by sequences.</summary>
        public int MinLoadCountSequencesOnly { get; }

        /// <summary>How far from the cursor a load looks for sequences.</summary>
        public TimeSpan RetrieverMaxLoadTimeSpan { get; }

        /// <summary>The least time span loaded a camera when moving by time intervals.</summary>
        public TimeSpan MinLoadTimeSlicingOnly { get; }
    }
}
