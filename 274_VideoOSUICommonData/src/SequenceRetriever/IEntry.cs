using System;

namespace VideoOS.UI.Common.Data.SequenceRetriever
{
    /// <summary>
    /// Enrty within a sequence.
    /// </summary>
    public interface IEntry
    {
        /// <summary>
        /// The Device Id this entry came from.
        /// </summary>
        Guid DeviceId { get; }
        /// <summary>
        /// For video sequences - the time that recording was started.
        /// For generic event sequences - same as TimeTrigged- time of event.
        /// </summary>
        DateTime TimeBegin { get; }
        /// <summary>
        /// Time of event that triggered this sequence.
        /// </summary>
        DateTime TimeTrigged { get; }
        /// <summary>
        /// For video sequences - the time that recording was stopped.
        /// For generic event sequences - time of event.
        /// </summary>
        DateTime TimeEnd { get; }

        /// <summary>
        /// Check if the current entry matches the query entry
        /// which would mean it is the very same event
        /// </summary>
        /// <param name="entry"></param>
        /// <returns></returns>
        bool IsDuplicate(IEntry entry);
    }
}
