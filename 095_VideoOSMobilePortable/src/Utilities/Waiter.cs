/*
 * Polls a condition until it returns true or the timeout passes, waiting between checks on an
 * event that nothing ever signals. The condition is checked before the clock, so a condition that
 * is already true returns ConditionMet even with a zero timeout.
 */
using System;
using System.Threading;
// @tag Implementation;periodically check condition(), wait for it;

namespace VideoOS.Mobile.Portable.Utilities
{
    public class Waiter
    {
        public enum Result
        {
            ConditionMet,

            TimeoutExpired,
        }
        public static Result WaitForCondition(Func<bool> condition, TimeSpan timeout)
        {
            // Uses a poll interval of 10 ms.
            return WaitForCondition(condition, timeout, TimeSpan.FromMilliseconds(10));
        }

        public static Result WaitForCondition(Func<bool> condition, TimeSpan timeout, TimeSpan cycleTimeout)
        {
            Result result = Result.ConditionMet;

            var resetEvent = new ManualResetEvent(false);
            DateTime timerStart = DateTime.UtcNow;
            try
            {
                while (true)
                {
                    if (condition())
                    {
                        result = Result.ConditionMet;
                        break;
                    }

                    // Elapsed time is measured in UTC. The test is strictly greater, so the loop
                    // ends at the first check after the timeout has been exceeded.
                    if (DateTime.UtcNow - timerStart > timeout)
                    {
                        result = Result.TimeoutExpired;
                        break;
                    }

                    // The event is never set, so WaitOne simply blocks the calling thread for
                    // cycleTimeout.
                    resetEvent.WaitOne(cycleTimeout);
                }
            }
            finally
            {
                // Disposing in finally releases the handle even when the condition throws; that
                // exception still reaches the caller.
                resetEvent.Dispose();
            }

            return result;
        }
    }
}
