/*
 * Declares a disposable performance probe with two ways to use it: started, reset and finished by
 * hand (one Start overload can cancel the previous start), or started with a block to measure plus
 * an exit action.
 */
using System;
using System.Diagnostics;

namespace VideoOS.RemoteClient.Application.PerformanceCounters
{
    /// <summary>
    /// Implemented by <see cref="PerformanceProbeBase"/>.
    /// </summary>
    public interface IPerformanceProbe : IDisposable
    {
        bool Start();

        bool Start(bool cancelLastStart);

        void Reset();

        void Finish();

        void Start(Action methodBlockToMeasure, Action performanceExitAction);
    }
}
