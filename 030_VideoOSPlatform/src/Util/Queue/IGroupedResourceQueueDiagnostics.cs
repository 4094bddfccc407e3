/*
 * Read-only diagnostics for a grouped resource queue. The Max properties give its limits, as
 * counts or as idle milliseconds before cleanup, and the rest give current counts of requests,
 * group queues and processors.
 */
using System.Collections.Generic;

namespace VideoOS.Platform.Util.Queue
{
    internal interface IGroupedResourceQueueDiagnostics
    {
        int MaxConcurrentGroupQueues { get; }
        int MaxConcurrentProcessorsInGroupQueue { get; }
        int MaxConcurrentRequests { get; }
        int MaxIdleTimeMillisBeforeResourceProcessorCleanup { get; }
        int MaxIdleTimeMillisBeforeGroupQueueCleanup { get; }

        int ConcurrentRequests { get; }

        int ActiveGroupQueues { get; }
        int ActiveResourceProcessors { get; }
        int IdleResourceProcessors { get; }
        int ResourceProcessors { get; }
        int RequestsInQueue { get; }
    }
}
