using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace VideoOS.Utilities.Collections
{
    /// <summary>
    /// A message queue which expose an async method to wait for one or more messages for a given amount of time or a minimum delay. This queue is thread-safe.
    /// </summary>
    /// <typeparam name="TMessage">Type of the messages which should be stored in the queue.</typeparam>
    public class LongPollingMessageQueue<TMessage>
    {
        /// <summary>
        /// <see cref="TaskCompletionSource{TResult}"/> which will resolve when new messages are added to the queue or the timeout expires. Only set when <see cref="DequeueAsync()"/> is in progress. Taken atomically with <see cref="Interlocked.Exchange{T}(ref T, T)"/> by whoever completes it.
        /// </summary>
        private TaskCompletionSource<TMessage[]> _tcs = null;
        private TimeSpan _timeout;
        private TimeSpan _minimumDelay;

        /// <summary>
        /// Messages wait here until a pending request is completed or the next dequeue call drains
        /// them; nothing ever bounds its size.
        /// </summary>
        private ConcurrentQueue<TMessage> _eventQueue = new ConcurrentQueue<TMessage>();
        
        /// <summary>
        /// Starts at MinValue so the first dequeue never waits for the minimum delay. It is set
        /// only when a dequeue returns at least one message, so empty timeouts do not push back the
        /// next delivery.
        /// </summary>
        private DateTime _lastDequeueTime = DateTime.MinValue;

        /// <summary>
        /// Create new instance of <see cref="LongPollingMessageQueue{TMessage}"/>.
        /// </summary>
        /// <param name="timeout">The timeout after which <see cref="DequeueAsync()"/> will finish with zero length array if no new messages are available.</param>
        /// <param name="minimumDelay">The minimum delay between two calls to <see cref="DequeueAsync()"/>.</param>
        public LongPollingMessageQueue(TimeSpan timeout, TimeSpan minimumDelay)
        {
            _timeout = timeout;
            _minimumDelay = minimumDelay;
        }

        /// <summary>
        /// Create new instance of <see cref="LongPollingMessageQueue{TMessage}"/>.
        /// </summary>
        public LongPollingMessageQueue()
            :this(TimeSpan.FromMinutes(1), TimeSpan.Zero)
        {
        }
        
        /// <summary>
        /// Add new message to the queue.
        /// </summary>
        /// <param name="newMessage">Message to be added.</param>
        public void Enqueue(TMessage newMessage)
        {
            bool wasHandled = false;
            // Inside the minimum delay the message is only queued; the pending request's timer
            // will later drain it together with anything else that arrives meanwhile.
            if (DateTime.UtcNow - _lastDequeueTime > _minimumDelay)
            {
                // If the minimum delay has passed since last dequeue and there is a pending request we can directly deliver this message.
                TaskCompletionSource<TMessage[]> tcs = Interlocked.Exchange(ref _tcs, null);
                if (tcs != null && !tcs.Task.IsCompleted)
                {
                    // Queued before draining so the result array always contains this message plus
                    // any earlier ones still waiting.
                    _eventQueue.Enqueue(newMessage);
                    tcs.TrySetResult(DequeueAllAvailable());
                    wasHandled = true;
                }
            }

            // Reached either inside the minimum delay or when no request is pending, so the
            // message waits for the next dequeue or timer.
            if (!wasHandled)
            {
                _eventQueue.Enqueue(newMessage);
            }
        }

        /// <summary>
        /// Gets all the new available messages asynchronously. This method will wait until one or more new messages become available, as specified by the timeouts, before returning the messages.
        /// </summary>
        /// <param name="timeout">The timeout to wait for at least one new message before completing.</param>
        /// <param name="minimumDelay">Minimum delay passed since previous <see cref="Enqueue(TMessage)"/> or <see cref="DequeueAsync()"/> before a new task resolves.</param>
        /// <returns>Task which can be awaited to get all available messages.</returns>
        public Task<TMessage[]> DequeueAsync(TimeSpan timeout, TimeSpan minimumDelay)
        {
            return DequeueAsync(timeout, minimumDelay, CancellationToken.None);
        }

        /// <summary>
        /// Gets all the new available messages asynchronously. This method will wait until one or more new messages become available, or the timout timespan has expired before returning the messages. If the <see cref="CancellationToken"/> is cancelled this method wil finish with 0-length array.
        /// </summary>
        /// <param name="timeout">The timeout to wait for at least one new message before completing.</param>
        /// <param name="minimumDelay">Minimum delay passed since previous <see cref="Enqueue(TMessage)"/> or <see cref="DequeueAsync()"/> before a new task resolves.</param>
        /// <param name="token"><see cref="CancellationToken"/> to allow for cancelling the pending asynchronous dequeue. If the token is cancelled while the task is waiting, the returned task will contain 0-length array.</param>
        /// <returns>Task which can be awaited to get all available messages.</returns>
        public Task<TMessage[]> DequeueAsync(TimeSpan timeout, TimeSpan minimumDelay, CancellationToken token)
        {
            // The delay passed here becomes the one Enqueue checks, so the most recent caller's
            // value governs immediate delivery.
            _minimumDelay = minimumDelay;

            // Only one request may be pending. A previous one is completed with an empty array so
            // its caller is not left waiting forever.
            TaskCompletionSource<TMessage[]> tcs = Interlocked.Exchange(ref _tcs, null);
            if(tcs != null)
            {
                tcs.TrySetResult(new TMessage[0]);
            }

            tcs = new TaskCompletionSource<TMessage[]>();
            Task<TMessage[]> dequeueTask = tcs.Task;

            // Create continuation to dispose the cancellation token registration.
            if (token != CancellationToken.None)
            {
                // Cancellation completes the task with an empty array rather than a cancelled
                // state, so awaiting callers never see an exception.
                CancellationTokenRegistration cancellationRegistration = token.Register(() =>
                {
                    Interlocked.CompareExchange(ref _tcs, null, tcs);
                    tcs.TrySetResult(new TMessage[0]);
                });
                Action<Task<TMessage[]>> disposeCancellationRegistration = (t) => { cancellationRegistration.Dispose(); };
                dequeueTask.ContinueWith(disposeCancellationRegistration);
            }

            // Runs synchronously so the last-dequeue time is updated before the awaiting caller
            // can call again. Empty results leave the time unchanged.
            dequeueTask.ContinueWith((t) =>
                                    {
                                        if (t.Result.Length != 0)
                                        {
                                            _lastDequeueTime = DateTime.UtcNow;
                                        }
                                    },
                                    TaskContinuationOptions.ExecuteSynchronously);

            // If not enough time passed since last dequeue set the expiration timer. (If not enough time passed since previous dequeue the queue must be empty now.)
            TimeSpan timeSinceLastDequeue = DateTime.UtcNow - _lastDequeueTime;
            // Too soon after the last delivery: the request is parked and the timer fires once the
            // delay has elapsed, e.g. delay 5 s and 2 s since the last delivery gives a 3 s timer.
            if (timeSinceLastDequeue < minimumDelay)
            {
                // Published before the timer starts so a timer with zero due time still finds it.
                _tcs = tcs;
                StartTimeoutTimer(minimumDelay - timeSinceLastDequeue, dequeueTask);
            }
            else
            {
                TMessage[] result = DequeueAllAvailable();
                if (result.Length != 0)
                {
                    // Synchronous completion instead of just calling DequeueAllAvailable as return value due to handling of _lastDequeueTime in the continuation.
                    tcs.SetResult(result);
                }
                else
                {
                    // Nothing available: park the request so Enqueue or the timeout timer
                    // completes it; on timeout the result may be empty.
                    Interlocked.Exchange(ref _tcs, tcs);
                    // A message enqueued while the request was being parked is taken back here.
                    if (!_eventQueue.IsEmpty && Interlocked.CompareExchange(ref _tcs, null, tcs) == tcs)
                    {
                        tcs.SetResult(DequeueAllAvailable());
                    }
                    else
                    {
                        StartTimeoutTimer(timeout, dequeueTask);
                    }
                }
            }
            return dequeueTask;
        }

        /// <summary>
        /// Gets all the new available messages asynchronously. This method will wait until one or more new messages become available, as specified by the <see cref="LongPollingMessageQueue(TimeSpan, TimeSpan)"/> constructor arguments, 
        /// or the timout timespan has expired before returning the messages.
        /// </summary>
        /// <returns>Task which can be awaited to get all available messages.</returns>
        public Task<TMessage[]> DequeueAsync()
        {
            return DequeueAsync(_timeout, _minimumDelay);
        }

        /// <summary>
        /// Dequeue all the new messages from the queue.
        /// </summary>
        /// <returns>array of messages</returns>
        private TMessage[] DequeueAllAvailable()
        {
            List<TMessage> result = new List<TMessage>();
            TMessage message;
            // Drains until empty; messages enqueued concurrently may land in this batch or the
            // next, never both.
            while (_eventQueue.TryDequeue(out message))
            {
                result.Add(message);
            }

            return result.ToArray();
        }

        private void StartTimeoutTimer(TimeSpan timeout, Task task)
        {
            Timer timeoutTimer = new Timer((_) =>
                                            {
                                                // Exchange ensures only one of timer, Enqueue or a
                                                // new DequeueAsync completes the source; if another
                                                // already took it, the timer does nothing.
                                                TaskCompletionSource<TMessage[]> tcs = Interlocked.Exchange(ref _tcs, null);
                                                tcs?.TrySetResult(DequeueAllAvailable());
                                            },
                                           null,
                                           timeout,
                                           TimeSpan.FromMilliseconds(-1));

            // Disposing after completion stops the timer whichever path finished the task, and
            // keeps the timer reachable until then.
            task.ContinueWith((t) => timeoutTimer.Dispose(), TaskContinuationOptions.ExecuteSynchronously);
        }
    }
}
