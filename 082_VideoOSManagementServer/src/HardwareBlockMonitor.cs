namespace VideoOS.Management.Server
{
    using System;

    internal class HardwareBlockMonitor : PeriodicTimerServiceBase
    {
        /// <summary>
        /// Time interval skew.
        /// </summary>
        protected override TimeSpan InitialTimeInterval
        {
            get
            {
                // Deliberately skewed to somewhat avoid threading conflicts with
                // support activity service timer:
                Random random = new Random();
                // Random.Next has an exclusive upper bound, so the first run comes after 60 to 89
                // whole seconds.
                TimeSpan retVal = TimeSpan.FromSeconds(random.Next(60, 90));
                return retVal;
            }
        }

        /// <summary>
        /// Configured time interval between executions (suiting purpose).
        /// </summary>
        /// <remarks>
        /// Time interval is used as is after startup skew.
        /// </remarks>
        protected override TimeSpan PeriodicTimeInterval
        {
            get
            {
                // After the first run the cleanup repeats every minute, so a block can outlive its
                // expiry by up to about a minute.
                return TimeSpan.FromMinutes(1);
            }
        }

        /// <summary>
        /// Cleans up expired hardware blocks.
        /// </summary>
        /// <param name="state">Optional parameter about state. Ignored.</param>
        protected override void OnTimer(System.Object state)
        {
            // A system context is used because the timer has no user request. Blocks are still
            // filtered by that context's permissions.
            using (GeminiRequestContext systemContext = GeminiApplicationCore.RuntimeServiceHost.CreateSystemContext())
            {
                try
                {
                    Hardware.CleanupExpiredHardwareBlocks(systemContext);
                }
                catch (VideoOS.Utilities.Database.DatabaseException sqlDatabaseException)
                {
                    GeminiTrace.Warning(TraceType.General, "A SQL error occurred during cleanup of hardware blocks.\r\nException:\r\n{0}", sqlDatabaseException.ToString());
                }
            }
        }
    }
}
