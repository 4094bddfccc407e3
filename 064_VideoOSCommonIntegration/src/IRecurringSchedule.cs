using System;

namespace VideoOS.Common.Integration
{
    /// <summary>
    /// Represents a recurring schedule.
    /// </summary>
    public interface IRecurringSchedule
    {
        /// <summary>
        /// Gets the time that this object was created.
        /// </summary>
        DateTime CreationTime { get; }

        /// <summary>
        /// Gets the next time that this schedule will occur.
        /// </summary>
        /// <param name="previousTime">The previous time.</param>
        DateTime GetNextScheduleTime(DateTime previousTime);
        
        /// <summary>
        /// Finds the first time based on the settings in this object.
        /// </summary>
        DateTime FindFirstScheduleTime();
        
        /// <summary>
        /// Reads the schedule from an XML formatted string.
        /// </summary>
        /// <param name="configuration">The configuration.</param>
        /// <remarks>Should only be called once after construction of this object.</remarks>
        void ReadXmlString(string configuration);

        /// <summary>
        /// Gets a value indicating whether this <see cref="IRecurringSchedule"/> is defined.
        /// </summary>
        bool IsDefined { get; }
    }
}
