/*
 * Creates the queue for one group identifier and hands it the LimitManager that is passed in.
 */
using VideoOS.Platform.Util.Queue.Limits;

namespace VideoOS.Platform.Util.Queue
{
    internal interface IGroupQueueFactory<TGroupIdentifier, TResourceIdentifier, TOutput>
    {
        IGroupQueue<TGroupIdentifier, TResourceIdentifier, TOutput> Create(TGroupIdentifier identifier,
                                                                                 LimitManager limitManager);
    }
}
