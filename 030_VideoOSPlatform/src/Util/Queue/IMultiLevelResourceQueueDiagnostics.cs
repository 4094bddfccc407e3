/*
 * Declares a settable cancel flag and a read-only diagnostics view of a multi-level resource
 * queue, reporting configured limits alongside live counts of requests and resource processors.
 */
using System.Collections.Generic;

namespace VideoOS.Platform.Util.Queue
{
    internal interface ICancelable
    {
        bool Canceled { get; set; }
    }

    internal interface IMultiLevelResourceQueueDiagnostics
    {
        int MaxConcurrentRequests { get; }
        int MaxIdleTimeMillisBeforeResourceProcessorCleanup { get; }
        int ConcurrentRequests { get; }
        int ActiveResourceProcessors { get; }
        int IdleResourceProcessors { get; }
        int ResourceProcessors { get; }
        int RequestsInQueue { get; }
    }
}
