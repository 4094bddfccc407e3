/*
 * Declares one internal member that reports the last frame timestamp through an out parameter.
 */
using System;

namespace VideoOS.Recorder.ObjectModel.Processors
{
    internal interface IMediaStreamProcessor
    {
        bool GetLastFrameTimestamp(out DateTime timeStamp);
    }
}
