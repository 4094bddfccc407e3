/*
 * Sends queued messages one at a time from a background thread through a send delegate, with no
 * batching or retry. QueueMessage enqueues and pulses the worker, which waits without timeout
 * while the queue is empty; the queue also serves as the lock for the flags. Start launches the
 * worker, EnableSending toggles whether dequeued messages are sent or dropped, and Stop ends the
 * worker.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Diagnostics;

namespace VideoOS.Shared.Internal
{
    public class SimpleMessageSender<T>
    {
        private object _sendLock = new object();
        private volatile bool _stopped = false;
        private volatile bool _enabled = false;

        private Queue<T> _messageQueue = new Queue<T>();
        private SendDelegate _sendDelegate;
        private Thread _processingThread;

        public SimpleMessageSender(SendDelegate sendDelegate)
        {
            _sendDelegate = sendDelegate;
        }

        public void Start(bool enable)
        {
            if (_processingThread != null)
                throw new Exception("Processing thread is already started.");

            _processingThread = new Thread(SendMessageThread);
            _processingThread.IsBackground = true;
            _processingThread.Name = string.Format("SimpleMessageSender<{0}>-WorkThread", typeof(T).Name);
            _processingThread.Start();

            if (enable)
                EnableSending(true);
        }

        public void Stop()
        {
            lock (_messageQueue)
            {
                // Set under the lock so the worker, whether waiting or about to wait, sees it on
                // waking; it then exits without sending whatever is still queued.
                _stopped = true;
                Monitor.Pulse(_messageQueue);
            }

            if (_processingThread != null)
                _processingThread.Join();
            _processingThread = null;
        }

        public void QueueMessage(T message)
        {
            lock (_messageQueue)
            {
                // After Stop, new messages are dropped.
                if (_stopped)
                    return;

                _messageQueue.Enqueue(message);
                // Each enqueue wakes the worker, so messages are sent as soon as they arrive
                // rather than on an interval.
                Monitor.Pulse(_messageQueue);
            }
        }

        public void EnableSending(bool enable)
        {
            lock (_messageQueue)
            {
                if (_stopped)
                    return;

                // No pulse is needed: the flag is read only after a message has been dequeued.
                _enabled = enable;
            }
        }

        private void SendMessageThread()
        {
            while (true)
            {
                T message = default(T);
                lock (_messageQueue)
                {
                    // Stop takes precedence over queued messages, so the loop ends even if some
                    // remain.
                    if (_stopped)
                        break;

                    if (_messageQueue.Count == 0)
                    {
                        // Waits indefinitely; only QueueMessage and Stop pulse the queue.
                        Monitor.Wait(_messageQueue);
                        if (_stopped)
                            break;
                    }

                    if (_messageQueue.Count > 0)
                        message = _messageQueue.Dequeue();

                    // Disabling drops the dequeued message. If the queue was empty, message is
                    // default(T), which may be null, so its type name is read only when present.
                    if (!_enabled)
                    {
                        Trace.WriteLine(string.Format("SimpleMessageSender<{0}>: Sending is disabled, message is discarded ({1})", typeof(T).Name, message != null ? message.GetType().Name : "null"));
                        message = default(T);
                    }
                }

                // Sent outside the lock so a slow delegate does not block QueueMessage callers.
                ProcessMessage(message);
            }
        }

        /// <summary>
        /// Process given message (if any).
        /// This could be called by a new thread or in the context of the calling thread.
        /// </summary>
        /// <param name="message">Message to send to the server.  Can be null.</param>
        private void ProcessMessage(T message)
        {
            // Null covers both a dropped message and nothing dequeued.
            if (message != null)
            {
                Trace.WriteLine(string.Format("SimpleMessageSender<{0}>: Sending message to the server ({1})", typeof(T).Name, message.GetType().Name));

                // A false result is only logged; the message is not requeued.
                if (!_sendDelegate(message))
                {
                    Trace.WriteLine(string.Format("SimpleMessageSender<{0}>: Sending of message failed, message is discarded ({1})", typeof(T).Name, message.GetType().Name));
                }
            }
        }

        /// <summary>
        /// Returns true when the single message was delivered.
        /// </summary>
        public delegate bool SendDelegate(T obj);

    }
}
