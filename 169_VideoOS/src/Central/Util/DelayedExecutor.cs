using System;
using System.Threading.Tasks;

namespace VideoOS.Central.Util
{
    /// <summary>
    /// Usage:
    /// var success = DelayedExecutor.DoAsync(attempt funciton, settings).Result;
    /// </summary>
    public class DelayedExecutor
    {
        /// <summary>
        /// Retries «successAction» function until success or timeout is elapsed.
        /// </summary>
        /// <param name="successAction"></param>
        /// <returns>true if successAction is succeded before timeout is elapsed.</returns>
        public static async Task<bool> DoAsync(Func<bool> successAction, IDelayedExecutorSettings settings, bool inTask = true)
        {
            // The action runs once before the deadline is checked, so it is always tried at least
            // once even when MaxDuration is zero or already elapsed.
            if (successAction.Invoke())
                return true;

            // The deadline is measured from settings.StartTimeUtc, not from this call, so every
            // retry shares one budget; e.g. start at 10:00:00 with MaxDuration 30s gives no new
            // attempt after 10:00:30.
            if (DateTime.UtcNow - settings.StartTimeUtc < settings.MaxDuration)
            {
                // Only the first call may hop to the thread pool; retries pass inTask false so
                // they stay on the current async chain.
                return inTask
                    ? await Task.Run(async () => await ScheduleNextAsync(successAction, settings)).ConfigureAwait(false)
                    : await ScheduleNextAsync(successAction, settings).ConfigureAwait(false);
            }

            return false;
        }

        private static async Task<bool> ScheduleNextAsync(Func<bool> successAction, IDelayedExecutorSettings settings)
        {
            // The delay comes before the next attempt, so the final attempt can happen up to one
            // Delay after the deadline.
            await Task.Delay(settings.Delay).ConfigureAwait(false);

            return await DoAsync(successAction, settings, false).ConfigureAwait(false);
        }
    }
}
