/*
 * Gives the last frame timestamp through an out parameter in the bool-returning try pattern.
 */
using System;

namespace VideoOS.Recorder.ObjectModel
{
    internal interface IMediaStreamProcessor
    {
        bool GetLastFrameTimestamp(out DateTime timeStamp);
    }
}
