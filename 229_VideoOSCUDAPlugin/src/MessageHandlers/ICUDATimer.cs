/*
 * Disposable timer with start, stop and reset; ResetIfDifferent takes a new TimeSpan and returns a
 * boolean.
 */
using System;

namespace VideoOS.CUDAPlugin.MessageHandlers
{
    public interface ICUDATimer : IDisposable
    {
        void Start();

        void Stop();

        void Reset();

        bool ResetIfDifferent(TimeSpan nextTime);
    }
}
