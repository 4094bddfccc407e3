using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using VideoOS.Common.Integration.Utility;

namespace VideoOS.Common.Integration
{
	/// <summary>
	/// This class provides basic message processing capabilities for messages added to a queue.
	/// The processing logic is defined through a delegate passed to the implementation.
	/// The processing is done asynchronously based on configuration of the settings of how many messages 
	/// should be processed at the same time.
	/// The implementation only supports one queue to process messages on.
	/// The default behavior is to process messages along the FIFO principle through this implementation
	/// </summary>
	/// <typeparam name="T">
	/// Type parameter representing the messages to queue and provide processing capabilities of</typeparam>
	public class MessageProcessorAsync<T> : IThreadPoolMessageProcessor<T>
	{
		/// <summary>
		/// Delegate method for processing of messages
		/// </summary>
		/// <param name="obj">The message to process.</param>
		public delegate Task ProcessDelegate(T obj);

		/// <summary>
		/// Defaults to 1 in the constructor, so messages are processed one at a time until raised.
		/// </summary>
		private int maxProcessingMessages;
		private ProcessDelegate processDelegate;

		/// <summary>
		/// Volatile so the unlocked fast-path checks in EnsureItemProcessing see updates from other
		/// threads.
		/// </summary>
		private volatile bool stopped = false;
		private volatile bool enabled = false;

		/// <summary>
		/// max processing messages at one time, at least 1
		/// </summary>
		public int MaxProcessingMessages
		{
			[System.Diagnostics.DebuggerStepThrough]
			get { return maxProcessingMessages; }
			[System.Diagnostics.DebuggerStepThrough]
			set
			{
				if (value <= 0)
				{
					throw new ArgumentOutOfRangeException("value", "Value must be greater than zero.");
				}
				maxProcessingMessages = value;
			}
		}

		/// <summary>
		/// Property that returns count of pending items to be processed if any.
		/// </summary>
		public int PendingItemsCount
		{
			get { return pendingItems.Count; }
		}

		/// <summary>
		/// Property that returns count of items to be processed if any as a snapshot.
		/// When querying this piece of information, no guarantees are given about the validity of the information when acted upon, 
		/// due to the asynchronous processing of items.
		/// </summary>
		public int ProcessingItemsCount
		{
			get { return processingItems.Count; }
		}


		/// <summary>
		/// Objects not processed yet
		/// </summary>
		internal LinkedList<T> PendingItems
		{
			get { return pendingItems; }
		}

		internal IEventTrace eventTracingObj = new EventTracer();
		private object internalSync = new object();
		private LinkedList<T> pendingItems = new LinkedList<T>();
		private List<LinkedListNode<T>> processingItems = new List<LinkedListNode<T>>();

		/// <summary>
		/// End-user-override constructor
		/// </summary>
		/// <param name="processDelegate">A function for processing of messages.</param>
		public MessageProcessorAsync(ProcessDelegate processDelegate)
		{
			maxProcessingMessages = 1;
			this.processDelegate = processDelegate;
		}

		/// <summary>
		/// End-user-override constructor, overloaded with trace functionality
		/// </summary>
		/// <param name="processDelegate">A function for processing of messages.</param>
		/// <param name="eventTracing">A class for tracing message processing.</param>
		public MessageProcessorAsync(ProcessDelegate processDelegate, IEventTrace eventTracing)
			:this(processDelegate)
		{
			eventTracingObj = eventTracing;
		}

		/// <summary>
		/// Public method for starting and setting total processing state of the implemented instance.
		/// If the startup state is false, there will be no processing of messages going on
		/// </summary>
		/// <param name="enable">A boolean value for determining the start state of the instance.</param>
		public void Start(bool enable)
		{
			if (enable)
			{
				EnableProcessing(enable);
			}
		}

