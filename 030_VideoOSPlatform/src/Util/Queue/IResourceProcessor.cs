/*
 * Contract for a worker bound to one resource identifier. It exposes the item it is working on and
 * raises Done and ShutdownComplete. Restart hands it another queue item and says whether a reset
 * is required.
 */
using System;
using VideoOS.Platform.Util.Queue.Limits;

namespace VideoOS.Platform.Util.Queue
{
    internal interface IResourceProcessor<TGroupIdentifier, TResourceIdentifier, TOutput>
    {
        TResourceIdentifier Identifier { get; }

        event EventHandler Done;
        event EventHandler ShutdownComplete;

        IGroupedQueueItem<TGroupIdentifier, TResourceIdentifier, TOutput> ActiveInput { get; }

        bool Idle { get; }
        bool ShuttingDown { get; }

        void Start();
        bool Restart(IGroupedQueueItem<TGroupIdentifier, TResourceIdentifier, TOutput> otherQueueItem, bool resetRequired);

        bool Shutdown(bool forceShutdown);
    }
}
