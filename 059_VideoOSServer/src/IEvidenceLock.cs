/*
 * Declares two groups of timing settings: the wait times for an old-recorder check loop, and the
 * intervals plus a batch size for evidence lock size updates.
 */
using System;

namespace VideoOS.Server
{
    public interface IEvidenceLockOldRecorderConfig
    {
        TimeSpan WaitTimeAfterStartup { get; }
        TimeSpan WaitTimeInCheckLoop { get; }
    }

    public interface IEvidenceLockUpdateConfig
    {
        TimeSpan TimeBetweenUpdateAllSizes { get; }
        TimeSpan TimeBetweenUpdateOfUnknownSizes { get; }
        TimeSpan TimeBetweenBatches { get; }
        int BatchSize { get; }
        TimeSpan TimeBetweenEvidenceLocks { get; }
    }

}
