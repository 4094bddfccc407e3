/*
 * Raises one shared Update event every 500 ms for all subscribers.
 */
using System;
using System.Windows.Threading;

namespace VideoOS.RemoteClient.Application.Data.ImageViewer.Wpf.Header
{
    internal static class HeaderUpdateTimer
    {
        private static DispatcherTimer _updateTimer;

        public static event EventHandler Update = delegate { };

        /// <summary>
        /// Runs on first use of the class and starts the timer there. The DispatcherTimer gets no
        /// explicit dispatcher, so it ticks on that thread's dispatcher.
        /// </summary>
        static HeaderUpdateTimer()
        {
            _updateTimer = new DispatcherTimer();
            _updateTimer.Interval = TimeSpan.FromMilliseconds(500);
            _updateTimer.Tick += _updateTimer_Tick;
            _updateTimer.Start();
        }

        private static void _updateTimer_Tick(object sender, EventArgs e)
        {
            Update.Invoke(null, EventArgs.Empty);
        }
    }
}
