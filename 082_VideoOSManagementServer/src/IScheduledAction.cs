using System;

namespace VideoOS.Management.Server
{
    /// <summary>
    /// An action that runs on a schedule.
    /// </summary>
    /// <typeparam name="T">Type of the schedule data.</typeparam>
    public interface IScheduledAction<T> : IDisposable
    {
        /// <summary>
        /// The interval of the schedule.
        /// </summary>
        TimeSpan ScheduleTimeSpan { get; }

        /// <summary>
        /// Starts the schedule.
        /// </summary>
        /// <param name="scheduleData">The data for the schedule.</param>
        void StartSchedule(T scheduleData);

        /// <summary>
        /// Stops the schedule.
        /// </summary>
        void StopSchedule();
    }
}
