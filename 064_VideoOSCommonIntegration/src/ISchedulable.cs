using System;
using System.Linq;

namespace VideoOS.Common.Integration
{
    /// <summary>
    /// Implement to make task schedulable at specific times with Scheduler.
    /// </summary>
    public interface ISchedulable
    {
        /// <summary>
        /// Method called from scheduler when a certain sheduled point in time has arrived.
        /// </summary>
        /// <param name="TaskId">Task id for the specific ISchedulable scheduled task.</param>
        void ProcessTask(Guid TaskId);
    }
}
