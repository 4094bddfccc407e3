/*
 * Queue items can be cancelled through ICancelable, and each carries a settable Input along with
 * its resource identifier.
 */
namespace VideoOS.Platform.Util.Queue
{
    /// <summary>
    /// This is the queueing package that the queue uses internally.
    /// </summary>
    internal interface IGroupedQueueItem<TGroupIdentifier, TResourceIdentifier, TOutput> : ICancelable
    {
        IGroupedQueueInput<TGroupIdentifier, TResourceIdentifier, TOutput> Input { get; set; }

        TResourceIdentifier ResourceIdentifier { get; }
    }
}
