/*
 * Runs DoWork on a thread-pool timer, once immediately on Start and then once every period, until
 * Stop disposes the timer. Exceptions from DoWork are logged under the concrete worker's type
 * name, so one failed run does not end the schedule.
 */
using System;
using System.Threading;
using Microsoft.Extensions.Logging;
using VideoOS.Mobile.Portable.Interfaces;

namespace VideoOS.Mobile.Server.Service.Notifications
{
    /// <summary>
    /// Does its work once every period, from Start until Stop.
    /// </summary>
    internal abstract class BaseNotificationWorker : IControl
    {
        private readonly int _timeoutMilliseconds;
        private Timer _timer;

        protected BaseNotificationWorker(int timeoutMilliseconds)
        {
            _timeoutMilliseconds = timeoutMilliseconds;
        }

        protected abstract void DoWork();

        public void Start()
        {
            // A due time of 0 makes the first run happen at once rather than after one period.
            _timer = new Timer(OnTimer, null, 0, _timeoutMilliseconds);
        }

        public void Stop()
        {
            _timer?.Dispose();
            _timer = null;
        }

        private void OnTimer(object state)
        {
            try
            {
                DoWork();
            }
            catch (Exception ex)
            {
                // The exception is logged and swallowed, so the timer keeps firing.
                Log.Instance.LogError(ex, GetType().Name);
            }
        }
    }
}
