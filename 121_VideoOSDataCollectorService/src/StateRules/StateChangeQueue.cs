/*
 * Queues state changes and deletions from the rules and sends them one at a time, oldest first, on
 * a background thread. AddChange enqueues under a lock and wakes the thread. The thread peeks at
 * the head, sends it with the call that matches its type, and removes it only after the send
 * succeeds. Dispose stops the thread, waits for it to end and then frees the wait handles; any
 * change added after that throws.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using VideoOS.Management.Common;

namespace VideoOS.DataCollector.Service
{
    /// <summary>
    /// Sends the rules' state changes and state deletions to the server in the order they were
    /// added, on a thread of its own. A change that cannot be sent stays first in the queue and is
    /// tried again after the batch sender's retry time.
    /// </summary>
    internal class StateChangeQueue : IDisposable
    {
        private readonly IStateChangeSender _sender;
        private readonly Queue<CounterStateChangeData> _changes = new Queue<CounterStateChangeData>();
        /// <summary>
        /// Auto-reset, so several adds before the thread wakes count as one wake-up; the inner loop
        /// drains all of them anyway.
        /// </summary>
        private readonly AutoResetEvent _changeAdded = new AutoResetEvent(false);
        private readonly ManualResetEvent _stop = new ManualResetEvent(false);
        private readonly Thread _senderThread;
        private bool _disposed;

        internal StateChangeQueue(IStateChangeSender sender)
        {
            _sender = sender;
            _senderThread = new Thread(SenderThreadFunction);
            _senderThread.Name = "State change sender thread";
            // A background thread does not keep the process alive if Dispose is never called.
            _senderThread.IsBackground = true;
            _senderThread.Start();
        }

        internal int Count
        {
            get
            {
                lock (_changes)
                {
                    return _changes.Count;
                }
            }
        }

        internal void AddChange(CounterStateChangeData change)
        {
            lock (_changes)
            {
                // Checked under the same lock in which Dispose sets the flag, so no change is
                // enqueued once disposal has begun.
                if (_disposed)
                {
                    throw new ObjectDisposedException(GetType().Name);
                }
                _changes.Enqueue(change);
            }
            _changeAdded.Set();
        }

        private void SenderThreadFunction()
        {
            var handles = new WaitHandle[] { _stop, _changeAdded };
            // WaitAny returns the lowest signalled index, so once _stop is set the loop ends even
            // when a change is also pending.
            while (WaitHandle.WaitAny(handles) != 0)
            {
                CounterStateChangeData change;
                // Only this thread removes items and adds go to the tail, so the peeked head is
                // still the head when it is dequeued after the send.
                while ((change = Peek()) != null)
                {
                    // The send runs outside the lock, so AddChange is not blocked during a slow
                    // send.
                    bool sent = change is DeletedCounterStateData ? _sender.SendDeleteState(change) : _sender.SendStateChanged(change);
                    // On failure the head is kept and the thread waits the retry time on _stop, so
                    // Dispose ends the wait at once. If it is not stopped, the same change is sent
                    // again.
                    if (sent)
                    {
                        lock (_changes)
                        {
                            _changes.Dequeue();
                        }
                    }
                    else if (_stop.WaitOne(Config.BatchSenderRetryTimeInMilliseconds))
                    {
                        return;
                    }
                }
            }
        }

        private CounterStateChangeData Peek()
        {
            lock (_changes)
            {
                return _changes.Count > 0 ? _changes.Peek() : null;
            }
        }

        public void Dispose()
        {
            lock (_changes)
            {
                if (_disposed)
                {
                    return;
                }
                _disposed = true;
            }
            _stop.Set();
            // Join lets a send in progress finish before the events are disposed, since the thread
            // still waits on them.
            _senderThread.Join();
            _stop.Dispose();
            _changeAdded.Dispose();
        }
    }
}
