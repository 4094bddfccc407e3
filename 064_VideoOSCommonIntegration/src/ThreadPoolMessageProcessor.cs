using System;
using System.Diagnostics;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace VideoOS.Common.Integration
{
    /// <summary>
    /// Local ThreadPool class that wraps native ThreadPool execution 
    /// Class is thread safe 
    /// </summary>
    public class ThreadPoolMessageProcessor<T> : IThreadPoolMessageProcessor<T>
    {
        /// <summary>
        /// Delegate instance being called when a message is able to be dequeued - ready for processing
        /// </summary>
        public delegate void ProcessDelegate(T obj);

        /// <summary>
        /// Limits how many messages run at once. It starts at 1, which means strictly sequential
        /// processing in queue order.
        /// </summary>
        public int MaxProcessingMessages
        {
            [DebuggerStepThrough]
            get { return maxProcessingMessages; }
            [DebuggerStepThrough]
            set
            {
                if (value <= 0)
                    throw (new ArgumentOutOfRangeException("value", "Value must be greater than zero."));

                maxProcessingMessages = value;
            }
        }
        private int maxProcessingMessages;
        public int PendingItemsCount { get { return pendingItems.Count; } }
        public int ProcessingItemsCount { get { return processingItems.Count; } }
        internal LinkedList<T> PendingItems { get { return pendingItems; } }
        internal IEventTrace eventTracingObj = new EventTracer();

        ProcessDelegate processDelegate;
        object internalSync = new object();
        LinkedList<T> pendingItems = new LinkedList<T>();
        List<LinkedListNode<T>> processingItems = new List<LinkedListNode<T>>();
        volatile bool stopped = false;
        /// <summary>
        /// Processing starts disabled. Messages queue up until EnableProcessing(true) or
        /// Start(true) is called.
        /// </summary>
        volatile bool enabled = false;

        /// <summary>
        /// Initializes a new instance of the <see cref="ThreadPoolMessageProcessor&lt;T&gt;"/> class.
        /// </summary>
        /// <param name="processDelegate">The delegate to be executed upon dequeue */execution</param>
        public ThreadPoolMessageProcessor(ProcessDelegate processDelegate)
        {
            this.maxProcessingMessages = 1;
            this.processDelegate = processDelegate;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ThreadPoolMessageProcessor&lt;T&gt;"/> class.
        /// </summary>
        /// <param name="processDelegate">The delegate to be executed upon dequeue */execution</param>
        /// <param name="eventTracing">Event tracing object</param>
        public ThreadPoolMessageProcessor(ProcessDelegate processDelegate, IEventTrace eventTracing)
            : this(processDelegate)
        {
            this.eventTracingObj = eventTracing;
        }

        /// <summary>
        /// Start the message processor to allow it to process messages. Does not need to be called in order to start using it.
        /// </summary>
        /// <param name="enable">a value indicating whether processing of messages should start or not.</param>
        public void Start(bool enable)
        {
            if (enable)
            {
                EnableProcessing(true);
            }
        }

        /// <summary>
        /// Stop and clear the message queue
        /// </summary>
        public void Stop()
        {
            lock (internalSync)
            {
                // Stop cannot be undone: every later queue call is ignored. Messages that are
                // already running still finish.
                stopped = true;
                pendingItems.Clear();
            }
        }

        /// <summary>
        /// Enable or disable the processing of messages. This allows you to manage a backlog in a single place rather than possibly having to keep it in many different components.
        /// </summary>
        /// <param name="enable">a value indicating whether processing of messages should start or not.</param>
        public void EnableProcessing(bool enable)
        {
            lock (internalSync)
            {
                // The enabled flag is recorded even after Stop; it just starts nothing.
                enabled = enable;

                if (stopped)
                    return;

                EnsureItemProcessing();
            }
        }

        /// <summary>
        /// Queue a message to be processed
        /// </summary>
        /// <param name="message">Message to be processed</param>
        public void QueueMessage(T message)
        {
            lock (internalSync)
            {
                if (stopped) 
                    return;
                
                this.pendingItems.AddLast(message);
                eventTracingObj.Trace("Pending Queue size is {0}", this.PendingItemsCount);

                EnsureItemProcessing();
            }
        }

        /// <summary>
        /// Queue messages to be processed
        /// </summary>
        /// <param name="messages">Multiple messages to be processed</param>
        public void QueueMessages(T[] messages)
        {
            if (messages == null)
                throw new ArgumentNullException("messages");

            lock (internalSync)
            {
                if (stopped) 
                    return;

                foreach (var message in messages)
                {
                    this.pendingItems.AddLast(message);
                }
                
                EnsureItemProcessing();
            }
        }

        /// <summary>
        /// Optionally overridden method in extended ThreadPoolProcessor classes, having capability of adding extra message processing layer before it is executed - ie bulking messages together
        /// </summary>
        /// <param name="node">Node for the message to process </param>
        /// <returns>processed node that can have bulked value </returns>
        internal virtual LinkedListNode<T> ProcessMessage(LinkedListNode<T> node)
        {
            //remove queued task from the waiting queue...
            pendingItems.Remove(node);
            return node;
        }

        /// <summary>
        /// Callers already hold internalSync, and the lock here is re-entrant. The loop starts
        /// tasks until the queue is empty or the limit is reached.
        /// </summary>
        private void EnsureItemProcessing()
        {
            if (stopped || !enabled)
                return;

            lock (internalSync)
            {
                LinkedListNode<T> node = pendingItems.First;
                while (node != null)
                {
                    if (stopped || !enabled)
                        return;

                    //no more parallel processing allowed
                    if (processingItems.Count >= maxProcessingMessages)
                        return;

                    // ProcessMessage must remove at least one item from pendingItems. Otherwise
                    // this loop would never end.
                    node = ProcessMessage(node);
                    processingItems.Add(node);

                    //will prolong processing but it gains on parallel processing
                    //probably more gains on generic tasks that are having different duration
                    LinkedListNode<T> workNode = node;
                    // LongRunning normally gives each message its own thread instead of a pool
                    // thread. The task is not observed.
                    Task.Factory.StartNew(() => ProcessItem(workNode), TaskCreationOptions.LongRunning);

                    node = pendingItems.First;
                }
            }
        }

        private void ProcessItem(LinkedListNode<T> node)
        {
            //find element value (message) in queue
            T message = node.Value;
            try
            {
                processDelegate(message);
            }
            catch (OutOfMemoryException)
            {
                // OutOfMemoryException is rethrown before the cleanup below, so that slot stays
                // counted as processing and the concurrency limit effectively drops by one.
                throw;
            }
            catch (Exception)
            {
            }

            lock (internalSync)
            {
                // Other exceptions are swallowed. After one item finishes, the next pending ones
                // are started in the same locked step.
                processingItems.Remove(node);
                EnsureItemProcessing();
            }
        }
    }    
}
