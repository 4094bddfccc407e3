/*
 * Provides one process-wide DispatcherTimer that raises Update every 500 ms. HeaderModel instances
 * subscribe to it to publish image timestamps.
 */
using System;
using System.Windows.Threading;

namespace VideoOS.Platform.SDK.UI.DirectX.Header
{
    /// <summary>
    /// This class creates a global timer for updating the header
    /// </summary>
    internal static class HeaderUpdateTimer
    {
        private static DispatcherTimer _updateTimer;
        public static event EventHandler Update = delegate { };

        /// <summary>
        /// Runs on first use of the class, and the timer then ticks on that thread's dispatcher.
        /// </summary>
        static HeaderUpdateTimer()
        {
            _updateTimer = new DispatcherTimer();
            _updateTimer.Interval = TimeSpan.FromMilliseconds(500);
            _updateTimer.Tick += new EventHandler(_updateTimer_Tick);
            _updateTimer.Start();
        }

        static void _updateTimer_Tick(object sender, EventArgs e)
        {
            Update(null, EventArgs.Empty);
        }
    }
}
