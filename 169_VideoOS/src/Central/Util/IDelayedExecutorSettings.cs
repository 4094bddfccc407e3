/*
 * Timing inputs for retrying: start time, total time budget, and pause between attempts.
 */
using System;

namespace VideoOS.Central.Util
{
    public interface IDelayedExecutorSettings
    {
        DateTime StartTimeUtc { get; }
        TimeSpan MaxDuration { get; }
        TimeSpan Delay { get; }
    }
}
