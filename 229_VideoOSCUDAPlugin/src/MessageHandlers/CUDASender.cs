/*
 * Pushes pending alarm messages to a CUDA client on a timer, and the client's reply can change the
 * send interval. The constructor wraps a System.Threading.Timer that starts unarmed, so nothing is
 * sent until Start. Each tick runs SendCudaAlarms, which stops the timer for the length of the
 * send and re-arms it in its finally block. Two flags, guarded by one lock, keep a user stop apart
 * from the stop during a send: Start does not arm the timer while a send is running, and the reset
 * after a send does not re-arm it if Stop was called in the meantime.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using VideoOS.CUDAPlugin.CUDAComm;
using VideoOS.Utilities.Diagnostics.Logging;

namespace VideoOS.CUDAPlugin.MessageHandlers
{
    public class CUDASender : IDisposable
    {
        /// <summary>
        /// Close and Dispose set this to null, which is why SendCudaAlarms copies it to a local
        /// before using it.
        /// </summary>
        private ICUDATimer _timer;
        private readonly object _senderLock = new object();
        private bool _disposed = false;
        private ICUDAClientFactory _clientFactory;
        /// <summary>
        /// True while a send is in progress; StopTimerInternal sets it and ResetTimerInternal
        /// clears it.
        /// </summary>
        private bool _internalStop;
        /// <summary>
        /// Set by Stop and cleared by Start; while true, the reset after a send leaves the timer
        /// stopped.
        /// </summary>
        private bool _userStopped;
        private ILogger _logger;

        public CUDASender(ICudaData data, ICUDAClientFactory clientFactory, ICUDATimerFactory timerFactory, ILogger logger)
        {
            // The data object becomes the timer's state, so every tick hands it to SendCudaAlarms;
            // Timeout.Infinite as both due time and period leaves the timer unarmed.
            _timer = timerFactory.Create(new Timer(SendCudaAlarms, data, Timeout.Infinite, Timeout.Infinite));
            _clientFactory = clientFactory;
            _logger = logger;
        }

        /// <summary>
        /// Starts the sender. 
        /// </summary>
        public void Start()
        {
            _logger.Log(false, "CUDASender: starting sender");
            lock (_senderLock)
            {
                // During a send the timer is not armed here, but because _userStopped is cleared
                // below, the send's final ResetTimerInternal re-arms it. Example: Start arrives
                // mid-send, the flag goes false, and the send's finally block calls Reset.
                if (!_internalStop)
                {
                    _timer.Start();
                    _logger.Log(false, "CUDASender: starting timer");
                }
                _userStopped = false;
            }
        }

        /// <summary>
        /// Stops the sender
        /// </summary>
        public void Stop()
        {
            lock (_senderLock)
            {
                _timer.Stop();
                _userStopped = true;
                _logger.Log(false, "CUDASender: stopping timer");
            }
        }

        /// <summary>
        /// Runs after every send attempt and re-arms the timer unless the user has stopped it or it
        /// has been released.
        /// </summary>
        private void ResetTimerInternal()
        {
            lock (_senderLock)
            {
                if (!_userStopped && _timer != null)
                {
                    _timer.Reset();
                    _logger.Log(false, "CUDASender: resetting timer internal");
                }
                // This is cleared even when the timer is not re-armed, so a later Start can arm it
                // directly.
                _internalStop = false;
            }
        }

        private void StopTimerInternal()
        {
            lock (_senderLock)
            {
                _internalStop = true;
                _timer.Stop();
                _logger.Log(false, "CUDASender: stopping timer internal");
            }
        }

        /// <summary>
        /// Closes the sender and releases all resources
        /// </summary>
        public void Close()
        {
            if (_timer != null)
            {
                _timer.Dispose();
                _timer = null;
            }
        }

        /// <summary>
        /// Timer callback. It is async void, so a failure is logged here rather than passed to any
        /// caller, and the finally block re-arms the timer even after a failure.
        /// </summary>
        public async void SendCudaAlarms(object state)
        {
            // Stops the timer first, so it does not fire again while this send is still awaiting
            // the data source or the client.
            StopTimerInternal();
            try
            {
                try
                {
                    // Starts empty, so a state that is not ICudaData still results in an empty
                    // list being sent.
                    List<IMessageWrapper> cudaAlarmMessages = new List<IMessageWrapper>();
                    ICudaData data = state as ICudaData;
                    if (data != null)
                    {
                        cudaAlarmMessages = await data.GetMessagesToSend();
                    }
                    using (ICUDAClient cudaClient = _clientFactory.GetCUDAClient())
                    {
                        var response = await cudaClient.SendAlarmsAsync(cudaAlarmMessages.Select(a => a.CudaAlarm).ToList());
                        // On a false Item1, only messages whose ids are in
                        // CUDAMessageMap.SingleEvents are passed back to UpdateEventsAsync. On a
                        // true Item1, Item2 is stored as the new interval.
                        if (!response.Item1)
                        {
                            await data.UpdateEventsAsync(cudaAlarmMessages.Where(m => CUDAMessageMap.SingleEvents.Contains(m.CudaMessageId)).ToList());
                        }
                        else
                        {
                            await data.SetTimeInterval(response.Item2);
                        }
                        // Uses a local copy because Close or Dispose may set the field to null on
                        // another thread during the await.
                        ICUDATimer timer = _timer;
                        if (timer != null && timer.ResetIfDifferent(response.Item2))
                            _logger.Log(false, string.Format(System.Globalization.CultureInfo.InvariantCulture, "CUDASender: timer changed to time span = {0}", response.Item2.ToString()));
                    }
                }
                catch (Exception e)
                {
                    _logger.Log(true, string.Format(System.Globalization.CultureInfo.InvariantCulture, "CUDASender: failed send CUDA alarms. Unknown exception: {0}", e.Message));
                }
            }
            finally
            {
                // Runs whether the send succeeded or threw.
                ResetTimerInternal();
            }
        }

        /// <summary>
        /// Disposes the sender instance
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Only the disposing path releases the timer and marks the instance disposed.
        /// </summary>
        private void Dispose(bool disposing)
        {
            if (!_disposed)
            {
                if (disposing)
                {
                    if (_timer != null)
                    {
                        _timer.Dispose();
                        _timer = null;
                    }
                    _disposed = true;
                }
            }
        }
    }
}
