/*
 * Runs one group's requests on resource processors, bounded per group by
 * MaxConcurrentProcessorsInGroupQueue and across groups by the shared LimitManager. Start launches
 * QueueConsumer on its own task, and ProcessQueueItem then restarts an idle processor, creates one
 * through the factory, or requeues the item. Processor Done and ShutdownComplete events release
 * slots and wake the consumer. After Shutdown cancels the consumer's wait, the consumer drains the
 * queued items and shuts processors down as they become idle. It then raises ShutdownComplete and
 * sets _queueShutdownEvent, on which Dispose waits.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using VideoOS.Platform.Util.Queue.Limits;

namespace VideoOS.Platform.Util.Queue
{
	internal class GroupQueue<TInput, TGroupIdentifier, TResourceIdentifier, TOutput> : IGroupQueue<TGroupIdentifier, TResourceIdentifier, TOutput>, IDisposable where TInput : IGroupedQueueInput<TGroupIdentifier, TResourceIdentifier, TOutput>
	{
		public event EventHandler ShutdownComplete;
		public TGroupIdentifier Identifier { get; }

		private readonly IResourceProcessorFactory<TInput, TGroupIdentifier, TResourceIdentifier, TOutput> _resourceProcessorFactory;
		private readonly LimitManager _limitManager;
		private bool _started;
		private bool _shutdown;
		private bool _shutdownRequested;

		public GroupQueue(IResourceProcessorFactory<TInput, TGroupIdentifier, TResourceIdentifier, TOutput> resourceProcessorFactory, TGroupIdentifier identifier, LimitManager limitManager)
		{
			this._resourceProcessorFactory = resourceProcessorFactory;
			Identifier = identifier;
			this._limitManager = limitManager;
		}

		/// <summary>
		/// Dequeue waits up to the configured idle time and is cut short by the shutdown token. A
		/// null item also ends the loop and starts shutdown.
		/// </summary>
		internal void QueueConsumer()
		{
			try
			{
				while (true)
				{
					var queueItem = _queue.Dequeue(_limitManager.ConfiguredLimits.MaxIdleTimeMillisBeforeGroupQueueCleanup, _shutdownCancellationTokenSource.Token);
					if (queueItem == null)
						break;

					ProcessQueueItem(queueItem);
				}
			}
			catch (OperationCanceledException)
			{
				// Only cancellation requested by Shutdown is expected here; any other cancellation
				// is rethrown.
				if (!_shutdownCancellationTokenSource.IsCancellationRequested)
					throw;
			}
			OnBeforeShuttingDown();
			ShuttingDown = true;
			_queue.Stop();

			// Items still queued are processed rather than dropped before the processors are shut
			// down.
			foreach (var queueItem in _queue.Empty())
			{
				ProcessQueueItem(queueItem);
			}

			// Repeats until every processor has raised ShutdownComplete and been removed; busy
			// processors are shut down on a later pass once they are idle.
			while (ResourceProcessors > 0)
			{
				List<IResourceProcessor<TGroupIdentifier, TResourceIdentifier, TOutput>> idleProcessors;
				lock (_resourceProcessors)
				{
					idleProcessors = _resourceProcessors.Where(r => r.Idle).ToList();
				}

				foreach (var processor in idleProcessors)
				{
					if (!processor.ShuttingDown)
						processor.Shutdown(_shutdownRequested);
				}
				if (idleProcessors.Count > 0)
				{
					WaitForResourceProcessorToShutdown();
				}
			}

			_shutdown = true;
			// Raised on another task because the owner's handler disposes this queue, and Dispose
			// waits for _queueShutdownEvent, which is set only on the next line; raised inline,
			// this thread would wait on itself.
			Task.Factory.StartNew(() =>
			{
				ShutdownComplete?.Invoke(this, EventArgs.Empty);
			});
			_queueShutdownEvent.Set();
		}

		protected virtual void WaitForResourceProcessorToShutdown()
		{
			_resourceProcessorShutdownEvent.WaitOne();
		}

		/// <summary>
		/// Reset under the list lock before the capacity check, and set under the same lock by Done
		/// and ShutdownComplete, so a slot freed after the check still wakes the waiter.
		/// </summary>
		protected readonly ManualResetEventSlim _allowGroupQueueRequestNotification = new ManualResetEventSlim(true);
		protected readonly List<IResourceProcessor<TGroupIdentifier, TResourceIdentifier, TOutput>> _resourceProcessors = new List<IResourceProcessor<TGroupIdentifier, TResourceIdentifier, TOutput>>();
		private readonly ConcurrentQueueSlim<IGroupedQueueItem<TGroupIdentifier, TResourceIdentifier, TOutput>> _queue = new ConcurrentQueueSlim<IGroupedQueueItem<TGroupIdentifier, TResourceIdentifier, TOutput>>();
		private readonly AutoResetEvent _queueShutdownEvent = new AutoResetEvent(false);
		protected AutoResetEvent _resourceProcessorShutdownEvent;
		protected CancellationTokenSource _shutdownCancellationTokenSource;

		protected virtual void WaitForFreeResourceProcessor()
		{
			_allowGroupQueueRequestNotification.Wait();
		}

		protected virtual void OnBeforeShuttingDown()
		{
		}

		/// <summary>
		/// Once WaitForRequestToBeAllowed succeeds, the cancel and requeue paths call
		/// RequestProcessingDone here. An item handed to a processor gives its slot back through
		/// ResourceProcessor_Done instead.
		/// </summary>
		internal void ProcessQueueItem(IGroupedQueueItem<TGroupIdentifier, TResourceIdentifier, TOutput> queueItem)
		{
			if (queueItem.Canceled)
			{
				// request was cancelled in queue
				return;
			}

			bool resourceProcessorsFull;
			lock (_resourceProcessors)
			{
				_allowGroupQueueRequestNotification.Reset();
				resourceProcessorsFull = (ActiveResourceProcessors == _limitManager.ConfiguredLimits.MaxConcurrentProcessorsInGroupQueue);
			}

			if (resourceProcessorsFull)
			{
				WaitForFreeResourceProcessor();
			}
			// Waits for the limit shared by all group queues, retrying each time the LimitManager
			// signals.
			WaitForRequestToBeAllowed();

			if (queueItem.Canceled)
			{
				// request was cancelled in queue
				_limitManager.RequestProcessingDone();
				return;
			}

			if (TryFindIdleResourceProcessorOrCreateNew(queueItem, out var resourceProcessor, out var reset))
			{
				if (!resourceProcessor.Restart(queueItem, reset))
				{
					// ResourceProcssor shutdown before we could restart it
					if (!_queue.IsStopped)
					{
						_queue.Enqueue(queueItem);
					}
					_limitManager.RequestProcessingDone();
				}
			}
			else if (resourceProcessor != null)
			{
				resourceProcessor.Done += ResourceProcessor_Done;
				resourceProcessor.ShutdownComplete += ResourceProcessor_ShutdownComplete;
				resourceProcessor.Start();
			}
			else
			{
				_queue.Enqueue(queueItem);
				_limitManager.RequestProcessingDone();
			}
		}

		private void WaitForRequestToBeAllowed()
		{
			while (!_limitManager.AllowRequestToBeProcessed())
			{
				_limitManager.AllowRequestNotification.Wait();
			}
		}

		/// <summary>
		/// Returns true with an idle processor to restart, false with a new unstarted processor
		/// already in the list, or false with null when nothing can be reused or created.
		/// resetRequired is set only when an idle processor is taken from another resource.
		/// </summary>
		internal bool TryFindIdleResourceProcessorOrCreateNew(IGroupedQueueItem<TGroupIdentifier, TResourceIdentifier, TOutput> queueItem, out IResourceProcessor<TGroupIdentifier, TResourceIdentifier, TOutput> resourceProcessor, out bool resetRequired)
		{
			resourceProcessor = null;
			resetRequired = false;
			lock (_resourceProcessors)
			{
				// Same resource already in queue
				var activeResource = _resourceProcessors.FirstOrDefault(r => Equals(queueItem.Input.ResourceIdentifier, r.ActiveInput.ResourceIdentifier) && r.Idle);
				if (activeResource != null)
				{
					resourceProcessor = activeResource;
					return true;
				}

				if (_resourceProcessors.Count == _limitManager.ConfiguredLimits.MaxConcurrentProcessorsInGroupQueue && IdleResourceProcessors > 0)
				{
					// Picks the resource identifier shared by the fewest idle processors. With
					// idle processors for A, A and B, the groups are A(2) and B(1), so a B
					// processor is taken.
					var mostActiveIdentifier = _resourceProcessors.Where(r => r.Idle).GroupBy(r => r.ActiveInput.ResourceIdentifier).OrderBy(g => g.Count()).First().Key;
					resourceProcessor = _resourceProcessors.FirstOrDefault(r => Equals(mostActiveIdentifier, r.ActiveInput.ResourceIdentifier) && r.Idle);
					resetRequired = true;
					return resourceProcessor != null;
				}

				if (_resourceProcessors.Count < _limitManager.ConfiguredLimits.MaxConcurrentProcessorsInGroupQueue)
				{
					resourceProcessor = _resourceProcessorFactory.Invoke(queueItem, _limitManager);
					_resourceProcessors.Add(resourceProcessor);
				}
				return false;
			}
		}

		private void ResourceProcessor_ShutdownComplete(object sender, EventArgs e)
		{
			if (!(sender is IResourceProcessor<TGroupIdentifier, TResourceIdentifier, TOutput> resourceProcessor))
				return;

			// The list removal and both events wake the shutdown loop in QueueConsumer and any
			// consumer waiting for a free processor.
			resourceProcessor.Done -= ResourceProcessor_Done;
			resourceProcessor.ShutdownComplete -= ResourceProcessor_ShutdownComplete;
			lock (_resourceProcessors)
			{
				_resourceProcessors.Remove(resourceProcessor);
				_resourceProcessorShutdownEvent.Set();
				if (!_allowGroupQueueRequestNotification.IsSet)
				{
					_allowGroupQueueRequestNotification.Set();
				}
			}
			if (resourceProcessor is IDisposable disposable)
			{
				disposable.Dispose();
			}
		}

		private void ResourceProcessor_Done(object sender, EventArgs e)
		{
			if (!(sender is IResourceProcessor<TGroupIdentifier, TResourceIdentifier, TOutput>))
				return;

			// Gives back the shared request slot taken when the item was processed.
			_limitManager.RequestProcessingDone();
			lock (_resourceProcessors)
			{
				if (!_allowGroupQueueRequestNotification.IsSet)
				{
					_allowGroupQueueRequestNotification.Set();
				}
			}
		}

		#region Public interface

		#region Properties

		public bool Idle
		{
			get
			{
				lock (_resourceProcessors)
				{
					return _queue.Count == 0 && _resourceProcessors.All(r => r.Idle);
				}
			}
		}

		public bool ShuttingDown { get; private set; }

		public int ActiveResourceProcessors
		{
			get
			{
				List<IResourceProcessor<TGroupIdentifier, TResourceIdentifier, TOutput>> resourceProcessors;

				lock (_resourceProcessors)
				{
					resourceProcessors = new List<IResourceProcessor<TGroupIdentifier, TResourceIdentifier, TOutput>>(_resourceProcessors);
				}

				return resourceProcessors.Count(r => !r.Idle);
			}
		}

		public int IdleResourceProcessors
		{
			get
			{
				List<IResourceProcessor<TGroupIdentifier, TResourceIdentifier, TOutput>> resourceProcessors;

				lock (_resourceProcessors)
				{
					resourceProcessors = new List<IResourceProcessor<TGroupIdentifier, TResourceIdentifier, TOutput>>(_resourceProcessors);
				}

				return resourceProcessors.Count(r => r.Idle);
			}
		}

		public int ResourceProcessors
		{
			get
			{
				lock (_resourceProcessors)
				{
					return _resourceProcessors.Count;
				}
			}
		}

		public int RequestsInQueue => _queue.Count;

		#endregion

		/// <summary>
		/// Returns true only for the call that requests shutdown: never after shutdown completed,
		/// never twice unless forced, and unforced only when Idle. The checks repeat inside the
		/// lock for concurrent callers, and Cancel ends the consumer's Dequeue wait.
		/// </summary>
		public bool Shutdown(bool forceShutdown = false)
		{
			if (_shutdown)
				return false;

			if (!forceShutdown && _shutdownRequested)
			{
				return false;
			}

			lock (_resourceProcessors)
			{
				if (_shutdown)
					return false;

				if (!forceShutdown && _shutdownRequested)
				{
					return false;
				}

				if (forceShutdown || this.Idle)
				{
					_shutdownCancellationTokenSource?.Cancel();
					_shutdownRequested = true;
					return true;
				}
			}
			return false;
		}

		public void Start()
		{
			_resourceProcessorShutdownEvent = new AutoResetEvent(false);
			_shutdownCancellationTokenSource = new CancellationTokenSource();

			lock (_resourceProcessors)
			{
				if (_started)
					return;
				_started = true;
			}
			// LongRunning gives the blocking consumer a dedicated thread instead of a pool thread.
			Task.Factory.StartNew(QueueConsumer, CancellationToken.None, TaskCreationOptions.LongRunning, TaskScheduler.Default);
		}

		public bool Enqueue(IGroupedQueueItem<TGroupIdentifier, TResourceIdentifier, TOutput> item)
		{
			if (item == null)
			{
				throw new ArgumentNullException(nameof(item));
			}
			// Returns false for a canceled item or one the internal queue refuses; the owner then
			// requeues the item itself.
			return !item.Canceled && _queue.Enqueue(item);
		}

		#region Dispose

		private bool _disposed;
		private readonly object _disposedLock = new object();

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// Runs once: forces shutdown and, if the queue was started, blocks until the consumer has
		/// finished before disposing the wait handles.
		/// </summary>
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

			Shutdown(true);

			if (_started)
			{
				_queueShutdownEvent.WaitOne();
				_queueShutdownEvent.Dispose();
			}
			_resourceProcessorShutdownEvent?.Dispose();
			_shutdownCancellationTokenSource?.Dispose();
		}

		#endregion Dispose

		#endregion Public interface
	}
}
