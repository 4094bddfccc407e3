using System;
using System.Collections.Generic;
using System.Threading;

namespace VideoOS.Common.Integration
{
    /// <summary>
    /// This class processes queued messages using the given delegate.
    /// Send will return immediatly and messages send using the delegate
    /// in a working thread. Note: Send returns immidiatly. 
    /// </summary>
    /// <typeparam name="T">the object type of the message</typeparam>
    public class SimpleMessageProcessor<T> : ISimpleMessageProcessor<T>
    {
        /// <summary>
        /// Delegate to used to process to process each message. 
        /// </summary>
        /// <param name="obj">the message</param>
        /// <returns>true if message processed successfully</returns>
        public delegate bool ProcessDelegate(T obj);

        /// <summary>
        /// Set under the lock in Stop but read by the worker; volatile keeps the reads outside the
        /// lock up to date.
        /// </summary>
        private volatile bool _stopped;
        private volatile bool _enabled;

        private readonly Queue<T> _messageQueue = new Queue<T>();
        private ProcessDelegate _processDelegate;
        private bool _ignoreSendErrors;

        private Thread _processingThread;

        /// <summary>
        /// Instantiate a message sender. The start method must be called
        /// before messages are sent.
        /// </summary>
        /// <param name="processDelegate">This delegate is invoked to process each message.</param>
        /// <param name="ignoreSendErrors">Set to true if send errors (from delegate) can be ignored. The processing thread will not pause if set</param>
        public SimpleMessageProcessor(ProcessDelegate processDelegate, bool ignoreSendErrors)
        {
            _processDelegate = processDelegate;
            _ignoreSendErrors = ignoreSendErrors;
        }

        /// <summary>
        /// Start the processing thread. 
        /// </summary>
        public void Start(bool enable)
        {
            if (_processingThread != null)
                throw new InvalidOperationException("Processing thread is already started.");

            _processingThread = new Thread(ProcessMessageThread, 256 * 1024);
            _processingThread.IsBackground = true;
            _processingThread.Name = string.Format(System.Globalization.CultureInfo.InvariantCulture, "SimpleMessageSender<{0}>-WorkThread", typeof(T).Name);
            _processingThread.Start();

            if (enable)
                EnableProcessing(true);
        }

        /// <summary>
        /// Stop the processing thread. 
        /// </summary>
        public void Stop()
        {
            lock (_messageQueue)
            {
                // The queue is cleared together with setting the flag, so pending messages are
                // discarded and not sent on shutdown.
                _stopped = true;
                _messageQueue.Clear();
                Monitor.Pulse(_messageQueue);
            }

            if (_processingThread != null)
                _processingThread.Join();
            _processingThread = null;
        }

        /// <summary>
        /// Call to queue a message for sending.
        /// </summary>
        /// <param name="message">Message to be put in the buffer.</param>
        public void QueueMessage(T message)
        {
            lock (_messageQueue)
            {
                if (_stopped)
                    return;

                _messageQueue.Enqueue(message);

                // Every enqueue wakes the worker, unlike the bundle processor, which waits for a
                // full batch.
                Monitor.Pulse(_messageQueue);
            }
        }

        /// <summary>
        /// Call to queue messages for sending.
        /// </summary>
        /// <param name="messages">Messages to be put in the buffer for sending.</param>
        public void QueueMessages(T[] messages)
        {
            if (messages == null)
                throw new ArgumentNullException("messages");

            lock (_messageQueue)
            {
                if (_stopped)
                    return;

                foreach (T m in messages)
                    _messageQueue.Enqueue(m);

                Monitor.Pulse(_messageQueue);
            }
        }

        /// <summary>
        /// If processing is disabled then messages are dropped with no further processing.
        /// </summary>
        /// <param name="enable"></param>
        public void EnableProcessing(bool enable)
        {
            lock (_messageQueue)
            {
                // After Stop, enable changes are ignored.
                if (_stopped)
                    return;
                _enabled = enable;
                if (enable)
                    Monitor.Pulse(_messageQueue);
            }
        }

        private void ProcessMessageThread()
        {
            try
            {
                bool validMessage = false;
                while (true)
                {
                    T message = default(T);
                    lock (_messageQueue)
                    {
                        if (_stopped)
                            return;
                        // The worker sleeps with no timeout until a pulse, so a queued message
                        // waits for the next pulse while processing is disabled.
                        if (_messageQueue.Count == 0 || !_enabled)
                        {
                            Monitor.Wait(_messageQueue);
                            if (_stopped)
                                return;
                        }

                        if (_enabled && _messageQueue.Count > 0)
                        {
                            // The message is peeked, not dequeued, so it stays first in line until
                            // the delegate succeeds or errors are ignored.
                            message = _messageQueue.Peek();
                            validMessage = true;
                        }
                        else
                        {
                            message = default(T);
                            validMessage = false;
                        }
                    }
                    // The delegate runs outside the lock, so producers are not blocked while it
                    // works.
                    if (_enabled && validMessage)
                    {
                        // When errors are not ignored, a failing message is retried once a second,
                        // and the messages behind it wait.
                        bool processed;
                        try
                        {
                            processed = _processDelegate(message);
                        }
                        catch (OutOfMemoryException)
                        {
                            throw;
                        }
                        catch (Exception ex)
                        {
                            System.Diagnostics.Trace.TraceError("{0}: message processing failed: {1}", Thread.CurrentThread.Name, ex);
                            processed = false;
                        }
                        if (processed || _ignoreSendErrors)
                        {
                            lock (_messageQueue)
                            {
                                // The count check guards against Stop having cleared the queue
                                // while the delegate ran.
                                if (_messageQueue.Count > 0)
                                    _messageQueue.Dequeue();
                            }
                        }
                        else
                            Thread.Sleep(1000);
                    }
                }
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception)
            {
            }
        }
    }
}
