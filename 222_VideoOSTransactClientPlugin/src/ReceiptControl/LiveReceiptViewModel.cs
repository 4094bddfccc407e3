/*
 * Shows a live receipt. PlayAsync opens a live session, fills TransactionItems with the first
 * lines, then starts a background polling loop that appends new lines and drops the oldest beyond
 * MaxItems. StopAsync cancels the token, ends the session and waits for the loop. The token source
 * and loop task are swapped under one lock, so a stop that races with a start either keeps the
 * loop from starting or cancels it.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using VideoOS.Platform.Transact.Services.Exceptions;
using VideoOS.Transact.ClientPlugin.DataAccess;

namespace VideoOS.Transact.ClientPlugin.ReceiptControl
{
    public class LiveReceiptViewModel : ReceiptViewModel
    {
        private readonly ILiveDataAccess _liveDataAccess;
        /// <summary>
        /// Non-null while a session is starting or running; PlayAsync returns early while it is
        /// set, so repeated calls start only one session.
        /// </summary>
        private CancellationTokenSource _cts;
        private readonly object _cancellationTokenLock = new object();
        private Task _runTask;

        public LiveReceiptViewModel(ILiveDataAccess liveDataAccess, int maxItems) : base(maxItems)
        {
            _liveDataAccess = liveDataAccess;
        }

        public override Guid SourceId => _liveDataAccess.SourceId;

        public override async Task PlayAsync()
        {
            CancellationToken cancellationToken;
            lock (_cancellationTokenLock)
            {
                if (_cts != null)
                    return;

                _cts = new CancellationTokenSource();
                cancellationToken = _cts.Token;
            }

            try
            {
                var lines = await _liveDataAccess.StartLiveSessionAsync(MaxItems, cancellationToken);

                var liveLines = TransactionViewModelFactory.FromTransactionLines(lines);
                TransactionItems.Clear();
                liveLines.ForEach(i=>TransactionItems.Add(i));

                // Save last line
                var lastLine = lines.LastOrDefault();

                // Rechecks cancellation under the lock: if StopAsync ran during the initial load,
                // this throws, the catch below swallows it and no polling loop starts.
                lock (_cancellationTokenLock)
                {
                    cancellationToken.ThrowIfCancellationRequested();

                    // Start polling for lines
                    _runTask = Run(lastLine, cancellationToken);
                }
            }
            catch (OperationCanceledException)
            {

            }
            catch (TransactServiceException)
            {
                // A service failure clears the token source so a later PlayAsync can start again.
                lock (_cancellationTokenLock)
                {
                    if (_cts != null)
                    {
                        _cts.Cancel();
                        _cts = null;
                    }
                }
            }
        }

        public override async Task StopAsync()
        {
            Task runTask;
            lock (_cancellationTokenLock)
            {
                if (_cts != null)
                {
                    _cts.Cancel();
                    _cts = null;
                }

                runTask = _runTask;
                _runTask = null;
            }

            await _liveDataAccess.StopLiveSessionAsync();

            if (runTask != null)
            {
                try
                {
                    // Cancelling the loop surfaces here as OperationCanceledException, which is
                    // expected and swallowed.
                    await runTask;
                }
                catch (OperationCanceledException)
                {

                }
            }

        }

        /// <summary>
        /// Polls until cancelled or the service fails, passing the last line seen so the factory
        /// can detect transaction boundaries that span batches. Example: with MaxItems 50, 48 items
        /// and 5 new ones, the 3 oldest are removed.
        /// </summary>
        private async Task Run(VideoOS.Platform.Transact.Services.DataContracts.TransactionLine lastLine, CancellationToken cancellationToken)
        {
            while(!cancellationToken.IsCancellationRequested)
            {
                try
                {
                    var lines = await _liveDataAccess.GetLiveLinesAsync(cancellationToken);
                    if (lines.Any())
                    {
                        var liveLines = TransactionViewModelFactory.FromTransactionLines(lines, lastLine);
                        liveLines.ForEach(i => TransactionItems.Add(i));

                        while (TransactionItems.Count > MaxItems)
                        {
                            TransactionItems.RemoveAt(0);
                        }

                        lastLine = lines.Last();
                    }
                }
                catch (TransactServiceException)
                {
                    break;
                }
            }
        }
    }
}
