/*
 * Delegate type that builds a resource processor from a queue item and a LimitManager; TInput is
 * constrained to the grouped input interface.
 */
using VideoOS.Platform.Util.Queue.Limits;

namespace VideoOS.Platform.Util.Queue
{
    internal delegate IResourceProcessor<TGroupIdentifier, TResourceIdentifier, TOutput> IResourceProcessorFactory<TInput, TGroupIdentifier, TResourceIdentifier, TOutput>(
        IGroupedQueueItem<TGroupIdentifier, TResourceIdentifier, TOutput> queueItem, LimitManager limitManager)
        where TInput : IGroupedQueueInput<TGroupIdentifier, TResourceIdentifier, TOutput>;
}
