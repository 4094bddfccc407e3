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

        List<SequenceEntry> GetSequences(RequestMediaDataType mediaDataType, RequestMediaSearchCriteria mediaSearchCriteria, DateTime minTime, DateTime maxTime, int maxCount);
    }
}
