using System;
using Microsoft.Extensions.Logging;
using VideoOS.Common.Integration.Command;
using VideoOS.Common.Interfaces.Scheduler;

namespace VideoOS.Recorder
{
    internal sealed class ReapplyHardwareSettingsManagerProvider : IReapplyHardwareSettingsManagerProvider
    {
        private readonly IRecorderEnvironment environment;

        /// <summary>
        /// Reference to the <see cref="VideoOS.Common.Interfaces.Scheduler.IScheduler"/> singleton provided by <see cref="IRecorderEnvironment"/>.
        /// </summary>
        public IScheduler Scheduler => this.environment.Scheduler;

        /// <summary>
        /// Gets the RecorderInfo singleton
        /// </summary>
        public IRecorderInfo RecorderInfo => environment.RecorderInfo;

        /// <summary>
        /// Gets the ILogger instance
        /// </summary>
        public ILogger EngineLogger => environment.EngineLogger;

        private readonly object instanceLock = new object();
        /// <summary>
        /// Interval between repeated reapply runs after the first scheduled time.
        /// </summary>
        private TimeSpan repeatInterval = new TimeSpan(24, 00, 00);

        public ReapplyHardwareSettingsManagerProvider(IRecorderEnvironment recorderEnviroment)
        {
            environment = recorderEnviroment;
        }

        /// <summary>
        /// Updates the schedule with the new time, enables it if not already enabled
        /// </summary>
        /// <param name="timeToFire">The datetime for the scheduled time to trigger the re-apply.</param>
        public void UpdatedReapplyHardwareSettingsSchedule(DateTime timeToFire)
        {
            // Cancels any task already scheduled first, so that each call leaves at most one
            // repeating reapply task; without this a second call would leave the old task firing
            // alongside the new one.
            DisableReapplyHardwareSettingsSchedule();

            // Both schedule and disable take this lock, so the stored task id and the scheduler
            // stay in step when called from several threads.
            lock (instanceLock)
            {
                var scheduler = this.Scheduler;
                // The new task id is stored in RecorderInfo so a later disable can find and cancel
                // it; the command repeats every repeatInterval, 24 hours, after its first run at
                // timeToFire.
                RecorderInfo.ScheduledReapplyHardwareSettingsTaskId = Scheduler.ScheduleTask(new ScheduledCommand(new ReapplySettingsCommand(), scheduler, repeatInterval), timeToFire);
                // The hour and minute are logged in local time, so a timeToFire given in UTC shows
                // as the local clock time.
                EngineLogger.LogInformation("ReapplyHardwareSettingsManager->UpdatedReapplyHardwareSettingsSchedule Enabled re-apply hardware schedule at {0}:{1} Local time every 24 hours", timeToFire.ToLocalTime().Hour, timeToFire.ToLocalTime().Minute);
            }
        }

        /// <summary>
        /// Disables the reapply hardware settings schedule
        /// </summary>
        public void DisableReapplyHardwareSettingsSchedule()
        {
            lock (instanceLock)
            {
                // Guid.Empty marks that no task is scheduled, so nothing is looked up or
                // cancelled.
                if (!Equals(RecorderInfo.ScheduledReapplyHardwareSettingsTaskId, Guid.Empty))
                {
                    // The id is cleared only when the scheduler still knows the task; if the task
                    // is gone, the stale id stays and the next call checks it again.
                    if (Scheduler.FindTask(RecorderInfo.ScheduledReapplyHardwareSettingsTaskId) != null)
                    {
                        Scheduler.CancelTask(RecorderInfo.ScheduledReapplyHardwareSettingsTaskId);
                        RecorderInfo.ScheduledReapplyHardwareSettingsTaskId = Guid.Empty;
                        EngineLogger.LogInformation("ReapplyHardwareSettingsManager->DisableReapplyHardwareSettingsSchedule Disabled re-apply hardware schedule");
                    }
                }
            }
        }
    }
}
