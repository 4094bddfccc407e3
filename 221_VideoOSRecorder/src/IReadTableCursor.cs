/*
 * Declares a disposable cursor over records keyed by column id. It reports its current time and
 * reads one or more records, with optional previous and next time slices. Each move returns a
 * bool.
 */
using System;
using VideoOS.Database;
using VideoOS.Platform.Primitives;

namespace VideoOS.Recorder
{
    interface IReadTableCursor : IDisposable
    {
        DateTime GetCursorTime();

        IRecord GetRecord(Guid columnId);

        IRecord GetRecord(Guid columnId, out DateTimeSlice previous, out DateTimeSlice next);

        IRecord[] GetRecords(Guid[] columnIds);

        IRecord[] GetRecords(Guid[] columnIds, out DateTimeSlice previous, out DateTimeSlice next);
        
        DateTimeSlice GetTimeSlice(Guid columnId);
        bool MoveFirst(Guid columnId);
        bool MoveLast(Guid columnId);
        bool MoveNext(Guid columnId);
        bool MovePrevious(Guid columnId);
        /// <summary>
        /// Moves to a timestamp, with the search criteria deciding how that time is matched.
        /// </summary>
        bool MoveTo(Guid columnId, DateTime timeStamp, SearchCriteria searchCriteria);
    }
}
