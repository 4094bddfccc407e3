/*
 * Cursor over recorded motion data. DataMoveTo positions it at a time under search criteria, and
 * CurrentData and CurrentTime read the current position. It is IDisposable.
 */
using System;
using VideoOS.Common.Integration;
using VideoOS.Platform.Primitives;

namespace VideoOS.Recorder.WebServer
{
    internal interface IMediaDbMotionUtil : IDisposable
    {
        ReadOnlySharedBuffer CurrentData { get; }

        DateTime CurrentTime { get; }

        bool DataMoveTo(DateTime dt, RequestMediaSearchCriteria mediaSearchCriteria);

        bool TimeWithinCurrentRecordingSequence(DateTime dateTime);
    }
}
