using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace VideoOS.Common.Utilities.Collections
{
    /// <summary>
    /// A thread safe message queue implementing a long polling asynchronous pattern.
    /// </summary>
    /// <typeparam name="TMessage">The type of messages.</typeparam>
    public class LongPollingMessageQueue<TMessage>
    {
        /// <summary>
        /// Messages wait here only while no reader is pending or the minimum gap since the last
        /// non-empty read has not passed.
        /// </summary>
        private ConcurrentQueue<TMessage> _eventQueue = new ConcurrentQueue<TMessage>();
        /// <summary>
        /// The single pending reader, or null. Every path that completes it first swaps it out with
        /// Interlocked.Exchange, so only one of Enqueue, the timer or a new DequeueAsync call can
        /// complete a given waiter.
        /// </summary>
        private TaskCompletionSource<TMessage[]> _tcs;
        private TimeSpan _timeout;
        private TimeSpan _minimumDelay;
        /// <summary>
        /// Starts at MinValue so the first read is never held back by the minimum delay.
        /// </summary>
        private DateTime _lastDequeueTime = DateTime.MinValue;

        /// <summary>
        /// Creates a new instance of <see cref="LongPollingMessageQueue{TMessage}"/>.
        /// </summary>
        /// <param name="timeout">
        /// Sets the default timeout for an asynchronous dequeue operation to time out.
        /// </param>
        /// <param name="minimumDelay">
        /// Sets the default minimum delay between two dequeue operations.
        /// </param>
        public LongPollingMessageQueue(TimeSpan timeout, TimeSpan minimumDelay)
        {
            _timeout = timeout;
            _minimumDelay = minimumDelay;
        }

        /// <summary>
        /// Creates a new instance of <see cref="LongPollingMessageQueue{TMessage}"/>.
        /// </summary>
        /// <remarks>
        /// The default values for timeout and minimum delay are 1 minute and 0 seconds respectively.
        /// <para/>
        /// For custom default values, use <see cref="LongPollingMessageQueue{TMessage}.LongPollingMessageQueue(TimeSpan, TimeSpan)"/>.
        /// </remarks>
        public LongPollingMessageQueue()
            : this(TimeSpan.FromMinutes(1), TimeSpan.Zero)
        { }

        /// <summary>
        /// Adds a new message either directly to a waiting dequeue
        /// operation or an internal message queue.
        /// </summary>
        /// <param name="newMessage">the new message to add.</param>
        public void Enqueue(TMessage newMessage)
        {
            bool give = false;
            // Inside the minimum gap the message is queued even when a reader waits; that reader's
            // timer later drains the queue.
            TimeSpan limit = (DateTime.UtcNow - _lastDequeueTime);
            if (limit > _minimumDelay)
            {
                var tcs = Interlocked.Exchange(ref _tcs, null);
                if (tcs != null)
                {
                    // The waiter was taken out of the field above, so no other path can complete
                    // it and SetResult cannot throw.
                    tcs.SetResult(new TMessage[] { newMessage });
                    give = true;
                }
            }

            if (!give)
            {
                _eventQueue.Enqueue(newMessage);
            }
        }

        /// <summary>
        /// Asynchronous dequeue operation for the message queue.
        /// </summary>
        /// <remarks>
        /// If there are any current messages available, they will be returned.
        /// <para/>
        /// If not, the function will wait until a message becomes available.
        /// After the message has been returned, the function will enforce a minimum delay 
        /// before returning the next message.
        /// </remarks>
        /// <param name="timeout">
        /// The maximum length of time to wait before returning the function synchronously.
        /// </param>
        /// <param name="minimumDelay">
        /// The minimum delay between two dequeue operations.
        /// </param>
        /// <returns>
        /// Returns an asynchronous task with a collection of zero or more <typeparamref name="TMessage"/>.
        /// </returns>
        public Task<TMessage[]> DequeueAsync(TimeSpan timeout, TimeSpan minimumDelay)
        {
            // Overwrites the shared default, so the parameterless overload reuses the delay of the
            // most recent call.
            _minimumDelay = minimumDelay;
            // A reader still pending is released with an empty array, so only one caller waits at
            // a time.
            var tcs = Interlocked.Exchange(ref _tcs, null);
            if (tcs != null)
            {
                tcs.TrySetResult(new TMessage[0]);
            }

            tcs = new TaskCompletionSource<TMessage[]>();
            var task = tcs.Task;
            // Only a non-empty result restarts the minimum gap; timeouts returning nothing do not.
            task.ContinueWith(t =>
            {
                if (t.Result.Length > 0)
                    _lastDequeueTime = DateTime.UtcNow;
            }, TaskContinuationOptions.ExecuteSynchronously);

            var limit = (DateTime.UtcNow - _lastDequeueTime);
            // Example: minimumDelay 2 s and last read 0.5 s ago gives a 1.5 s timer; any backlog
            // is returned when it fires.
            if (limit < minimumDelay)
            {
                _tcs = tcs;
                StartTimeoutTimer(minimumDelay - limit, task);
            }
            else
            {
                // Messages already queued are returned at once without arming a timer.
                var messages = DequeueAllAvailable();
                if (messages.Length > 0)
                {
                    tcs.SetResult(messages);
                }
                else
                {
                    Interlocked.Exchange(ref _tcs, tcs);
                    // A message enqueued while the waiter was being stored is taken back here.
                    if (!_eventQueue.IsEmpty && Interlocked.CompareExchange(ref _tcs, null, tcs) == tcs)
                    {
                        tcs.SetResult(DequeueAllAvailable());
                    }
                    else
                    {
                        StartTimeoutTimer(timeout, task);
                    }
                }
            }
            return task;
        }

        /// <summary>
        /// Asynchronous dequeue operation for the message queue.
        /// </summary>
        /// <remarks>
        /// If there are any current messages available, they will be returned.
        /// <para/>
        /// If not, the function will wait until a message becomes available.
        /// After the message has been returned, the function will enforce a minimum delay 
        /// before returning the next message.
        /// </remarks>
        /// <returns>
        /// Returns an asynchronous task with a collection of zero or more <typeparamref name="TMessage"/>.
        /// </returns>
        public Task<TMessage[]> DequeueAsync()
        {
            return DequeueAsync(_timeout, _minimumDelay);
        }

        private TMessage[] DequeueAllAvailable()
        {
            var list = new List<TMessage>();
            TMessage tmp;
            while (_eventQueue.TryDequeue(out tmp))
            {
                list.Add(tmp);
            }
            return list.ToArray();
        }

        /// <summary>
        /// A one-shot timer that completes the pending reader with whatever is queued, possibly an
        /// empty array.
        /// </summary>
        private void StartTimeoutTimer(TimeSpan timeout, Task task)
        {
            var timer = new Timer((_) =>
            {
                var tcs = Interlocked.Exchange(ref _tcs, null);
                if (tcs != null)
                {
                    tcs.TrySetResult(DequeueAllAvailable());
                }
            }, null, timeout, TimeSpan.FromMilliseconds(-1));
            // Disposing on completion stops timers piling up when Enqueue or a newer read finishes
            // the task first.
            task.ContinueWith(t => timer.Dispose(), TaskContinuationOptions.ExecuteSynchronously);
        }
    }
}
