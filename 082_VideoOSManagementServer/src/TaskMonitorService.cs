namespace VideoOS.Management.Server
{
    using System;
    using System.Data.SqlClient;
    using System.Threading;

    using VideoOS.Management.Common;
    using VideoOS.Utilities.Database;
    using VideoOS.Vms.Utilities.SystemSettings;
    using SystemSettings = VideoOS.Vms.Utilities.SystemSettings;

    /// <summary>
    /// This service keeps the tasks table trimmed.  It cleans up expired tasks
    /// for the task types whose retention policy is to trim completed tasks only.
    /// </summary>
    internal sealed class TaskMonitorService : PeriodicTimerServiceBase
    {
        /// <summary>
        /// This is the first interval to call the timer routine.  Our initial interval has some jitter between
        /// 60 and 90 seconds so that HA instances do not contend with each other on a restart.
        /// </summary>
        protected override TimeSpan InitialTimeInterval
        {
            // Next has an exclusive upper bound, so the delay is 60 to 89 whole seconds. A new
            // Random is made on each read.
            get { return TimeSpan.FromSeconds(new Random().Next(60, 90)); }
        }

        /// <summary>
        /// This is the time interval to call the timer routine after each timer routine has returned.
        /// </summary>
        protected override TimeSpan PeriodicTimeInterval
        {
            // Measured from when the previous run returned, so runs never overlap.
            get { return TimeSpan.FromMinutes(1); }
        }

        /// <summary>
        /// Task Monitor task
        /// </summary>
        /// <param name="state">Not used</param>
        protected override void OnTimer(object state)
        {
            using (GeminiRequestContext systemContext = GeminiApplicationCore.RuntimeServiceHost.CreateSystemContext())
            {
                string taskRetentionString;

                // Read system configuration from the database
                try
                {
                    // Read on every run, so a changed retention setting takes effect at the next
                    // tick without a restart.
                    taskRetentionString = ServerInformation.GetSystemSetting(systemContext, SystemSettings.SettingList.TaskRetentionMinutes);
                }
                catch (DatabaseException ex)
                {
                    // Not able to access any database so far.
                    GeminiTrace.Warning(TraceType.General, "A SQL error occurred when reading system setting during cleanup of server tasks. Exception:\r\n{0}", ex.ToString());
                    // This run is skipped. The base class still re-arms the timer, so it is
                    // retried a minute later.
                    return;
                }

                int taskRetentionInt;
                // A null or non-numeric setting skips the cleanup for this run only.
                if (!int.TryParse(taskRetentionString, out taskRetentionInt))
                {
                    GeminiTrace.Warning(TraceType.General, "Failed to parse task retention minutes as an int: String value: '{0}'", taskRetentionString ?? "<null>");
                    return;
                }

                try
                {
                    foreach (TaskTypeInformation taskTypeInfo in TaskTypeInformation.TaskTypesDictionary.Values)
                    {
                        // Task types with any other retention policy are left untouched.
                        if (taskTypeInfo.RetentionPolicy == Task.RetentionPolicy.Default)
                        {
                            Task.CleanupExpiredTasks(systemContext, taskTypeInfo.TaskType, taskRetentionInt);
                        }
                    }
                }
                catch (DatabaseException ex)
                {
                    // A database error stops the remaining task types for this run; they are tried
                    // again on the next tick.
                    GeminiTrace.Warning(TraceType.General, "A SQL error occurred during cleanup of server tasks. Exception:\r\n{0}", ex.ToString());
                }
            }
        }
    }
}
