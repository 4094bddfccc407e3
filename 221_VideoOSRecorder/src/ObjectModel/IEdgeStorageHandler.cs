/*
 * Contract for reading a time range of frames from one stream: open it with a stream id and start
 * and end times, pull frames one at a time, then close, stop or reset it.
 */
using System;
using VideoOS.Common.Integration.Definition;
using VideoOS.Common.Integration.Drivers;
using VideoOS.Platform.Primitives;

namespace VideoOS.Recorder.ObjectModel
{
    internal interface IEdgeStorageHandler
    {
        bool StopPending { get; }

        bool OpenStream(StreamHwid streamHwid, DateTime startTime, DateTime endTime);

        void CloseStream();

        bool StopAndWaitForRunningJob(int millisecondsTimeout);

        void Reset();

        ReadOnlySharedBuffer GetNextFrame();

        RetrieveStatus Status();
    }
}
