/*
 * Times a tween from a thread-pool worker that, from construction until Stop, posts the tick
 * delegate to the dispatcher at Loaded priority and then sleeps for the interval.
 */
using System;
using System.Threading;
using System.Windows.Threading;

namespace VideoOS.UI.Common.WPF.Tween
{
    internal class TweenThread
    {
        #region Private variables

        private int _interval;
        private Delegate _tickCallbackDelegate;
        private Dispatcher _dispatcher;
        /// <summary>
        /// Volatile so the pool loop sees a Stop made on another thread.
        /// </summary>
        private volatile bool _stopThread;

        #endregion

        #region Constructors

        public TweenThread(int interval, Delegate tickCallbackDelegate, Dispatcher dispatcher)
        {
            _interval = interval;
            _tickCallbackDelegate = tickCallbackDelegate;
            _dispatcher = dispatcher;
            _stopThread = false;

            ThreadPool.QueueUserWorkItem(new WaitCallback(ThreadFunction));
        }

        #endregion

        #region Public functions

        public void Stop()
        {
            _stopThread = true;
        }

        #endregion

        #region Private functions

        private void ThreadFunction(Object state)
        {
            while (!_stopThread)
            {
                // BeginInvoke only queues the tick, so the loop does not wait for ticks to run,
                // and callbacks already queued still run after Stop.
                _dispatcher.BeginInvoke(DispatcherPriority.Loaded, _tickCallbackDelegate);
                Thread.Sleep(_interval);
            }
        }

        #endregion
    }
}
