using System;
using System.Diagnostics;
using System.Threading.Tasks;

namespace VideoOS.Administration.AddIn.Util
{
    /// <summary>
    /// Waits for a condition that a server response or session event sets.
    /// </summary>
    internal static class TaskHelper
    {
        // Checks the condition every interval; throws TimeoutException when it is still false
        // after the timeout.
        public static async Task WaitUntil(Func<bool> condition, TimeSpan interval, TimeSpan timeout)
        {
            Stopwatch elapsed = Stopwatch.StartNew();
            while (!condition())
            {
                if (elapsed.Elapsed >= timeout)
                    throw new TimeoutException();
                await Task.Delay(interval).ConfigureAwait(false);
            }
        }
    }
}
