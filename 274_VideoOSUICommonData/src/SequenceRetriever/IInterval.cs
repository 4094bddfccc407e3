using System;

namespace VideoOS.UI.Common.Data.SequenceRetriever
{
    /// <summary>
    /// Interval interface.
    /// </summary>
    public interface IInterval
    {
        /// <summary>
        /// Begin time in Interval.
        /// </summary>
        DateTime TimeBegin { get; }

        /// <summary>
        /// Trigger time in Interval.
        /// </summary>
        DateTime TimeTrigged { get; }

        /// <summary>
        /// End time in Interval.
        /// </summary>
        DateTime TimeEnd { get; }
    }
}
