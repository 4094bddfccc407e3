/*
 * Builds a GroupQueue for each group identifier from the resource processor factory given at
 * construction and the caller's LimitManager. The returned queue still has to be started, as
 * GetOrCreateGroupQueue does.
 */
using VideoOS.Platform.Util.Queue.Limits;

namespace VideoOS.Platform.Util.Queue
{
	internal class DefaultGroupQueueFactory<TInput, TGroupIdentifier, TResourceIdentifier, TOutput> : IGroupQueueFactory<TGroupIdentifier, TResourceIdentifier, TOutput> where TInput : IGroupedQueueInput<TGroupIdentifier, TResourceIdentifier, TOutput>
	{
		private readonly IResourceProcessorFactory<TInput, TGroupIdentifier, TResourceIdentifier, TOutput> _resourceProcessorFactory;

		public DefaultGroupQueueFactory(IResourceProcessorFactory<TInput, TGroupIdentifier, TResourceIdentifier, TOutput> resourceProcessorFactory)
		{
			this._resourceProcessorFactory = resourceProcessorFactory;
		}

		public IGroupQueue<TGroupIdentifier, TResourceIdentifier, TOutput> Create(TGroupIdentifier identifier, LimitManager limitManager)
		{
			return new GroupQueue<TInput, TGroupIdentifier, TResourceIdentifier, TOutput>(_resourceProcessorFactory, identifier, limitManager);
		}
	}
}
