using System;

namespace VideoOS.Common.Integration.Drivers
{
    /// <summary>
    /// The kind of sequences that a driver's media browser is asked for.
    /// </summary>
    public enum DriverRequestSequenceType
    {
        Recording,
        Motion,
        Sequence,
        TimeEvidence,
        RequestSequenceData = Recording,
        RequestSequenceMotion = Motion,
        Recordings = Recording,
        // The NorsaTix driver's names.
        RecordingSequence = Recording,
        MotionSequence = Motion
    }

    /// <summary>
    /// Browses the media that a device driver stores (edge storage), as the recording server's
    /// <see cref="Media.DriverMediaStorageReader"/> reads it.
    /// </summary>
    public interface IDriverMediaStorageReader : IDisposable
    {
        bool IsConnected { get; }

        bool MoveTo(DateTime dt, RequestMediaSearchCriteria mediaSearchCriteria);

        bool MoveFirst();

        bool MoveLast();

        bool MoveNext();

        bool MovePrevious();

        bool MoveNextSequence();

        bool MovePreviousSequence();

        DriverBrowseMediaResponse ReadMediaData();

        DriverSequenceEntry[] GetSequences(DriverRequestSequenceType requestSequenceType, DateTime dateTime, TimeSpan maxTimeBefore, int maxCountBefore, TimeSpan maxTimeAfter, int maxCountAfter);
    }
}
