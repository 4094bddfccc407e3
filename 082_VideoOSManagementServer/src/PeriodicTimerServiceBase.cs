namespace VideoOS.Management.Server
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Threading;
    using VideoOS.Management.Common;

    /// <summary>
    /// This is the base class to be used for any classes which need to be started by the Management Server
    /// and runs a task on a specified interval.
    /// </summary>
    /// <remarks>
    /// <para>The outline of the life cycle of a class derived from PeriodicTimerServiceBase is:
    ///   <list type="number">
    ///   <item><description>StartService(), which initializes the timer to fire after the InitialTimeInterval.  The
    ///   timer runs on a thread from the .NET thread pool.</description></item>
    ///   <item><description>When the timer is signalled, the OnTimer() method is called.  The OnTimer() method is responsible
    ///   for implementing whatever the service requires.  When OnTimer() returns, a new timer is scheduled to fire in
    ///   PeriodicTimeInterval.</description></item>
    ///   <item><description>StopService(), which cancels the timer.
    ///   </description></item>
    ///   <item><description>Optionally, the object may be Dispose()'d.</description></item>
    ///   </list>
    /// </para>
    /// <para>
    /// Note that the interval between timer signalings is computed from when the last OnTimer() has returned.
    /// </para>
    /// </remarks>
    internal abstract class PeriodicTimerServiceBase : IGeminiServerService, IDisposable
    {
        /// <summary>
        /// This is a synchronization object to protect the timer's use
        /// </summary>
        private readonly object sync = new object();

        /// <summary>
        /// Null while the service is stopped. This is a one-shot timer that is re-armed after each
        /// OnTimer, so callbacks never overlap.
        /// </summary>
        private Timer timer;

        /// <summary>
        /// This is the interval after the service is initialized to be first called.
        /// </summary>
        protected abstract TimeSpan InitialTimeInterval { get; }

        /// <summary>
        /// This is the successive interval after calling OnTimer() before it is called again.
        /// </summary>
        protected abstract TimeSpan PeriodicTimeInterval { get; }

        /// <summary>
        /// Dispose the object.
        /// </summary>
        /// <param name="disposing">True if managed objects should be disposed, false if only unmanaged objects should be disposed.</param>
        protected virtual void Dispose(bool disposing)
        {
            // The timer is only released on explicit disposal. The lock keeps this from racing
            // with the re-arm in TimerCallback.
            if (disposing)
            {
                lock (sync)
                {
                    if (timer != null)
                    {
                        timer.Dispose();
                        timer = null;
                    }
                }
            }
        }

        #region IGeminiServerService Members

        /// <summary>
        /// Start the service.
        /// </summary>
        /// <param name="requestContext">The request context.</param>
        void IGeminiServerService.StartService(IGeminiRequestContext requestContext)
        {
            StartService(requestContext);
        }

        /// <summary>
        /// Stop the service.
        /// </summary>
        /// <param name="requestContext">The request context.</param>
        void IGeminiServerService.StopService(IGeminiRequestContext requestContext)
        {
            StopService(requestContext);
        }

        /// <summary>
        /// Start the service and enable the timer.
        /// </summary>
        /// <param name="requestContext">The request context.</param>
        protected virtual void StartService(IGeminiRequestContext requestContext)
        {
            // The lock makes concurrent starts create at most one timer.
            lock (sync)
            {
                if (timer != null)
                {
                    // A second start while running does nothing and keeps the existing schedule.
                    return; // started already
                }
                
                // timer will not be reset until the OnTimer method finishes
                timer = new Timer(TimerCallback, null, InitialTimeInterval, Timeout.InfiniteTimeSpan);
            }
        }

        /// <summary>
        /// Stop the service and cancel the timer.
        /// </summary>
        /// <param name="requestContext">The request context.</param>
        protected virtual void StopService(IGeminiRequestContext requestContext)
        {
            lock (sync)
            {
                if (timer != null)
                {
                    // An infinite due time stops further firings. A callback that is already
                    // running sees null here and does not re-arm.
                    timer.Change(Timeout.InfiniteTimeSpan, Timeout.InfiniteTimeSpan);
                    timer = null;
                }
            }
        }
        
        /// <summary>
        /// This is the method which is called by the framework when the timer has fired.
        /// </summary>
        /// <param name="state">Ignored.</param>
        private void TimerCallback(object state)
        {
            try
            {
                // The finally block re-arms even if OnTimer throws; the exception is traced and does
                // not leave the callback.
                OnTimer(state);
            }
            catch (Exception ex)
            {
                GeminiTrace.Error("OnTimer failed: {0}", ex.ToString());
            }
            finally
            {
                // Taken under the same lock as StopService, so a stop cannot slip in between the
                // null check and the Change call.
                lock (sync)
                {
                    // timer will be null if the service was stopped
                    if (timer != null)
                    {
                        // Reset the timer for the next time period.
                        timer.Change(this.PeriodicTimeInterval, Timeout.InfiniteTimeSpan);
                    }
                }
            }
        }

        /// <summary>
        /// This method must be implemented in the derived class to implement what the service does when
        /// the timer fires.  The timer is rescheduled after OnTimer returns, also if it raises an exception.
        /// </summary>
        /// <param name="state">Ignored.</param>
        protected abstract void OnTimer(object state);

        #endregion

        #region IDisposable Members

        /// <summary>
        /// Dispose the object.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        #endregion
    }
}
