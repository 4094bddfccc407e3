/*
 * Polls a condition, sleeping a fixed interval between checks, until it returns true or a timeout
 * passes, then throws TimeoutException.
 */
using System;
using System.Threading;

namespace VideoOS.Platform.Util
{
    /// <summary>
    /// Provides basic methods to guard a wait-operation for some condition
    /// </summary>
    internal class WaitUtil : IWaitUtil
    {
        public void Wait(Func<bool> finishCondition, TimeSpan interval, TimeSpan timeout, string timeoutMessage = "")
        {
            var startedWaiting = DateTime.UtcNow;
            // The condition is checked before any sleep, so one that is already true returns at
            // once.
            while (!finishCondition.Invoke())
            {
                Thread.Sleep(interval);
                // A zero or negative timeout waits forever. Time is checked only after each sleep,
                // so interval 1s and timeout 2.5s throws at about 3s.
                if (timeout > TimeSpan.Zero && DateTime.UtcNow - startedWaiting >= timeout)
                {
                    throw new TimeoutException(string.IsNullOrEmpty(timeoutMessage)
                        ? "Timeout reached while waiting"
                        : timeoutMessage);
                }
            }
        }
    }
}
