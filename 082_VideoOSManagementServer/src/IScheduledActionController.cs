using System;

namespace VideoOS.Management.Server
{
    /// <summary>
    /// Controls the schedule of a scheduled action.
    /// </summary>
    /// <typeparam name="T">Type of the configuration.</typeparam>
    public interface IScheduledActionController<T> : IDisposable
    {
        /// <summary>
        /// Updates the schedule using the given configuration provider.
        /// </summary>
        /// <param name="scheduleActionConfigurationProvider">Provider of the schedule configuration.</param>
        void UpdateSchedule(IScheduledActionConfigurationProvider<T> scheduleActionConfigurationProvider);
    }
}
