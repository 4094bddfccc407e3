/*
 * Web server performance counters: accepted and rejected connects, frame and byte rates for live
 * feeds and goto requests, GOP counting for goto, and a live-feed goto counter paired with a Base
 * counter.
 */
using VideoOS.Vms.Utilities.Diagnostics;

namespace VideoOS.Recorder.WebServer
{
    internal interface IWebserverPerformanceCounters
    {
        PerformanceCounterHelper ConnectsOk { get; }

        PerformanceCounterHelper ConnectsRejected { get; }

        PerformanceCounterHelper FpsLiveFeed { get; }

        PerformanceCounterHelper BpsLiveFeed { get; }

        PerformanceCounterHelper FpsHandleGoto { get; }

        PerformanceCounterHelper GopHandleGoto { get; }

        PerformanceCounterHelper BpsHandleGoto { get; }

        PerformanceCounterHelper LiveFeedHandleGoto { get; }

        PerformanceCounterHelper LiveFeedHandleGotoBase { get; }
    }
}