		/// <summary>
		/// Public method for stopping all processing through the implementation.
		/// <remarks>When the method returns all pending messages will be dismissed</remarks>
		/// <remarks>When the method returns after having been used, the implementation is no longer able to do any processing</remarks>
		/// </summary>
		public void Stop()
		{
			// Stop is final: queueing is ignored afterwards and EnableProcessing cannot restart
			// it. Messages already handed to workers still run to completion.
			lock (internalSync)
			{
				stopped = true;
				pendingItems.Clear();
			}
		}

		/// <summary>
		/// Public method for enabling or disabling the processing of messages
		/// </summary>
		/// <param name="enable">A boolean value determining the state of the processing. True means processing, false means no processing</param>
		public void EnableProcessing(bool enable)
		{
			lock (internalSync)
			{
				// Set under the lock so a concurrent Stop cannot be overtaken by a late enable.
				enabled = enable;

				// check stopped here to avoid double locking but make sure items are not processed if stopped on another thread
				if (stopped)
					return;
			}

			EnsureItemProcessing();
		}

		/// <summary>
		/// Public method for queuing a message to be processed by the implementing instance
		/// </summary>
		/// <param name="message">An object of type T that represents the message to be processed</param>
		public void QueueMessage(T message)
		{

			lock (internalSync)
			{
				// Messages queued after Stop are silently discarded.
				if (stopped)
					return;
				pendingItems.AddLast(message);
				eventTracingObj.Trace("Pending Queue size is {0}", PendingItemsCount);
			}
			EnsureItemProcessing();
		}

		/// <summary>
		/// Public method for queuing messages to be processed by the implementing instance
		/// </summary>
		/// <param name="messages">An array of objects of type T that represents the messages to be processed</param>
		public void QueueMessages(T[] messages)
		{
			// Null items inside the array are queued as given; only the array itself is checked.
			if (messages == null)
				throw new ArgumentNullException(nameof(messages));

			lock (internalSync)
			{
				if (stopped)
					return;
				foreach (T message in messages)
				{
					pendingItems.AddLast(message);
				}
			}
			EnsureItemProcessing();
		}

		/// <summary>
		/// Private method for calling code in order to process pending messages that are able to be processed 
		/// </summary>
		private void EnsureItemProcessing()
		{
			// check state to avoid double locking
			if (stopped || !enabled)
				return;

			List<LinkedListNode<T>> list = new List<LinkedListNode<T>>();
			lock (internalSync)
			{
				// Stops taking work once the concurrency limit is reached; a finishing worker
				// calls back here to pull the next message.
				if (processingItems.Count >= maxProcessingMessages)
					return;

				var node = pendingItems.First;

				while (node != null)
				{
					// check state each time for shutdown situation in connecting client while processing many messages
					if (stopped || !enabled)
						return;
					if (processingItems.Count >= maxProcessingMessages)
						break;

					// The override may remove several pending nodes and return a merged node, so
					// the loop re-reads First instead of following Next.
					node = ProcessMessage(node);

					processingItems.Add(node);
					list.Add(node);

					node = pendingItems.First;
				}
			}

			// Workers are started outside the lock so the delegate never runs while internalSync
			// is held.
			foreach (LinkedListNode<T> node in list)
			{
				Task.Run(() =>
				{
					ProcessItem(node);
				});
			}
		}

		internal virtual LinkedListNode<T> ProcessMessage(LinkedListNode<T> node)
		{
			pendingItems.Remove(node);
			return node;
		}

		/// <summary>
		/// Async void: any escaping exception (only OutOfMemoryException is rethrown) is raised on
		/// the thread pool and can terminate the process.
		/// </summary>
		private async void ProcessItem(object state)
		{
			// if throw exception while processing, check it's not the last chance to log exception and clean up
			// before the clr terminates the process

			LinkedListNode<T> node = state as LinkedListNode<T>;
			T item = node.Value;
			try
			{
				await processDelegate(item);
			}
			catch (OutOfMemoryException)
			{
				// need to rethrow
				throw;
			}
			catch (Exception)
			{ }

			// Removing the node frees one concurrency slot; the following call refills it from the
			// queue.
			lock (internalSync)
			{
				processingItems.Remove(node);
			}

			EnsureItemProcessing();
		}
	}
}
