using System;

namespace VideoOS.Rules.Interfaces
{
    /// <summary>
    /// Interface which includes the necessary methods for operations on a recurring schedule operation.
    /// </summary>
    public interface IRecurringSchedule
    {
        /// <summary>
        /// Gets the schedule creation time.
        /// </summary>
        DateTime CreationTime
        {
            // Implementations compare scheduled times against this value, so it should stay fixed
            // for the life of the schedule.
            get;
        }

        /// <summary>
        /// Returns the next time from a previous time when a schedule is valid
        /// </summary>
        /// <param name="previousTime">The previous time</param>
        /// <returns>The next time from the previous time when the schedule is valid. Will return DateTimeEmpty if there are no more scheduled times</returns>
        DateTime GetNextScheduleTime(DateTime previousTime);

        /// <summary>
        /// Returns the first time a schedule is valid
        /// </summary>
        /// <returns>The first time when the schedule is valid. Will return DateTimenEmpty if there are no scheduled times</returns>
        DateTime FindFirstScheduleTime();

        /// <summary>
        /// Updates the schedule's parameters. 
        /// Is called by the Rule Engine when the scheduler is created and when the scheduler's configuration is updated.
        /// </summary>
        /// <param name="configuration">The XML string containing parameters that we want to set.</param>
        void ReadXmlString(string configuration);

        /// <summary>
        /// Returns true if the scheduled is configured.
        /// </summary>
        bool IsDefined
        {
            // Callers should check this before asking for schedule times, since an undefined
            // schedule yields no valid times.
            get;
        }
    }
}
