using System;
using System.Collections.Generic;

namespace VideoOS.Common.Integration.Media
{
    /// <summary>
    /// Reads the stored media of a device: moves through it, reads media and GOPs, and lists
    /// sequences.
    /// </summary>
    public interface IMediaStorageReader : IDisposable
    {
        bool Connected { get; }

        bool MoveTo(DateTime dt, RequestMediaSearchCriteria mediaSearchCriteria);

        bool MoveFirst();

        bool MoveLast();

        bool MoveNext();

        bool MovePrevious();

        bool MoveNextSequence();

        bool MovePreviousSequence();

        IMediaResponse ReadMediaData();

        GenericGop GetGop();

        /// <summary>
        /// The time of the oldest stored media; the current time where none is stored and the
        /// storage is reachable, else DateTime.MinValue.
        /// </summary>
        DateTime FindEarliestMediaTime();

        /// <summary>
        /// The track (by its definition) that later reads prefer where the storage holds several.
        /// </summary>
        void SetPreferredTrack(Guid trackDefinitionId);

        List<SequenceEntry> GetSequences(RequestMediaDataType mediaDataType, RequestMediaSearchCriteria mediaSearchCriteria, DateTime minTime, DateTime maxTime, int maxCount);
    }
}
