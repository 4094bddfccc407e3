/*
 * Serves long-poll requests for transaction lines from one source. The session subscribes to a
 * shared provider's line event, keeps only lines from its own source, and either hands each line
 * straight to a waiting poll or buffers it. A poll that finds the buffer empty waits until a line
 * arrives, its timeout elapses, a newer poll replaces it, or the session closes; it then gets that
 * line or an empty collection. If a line arrives after the Timelimit deadline has passed with no
 * delivery, the session closes itself and raises SessionClosed. One lock guards the pending poll,
 * the buffer and the deadline.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using VideoOS.Platform.Transact.Services.DataContracts;

namespace VideoOS.Transact.Server.Session
{
    internal class TransactionLineEventArgs : EventArgs
    {
        public TransactionLine Line { get; private set; }
        /// <summary>
        /// Id of the source the line came from; each session ignores lines whose source differs
        /// from its own.
        /// </summary>
        public Guid Source { get; private set; }

        public TransactionLineEventArgs(Guid sourceId, TransactionLine line)
        {
            this.Line = line;
            this.Source = sourceId;
        }
    }

    internal class LiveSession
    {
        private static readonly TimeSpan Timelimit = TimeSpan.FromMinutes(1);

        private readonly Guid _sourceId;
        private readonly ILiveTransactionLineProvider _liveTransactionLineProvider;

        /// <summary>
        /// Non-null only while a poll is waiting. Every completion happens under the lock and
        /// resets this to null, so SetResult is not called twice on one source.
        /// </summary>
        private TaskCompletionSource<IEnumerable<TransactionLine>> _tcs;
        /// <summary>
        /// Refreshed only when lines are actually handed to a poll, not when a poll merely waits.
        /// </summary>
        private DateTime _timeout = DateTime.UtcNow + Timelimit;
        /// <summary>
        /// Close sets this to null, which also serves as the closed marker checked by
        /// GetLinesAsync.
        /// </summary>
        private List<TransactionLine> _transactionLineBuffer = new List<TransactionLine>();
        private readonly object _bufferLock = new object();


        public event EventHandler SessionClosed;

        public Guid SessionId { get; } = Guid.NewGuid();

        public LiveSession(Guid sourceId, ILiveTransactionLineProvider liveTransactionLineProvider)
        {
            _sourceId = sourceId;
            _liveTransactionLineProvider = liveTransactionLineProvider;
            _liveTransactionLineProvider.TransactionLineAdded += OnTransactionLineAdded;
        }

        /// <returns>
        /// A task with a collection of <see cref="TransactionLine"/>:s.
        /// The task is guaranteed to return after <paramref name="timeout"/>.
        /// The collection can be empty.
        /// </returns>
        public Task<IEnumerable<TransactionLine>> GetLinesAsync(TimeSpan timeout)
        {
            lock (_bufferLock)
            {
                if (_transactionLineBuffer == null)
                    throw new ObjectDisposedException(nameof(LiveSession));

                // Only one poll waits at a time, so an older pending poll is answered with an
                // empty collection before this one is served.
                if (_tcs != null)
                {
                    _tcs.SetResult(new TransactionLine[0]);
                    _tcs = null;
                }

                if (_transactionLineBuffer.Count == 0)
                {
                    _tcs = new TaskCompletionSource<IEnumerable<TransactionLine>>();
                    // Called while the lock is held; it yields at once, so its waiting runs after
                    // this method has returned and released the lock.
                    SetEmptyResultOnTimeout(timeout);
                    return _tcs.Task;
                }

                _timeout = DateTime.UtcNow + Timelimit;
                // The whole list is handed out and replaced. The caller owns the returned lines,
                // and later lines go into the new list.
                var lines = _transactionLineBuffer;
                _transactionLineBuffer = new List<TransactionLine>();
                return Task.FromResult<IEnumerable<TransactionLine>>(lines);
            }
        }

        public void Close()
        {
            lock (_bufferLock)
            {
                _liveTransactionLineProvider.TransactionLineAdded -= OnTransactionLineAdded;
                _transactionLineBuffer = null;
                if (_tcs != null)
                {
                    _tcs.SetResult(new TransactionLine[0]);
                    _tcs = null;
                }
            }

            // Raised after the lock is released, so a handler that takes the manager's lock cannot
            // deadlock with the manager's Close, which takes the locks in the other order.
            SessionClosed?.Invoke(this, EventArgs.Empty);
        }

        private async void SetEmptyResultOnTimeout(TimeSpan timeout)
        {
            // Captured before yielding, because _tcs may be replaced or cleared once the lock is
            // released.
            var resultTask = _tcs.Task;
            await Task.Yield();

            using (var cts = new CancellationTokenSource())
            {
                var timeoutTask = SetEmptyResultOnTimeout(timeout, cts.Token);
                await Task.WhenAny(resultTask, timeoutTask);
                // Cancelling stops the pending delay when the poll finished first, so no timer
                // outlives the request.
                cts.Cancel();
            }
        }

        private async Task SetEmptyResultOnTimeout(TimeSpan timeout, CancellationToken cancellationToken)
        {
            try
            {
                // If the poll completes first, the cancelled delay throws an
                // OperationCanceledException, which the catch below absorbs.
                await Task.Delay(timeout, cancellationToken);

                lock (_bufferLock)
                {
                    if (_tcs != null)
                    {
                        _tcs.SetResult(new TransactionLine[0]);
                        _tcs = null;
                    }
                }
            }
            catch (OperationCanceledException)
            {
            }
        }

        private void OnTransactionLineAdded(object sender, TransactionLineEventArgs e)
        {
            if (e.Source != _sourceId)
                return;

            lock (_bufferLock)
            {
                if (_tcs != null)
                {
                    // A waiting poll receives this single line directly, bypassing the buffer.
                    _tcs.SetResult(new TransactionLine[] { e.Line });
                    _tcs = null;
                    _timeout = DateTime.UtcNow + Timelimit;
                    return;
                }

                if (_timeout > DateTime.UtcNow)
                {
                    // The null check covers a line raised after Close has cleared the buffer.
                    _transactionLineBuffer?.Add(e.Line);
                    return;
                }
            }

            // No poll has arrived within Timelimit, so the viewer is taken as gone and the
            // session closes itself, outside the lock.
            Close();
        }
    }
}
