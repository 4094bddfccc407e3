/*
 * Keeps the recorder's combined status flags and reports them to the communication manager. A
 * report is sent only when the flags differ from the last sent value or a send is forced. A send
 * is forced when the communication manager was not yet attached, or when the periodic timer fires.
 */
using System;
using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Command;
using VideoOS.Common.ServerLog;
using VideoOS.Utilities.Timers;

#pragma warning disable 1591

namespace VideoOS.Recorder
{
    /// <summary>
    /// Recorder status
    /// </summary>
    internal class RecorderStatus : IDisposable
    {
        private ICommManager _communicationManager;
        private Guid _recorderServiceId;
        private RecorderStatuses _lastStatusSent;
        private RecorderStatuses _currentStatus;
        /// <summary>
        /// Set when a send was skipped because the communication manager was not attached, and on
        /// each timer tick. It makes the next send go out even if the status has not changed.
        /// </summary>
        private bool _forceSend;
        private ITimer _timer;


        public RecorderStatus(ICommManager communicationManager, Guid recorderServiceId, bool failoverMode) : this(communicationManager, recorderServiceId, failoverMode, new ThreadingTimerWrapper())
        {
        }

        private object sendStatusLock = new object();

        internal RecorderStatus(ICommManager communicationManager, Guid recorderServiceId, bool failoverMode, ITimer timer)
        {
            _communicationManager = communicationManager;
            _recorderServiceId = recorderServiceId;
            _lastStatusSent = RecorderStatuses.None;
            // In failover mode the status starts with the Failover flag already set. It is not yet
            // sent, because _lastStatusSent is None.
            _currentStatus = failoverMode ? RecorderStatuses.Failover : RecorderStatuses.None;
            _timer = timer;
            _timer.Elapsed += TimerOnElapsed;
        }

        /// <summary>
        /// Add recorder status to current status
        /// </summary>
        /// <param name="status"></param>
        public void AddStatus(RecorderStatuses status)
        {
            lock (sendStatusLock)
            {
                // Flags are combined with OR, so adding a flag that is already set changes
                // nothing. SendStatus then sees no difference and sends nothing unless a send is
                // forced.
                _currentStatus |= status;
                SendStatus(_currentStatus);
            }
        }

        /// <summary>
        /// Remove recorder status
        /// </summary>
        /// <param name="statusToRemove"></param>
        public void RemoveStatus(RecorderStatuses statusToRemove)
        {
            lock (sendStatusLock)
            {
                // Clears only the given flags and leaves the others set.
                _currentStatus &= ~statusToRemove;
                SendStatus(_currentStatus);
            }
        }

        /// <summary>
        /// Starts a timer
        /// </summary>
        /// <param name="delay"></param>
        /// <param name="period"></param>
        public void StartTimer(TimeSpan delay, TimeSpan period)
        {
            _timer.StartTimer(delay, period);
        }

        private void SendStatus(RecorderStatuses status)
        {
            // While the communication manager is not attached, nothing is sent. The forced flag
            // ensures the first send after attachment goes out even if the status is unchanged.
            if (!_communicationManager.AttachStateOk)
            {
                _forceSend = true; //force the send in case the attach process has not finished yet, which would ignore the change.
                return;
            }
            // The lock can be re-entered on the same thread, so calls from AddStatus and
            // RemoveStatus, which already hold it, do not block here.
            lock (sendStatusLock)
            {
                if (status != _lastStatusSent || _forceSend)
                {
                    _communicationManager.UpdateRecorderStatusAsync(_recorderServiceId, status);
                    _lastStatusSent = status;
                    _forceSend = false;
                }
            }
        }

        /// <summary>
        /// Sends the current recorder status (check will be done if current state is equal to last sent).
        /// </summary>
        public void SendCurrentStatus()
        {
            SendStatus(_currentStatus);
        }

        private void TimerOnElapsed(object sender, EventArgs eventArgs)
        {
            // Each tick resends the current status even if it is unchanged.
            _forceSend = true;
            SendCurrentStatus();
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Disposes the timer once and sets the field to null, so a second Dispose call does
        /// nothing.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing && _timer != null)
            {
                _timer.Dispose();
                _timer = null;
            }
        }
    }
}
