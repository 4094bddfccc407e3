/*
 * Dispatches inputs to per-group queues. Enqueue wraps an input in a cancelable item on a
 * top-level queue, and a consumer task started by the constructor moves each item into the
 * GroupQueue for its group identifier. Group queues are created up to MaxConcurrentGroupQueues.
 * When none is available, the consumer asks an idle group queue to shut down, waits and retries,
 * and otherwise requeues the item. All group queues share one LimitManager; Dispose stops the
 * consumer, force-shuts every group queue and disposes that LimitManager.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using VideoOS.Platform.Util.Queue.Limits;

namespace VideoOS.Platform.Util.Queue
{
	internal class GroupedResourceQueue<TInput, TGroupIdentifier, TResourceIdentifier, TOutput> : IDisposable where TInput : IGroupedQueueInput<TGroupIdentifier, TResourceIdentifier, TOutput>
	{
		protected bool _started;
		private readonly IGroupQueueFactory<TGroupIdentifier, TResourceIdentifier, TOutput> _groupQueueFactory;
		private readonly LimitManager _limitManager;

		internal GroupedResourceQueue(IResourceProcessorFactory<TInput, TGroupIdentifier, TResourceIdentifier, TOutput> resourceProcessorFactory, int maxConcurrentGroupQueues, int maxConcurrentProcessorsInGroupQueue, int maxConcurrentRequests, int maxIdleTimeMillisBeforeGroupQueueCleanup, int maxIdleTimeMillisBeforeResourceProcessorCleanup) : this(
			new DefaultGroupQueueFactory<TInput, TGroupIdentifier, TResourceIdentifier, TOutput>(resourceProcessorFactory), new ConfiguredLimits(maxConcurrentGroupQueues, maxConcurrentProcessorsInGroupQueue, maxConcurrentRequests, maxIdleTimeMillisBeforeGroupQueueCleanup, maxIdleTimeMillisBeforeResourceProcessorCleanup))
		{
		}

		internal GroupedResourceQueue(IGroupQueueFactory<TGroupIdentifier, TResourceIdentifier, TOutput> groupQueueFactory, ConfiguredLimits configuredLimits, LimitManager limitManager = null)
		{
			_groupQueueFactory = groupQueueFactory;
			// When a LimitManager is supplied, configuredLimits is ignored and all limits are read
			// from the manager.
			_limitManager = limitManager ?? new LimitManager(configuredLimits);
			StartQueue();
		}

		protected readonly Dictionary<TGroupIdentifier, IGroupQueue<TGroupIdentifier, TResourceIdentifier, TOutput>> _groupQueues = new Dictionary<TGroupIdentifier, IGroupQueue<TGroupIdentifier, TResourceIdentifier, TOutput>>();
		protected readonly AutoResetEvent _groupQueueShutdownEvent = new AutoResetEvent(false);
		protected readonly AutoResetEvent _queueShutdownEvent = new AutoResetEvent(false);
		private readonly ConcurrentQueueSlim<IGroupedQueueItem<TGroupIdentifier, TResourceIdentifier, TOutput>> _queue = new ConcurrentQueueSlim<IGroupedQueueItem<TGroupIdentifier, TResourceIdentifier, TOutput>>();
		private readonly CancellationTokenSource _disposedCancellationTokenSource = new CancellationTokenSource();

		private void StartQueue()
		{
			Task.Factory.StartNew(QueueConsumer, CancellationToken.None, TaskCreationOptions.LongRunning, TaskScheduler.Default);
			_started = true;
		}

		protected virtual void OnBeforeProcessingItem()
		{
		}

		protected virtual void OnStartProcessingItem()
		{
		}

		protected virtual void OnItemProcessed()
		{
		}

		/// <summary>
		/// Runs until ProcessQueueItem throws. After Dispose cancels the token and disposes its
		/// source, reading Token throws ObjectDisposedException, so either exception ends the loop;
		/// the finally block releases Dispose, which waits for it.
		/// </summary>
		internal void QueueConsumer()
		{
			try
			{
				while (true)
				{
					ProcessQueueItem();
				}
			}
			catch (ArgumentNullException)
			{
				//queue stopped
			}
			catch (ObjectDisposedException)
			{
				//disposed
			}
			catch (OperationCanceledException)
			{
				// Disposed
			}
			finally
			{
				_queueShutdownEvent.Set();
			}
		}

		private void ProcessQueueItem()
		{
			_disposedCancellationTokenSource.Token.ThrowIfCancellationRequested();
			// The short 20 ms wait returns regularly, so the cancellation check above runs even
			// when nothing is queued.
			var queueItem = _queue.Dequeue(20);
			if (queueItem == null)
				return;

			OnBeforeProcessingItem();

			if (queueItem.Canceled)
			{
				// request was cancelled in queue
				return;
			}

			OnStartProcessingItem();

			var groupQueue = GetOrCreateGroupQueue(queueItem.Input);
			if (groupQueue == null)
			{
				IGroupQueue<TGroupIdentifier, TResourceIdentifier, TOutput> idleGroupQueue;
				lock (_groupQueues)
				{
					// No group queue available, try to shutdown an idle group queue
					idleGroupQueue = _groupQueues.Values.FirstOrDefault(g => g.Idle);
				}

				if (idleGroupQueue != null)
				{
					// An unforced Shutdown succeeds only for a queue that is still idle. The wait
					// lasts until a group queue's ShutdownComplete handler has removed it, after
					// which a new queue fits under the limit.
					if (idleGroupQueue.Shutdown())
					{
						_groupQueueShutdownEvent.WaitOne();
						// Retry return group queue
						groupQueue = GetOrCreateGroupQueue(queueItem.Input);
					}
				}

				if (groupQueue == null)
				{
					// No group queue available, reschedule
					if (!_queue.IsStopped)
					{
						_queue.Enqueue(queueItem);
					}
					return;
				}
			}

			// Refused items go back to the top-level queue, where canceled ones are dropped on the
			// next pass.
			if (!groupQueue.Enqueue(queueItem))
			{
				_queue.Enqueue(queueItem);
			}
			OnItemProcessed();
		}

		/// <summary>
		/// Returns null while the existing queue is shutting down, so items wait until its
		/// ShutdownComplete removes it and a fresh queue is created. Also returns null when
		/// MaxConcurrentGroupQueues is reached. New queues are subscribed and started before being
		/// registered.
		/// </summary>
		internal IGroupQueue<TGroupIdentifier, TResourceIdentifier, TOutput> GetOrCreateGroupQueue(IGroupedQueueInput<TGroupIdentifier, TResourceIdentifier, TOutput> item)
		{
			lock (_groupQueues)
			{
				var identifier = item.GroupIdentifier;
				if (_groupQueues.TryGetValue(identifier, out var groupQueue))
				{
					return groupQueue.ShuttingDown ? null : groupQueue;
				}
				if (_groupQueues.Count >= _limitManager.ConfiguredLimits.MaxConcurrentGroupQueues)
				{
					return null;
				}
				groupQueue = _groupQueueFactory.Create(identifier, _limitManager);
				groupQueue.ShutdownComplete += GroupQueue_ShutdownComplete;
				groupQueue.Start();
				_groupQueues[identifier] = groupQueue;
				return groupQueue;
			}
		}

		private void GroupQueue_ShutdownComplete(object sender, EventArgs e)
		{
			if (!(sender is IGroupQueue<TGroupIdentifier, TResourceIdentifier, TOutput> groupQueue))
				return;

			lock (_groupQueues)
			{
				groupQueue.ShutdownComplete -= GroupQueue_ShutdownComplete;
				// Removes the entry only if it still maps to this instance. Clear removes entries
				// before shutting them down, so a new queue for the same identifier may already be
				// registered.
				if (_groupQueues.TryGetValue(groupQueue.Identifier, out var current) && ReferenceEquals(current, groupQueue))
				{
					_groupQueues.Remove(groupQueue.Identifier);
				}
				// Checked under the same lock that Dispose holds while disposing the event, so the
				// event is never set after disposal.
				if (!_disposed)
				{
					_groupQueueShutdownEvent.Set();
				}
			}
			if (groupQueue is IDisposable disposable)
			{
				disposable.Dispose();
			}
		}

		internal ICancelable Enqueue(TInput input)
		{
			// The caller can cancel the item through the returned ICancelable; each stage then
			// skips it.
			var queueItem = new GroupedQueueItem<TGroupIdentifier, TResourceIdentifier, TOutput>(input);
			_queue.Enqueue(queueItem);
			return queueItem;
		}

		internal void Clear()
		{
			lock (_groupQueues)
			{
				// Iterates a copy of the keys because entries are removed inside the loop; each
				// queue is removed before its forced shutdown.
				foreach (var groupQueue in new List<TGroupIdentifier>(_groupQueues.Keys))
				{
					var queue = _groupQueues[groupQueue];
					_groupQueues.Remove(groupQueue);
					queue.Shutdown(true);
				}
			}
		}

		#region Dispose

		private bool _disposed;
		private readonly object _disposedLock = new object();

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		protected virtual void Dispose(bool disposing)
		{
			if (_disposed || !disposing)
				return;

			lock (_disposedLock)
			{
				if (_disposed)
					return;
				_disposed = true;
			}

			// Order matters: stopping the queue and cancelling the token end the consumer, which
			// must signal _queueShutdownEvent before Clear shuts down the group queues and the
			// shared LimitManager is disposed.
			_queue.Stop();

			_disposedCancellationTokenSource.Cancel();
			_disposedCancellationTokenSource.Dispose();
			
			if (_started)
			{
				_queueShutdownEvent.WaitOne();
			}
			Clear();
			_queueShutdownEvent.Dispose();
			lock (_groupQueues)
			{
				_groupQueueShutdownEvent.Dispose();
			}
			_limitManager.Dispose();
		}

		#endregion Dispose

		/// <summary>
		/// Each read builds a new snapshot of the limits and current counts.
		/// </summary>
		public IGroupedResourceQueueDiagnostics Diagnostics => new GroupedResourceQueueDiagnostics(this);

		private class GroupedResourceQueueDiagnostics : IGroupedResourceQueueDiagnostics
		{
			public int MaxConcurrentGroupQueues { get; }
			public int MaxConcurrentProcessorsInGroupQueue { get; }
			public int MaxConcurrentRequests { get; }
			public int MaxIdleTimeMillisBeforeResourceProcessorCleanup { get; }
			public int MaxIdleTimeMillisBeforeGroupQueueCleanup { get; }
			public int ConcurrentRequests { get; }
			public int ActiveGroupQueues { get; }
			public int ActiveResourceProcessors { get; }
			public int IdleResourceProcessors { get; }
			public int ResourceProcessors { get; }
			public int RequestsInQueue { get; }

			public GroupedResourceQueueDiagnostics(GroupedResourceQueue<TInput, TGroupIdentifier, TResourceIdentifier, TOutput> queue)
			{
				this.MaxConcurrentGroupQueues = queue._limitManager.ConfiguredLimits.MaxConcurrentGroupQueues;
				this.MaxConcurrentProcessorsInGroupQueue = queue._limitManager.ConfiguredLimits.MaxConcurrentProcessorsInGroupQueue;
				this.MaxConcurrentRequests = queue._limitManager.ConfiguredLimits.MaxConcurrentRequests;
				this.MaxIdleTimeMillisBeforeResourceProcessorCleanup = queue._limitManager.ConfiguredLimits.MaxIdleTimeMillisBeforeResourceProcessorCleanup;
				this.MaxIdleTimeMillisBeforeGroupQueueCleanup = queue._limitManager.ConfiguredLimits.MaxIdleTimeMillisBeforeGroupQueueCleanup;

				this.ConcurrentRequests = queue._limitManager.ConcurrentRequests;
				this.ActiveGroupQueues = queue._groupQueues.Count;
				List<IGroupQueue<TGroupIdentifier, TResourceIdentifier, TOutput>> groupQueues;
				lock (queue._groupQueues)
				{
					groupQueues = new List<IGroupQueue<TGroupIdentifier, TResourceIdentifier, TOutput>>(queue._groupQueues.Values);
				}
				this.ActiveResourceProcessors = groupQueues.Sum(r => r.ActiveResourceProcessors);
				this.IdleResourceProcessors = groupQueues.Sum(r => r.IdleResourceProcessors);
				this.ResourceProcessors = groupQueues.Sum(r => r.ResourceProcessors);
				// Counts items waiting in the top-level queue and in every group queue.
				this.RequestsInQueue = queue._queue.Count + groupQueues.Sum(g => g.RequestsInQueue);
			}
		}
	}
}
