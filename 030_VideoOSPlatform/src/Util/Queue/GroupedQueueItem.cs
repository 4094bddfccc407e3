/*
 * Wraps one input as the unit passed from the top-level queue to a group queue, with a Canceled
 * flag that both queues check.
 */
namespace VideoOS.Platform.Util.Queue
{
	internal class GroupedQueueItem<TGroupIdentifier, TResourceIdentifier, TOutput> : IGroupedQueueItem<TGroupIdentifier, TResourceIdentifier, TOutput>, ICancelable
	{
		public IGroupedQueueInput<TGroupIdentifier, TResourceIdentifier, TOutput> Input { get; set; }
		public TResourceIdentifier ResourceIdentifier { get; }
		public bool Canceled { get; set; }

		public GroupedQueueItem(IGroupedQueueInput<TGroupIdentifier, TResourceIdentifier, TOutput> input)
		{
			this.Input = input;
			this.ResourceIdentifier = input.ResourceIdentifier;
		}
	}
}
