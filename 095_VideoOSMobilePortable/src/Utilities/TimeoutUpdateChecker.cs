using System;
using VideoOS.Mobile.Portable.Log;
// @tag Implementation;Updater, that has timeout;updater;

/* 
 * In some cases we cannot react on every event. DatabaseBegin /End it is best example.
 * We should check changing of every timeout.
 * The class checks time between updates, and if time is expired, commit action.
 */

namespace VideoOS.Mobile.Portable.Utilities
{
    /// <summary>
    /// Runs a callback at most once per Timeout. Calls made inside the window are dropped, not
    /// queued.
    /// </summary>
    public class TimeoutUpdateChecker
    {
        public TimeSpan Timeout { get; private set; }
        public DateTime LastUpdateUtc { get; private set; }

        public TimeoutUpdateChecker(TimeSpan timeout)
        {
            Timeout = timeout;
            // MinValue makes the first Update always fire.
            LastUpdateUtc = DateTime.MinValue;
        }

        /// <summary>
        /// If time is expired, call action
        /// </summary>
        /// <param name="action">void delegate()</param>
        public void Update(Action action)
        {
            var now = DateTime.UtcNow;
            if (now - LastUpdateUtc >= Timeout)
            {
                // The timestamp is set before the action, so a throwing action still starts a new
                // window.
                LastUpdateUtc = now;
                try
                {
                    action();
                }
                catch (Exception e)
                {
                    Logger.Instance.Log(LogContent.Error, "TimeoutUpdateChecker.Update()", e.Message);
                }
            }
        }

        /// <summary>
        /// Here the window restarts only when the function returns true. A false result or an
        /// exception lets the next call retry right away.
        /// </summary>
        public void Update(System.Func<bool> function)
        {
            var now = DateTime.UtcNow;
            if (now - LastUpdateUtc >= Timeout)
            {
                try
                {
                    if (function())
                    {
                        LastUpdateUtc = now;
                    }
                }
                catch (Exception e)
                {
                    Logger.Instance.Log(LogContent.Error, "TimeoutUpdateChecker.Update()", e.Message);
                }
            }
        }
    }
}
