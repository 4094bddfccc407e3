/*
 * Contract for a queue that serves one group identifier. It runs resource processors and reports
 * their counts. Enqueue returns a bool saying whether it took the item, and the queue raises
 * ShutdownComplete after a shutdown, which can be forced.
 */
using System;
using System.Collections.Generic;
using VideoOS.Platform.Util.Queue.Limits;

namespace VideoOS.Platform.Util.Queue
{
    internal interface IGroupQueue<TGroupIdentifier, TResourceIdentifier, TOutput>
    {
        TGroupIdentifier Identifier { get; }

        event EventHandler ShutdownComplete;

        bool Idle { get; }
        bool ShuttingDown { get; }
        int ActiveResourceProcessors { get; }
        int ResourceProcessors { get; }
        int IdleResourceProcessors { get; }
        int RequestsInQueue { get; }

        bool Shutdown(bool forceShutdown = false);
        void Start();

        bool Enqueue(IGroupedQueueItem<TGroupIdentifier, TResourceIdentifier, TOutput> item);
    }
}
