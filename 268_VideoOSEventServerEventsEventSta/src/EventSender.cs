/*
 * Runs a background loop that awaits batches of recent events from an event cache and pushes each
 * batch to one attached asynchronous receiver. Attaching a receiver starts the loop on the thread
 * pool, and attaching a different one first tears down the running loop. Detaching cancels and
 * disposes the token source, waits briefly for the loop and clears the receiver. Disposal cancels
 * and waits in the same way, and IsIdle polls the cache until it reports being empty with the
 * sender waiting.
 */
using Microsoft.Extensions.Logging;
using System;
using System.Threading;
using System.Threading.Tasks;
using VideoOS.EventServer.Events.Domain.Entity;

namespace VideoOS.EventServer.Events.EventStatusSubscriptionWsApi
{
    internal class EventSender : IEventSender, IDisposable
    {
        /// <summary>
        /// Detaching disposes this source and sets it to null, so attaching again creates a fresh
        /// one.
        /// </summary>
        CancellationTokenSource _cancelSenderTokenSource = new CancellationTokenSource();
        private IAsyncEventReceiver _eventReceiver;
        private readonly IEventCache _eventSource;
        private readonly ILogger _logger;
        private Task _senderTask;

        public EventSender(IEventCache eventSource, ILogger logger)
        {
            _eventSource = eventSource;
            _logger = logger;
        }

        /// <summary>
        /// Cancellation ends the loop either at the loop check or through an
        /// OperationCanceledException from the cache wait. Any other exception is logged and the
        /// loop goes on, so one failed fetch or push does not stop later batches.
        /// </summary>
        private async Task KeepSending(CancellationToken cancellationToken)
        {
            while (!cancellationToken.IsCancellationRequested)
            {
                try
                {
                    var events = await _eventSource.GetRecentEvents(cancellationToken);
                    await _eventReceiver.PushAsync(events);
                }
                catch (OperationCanceledException)
                {
                    break;
                }
                catch (Exception ex)
                {
                    _logger.LogError("EventSender Exception = {Exception}", ex);
                }
            }
        }

        public async Task IsIdle()
        {
            while (!_eventSource.IsEmptyAndSenderWaiting())
            {
                // Polls about once per millisecond until the cache reports the idle state.
                await Task.Delay(1);
            }
        }

        public void SetEventReceiver(IAsyncEventReceiver eventReceiver)
        {
            if (_eventReceiver != eventReceiver)
            {
                if (eventReceiver != null)
                {
                    // Detaching the old receiver first cancels its loop, so only one loop pushes
                    // at a time.
                    if (_eventReceiver != null)
                        SetEventReceiver(null);
                    _eventReceiver = eventReceiver;
                    if (_cancelSenderTokenSource == null)
                        _cancelSenderTokenSource = new CancellationTokenSource();
                    var cancellationToken = _cancelSenderTokenSource.Token;
                    _senderTask = Task.Run(()=> 
                    {
                        return KeepSending(cancellationToken);
                    });
                }
                else
                {
                    if (_senderTask != null)
                    {
                        _cancelSenderTokenSource.Cancel(); // So the loop in KeepSending will quit
                        _cancelSenderTokenSource.Dispose();
                        _cancelSenderTokenSource = null;
                        // The task is disposed only if it finished within 100 ms, because
                        // disposing a task that is not complete throws.
                        if (_senderTask.Wait(100))
                            _senderTask.Dispose();
                        _senderTask = null;
                    }
                    _eventReceiver = null;
                }
            }
        }

        #region IDisposable Support
        private bool disposedValue = false;
        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                if (disposing)
                {
                    _cancelSenderTokenSource?.Cancel();
                    _cancelSenderTokenSource?.Dispose();
                    _senderTask?.Wait(10);
                    _senderTask?.Dispose();
                }
                disposedValue = true;
            }
        }
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        #endregion
    }
}
