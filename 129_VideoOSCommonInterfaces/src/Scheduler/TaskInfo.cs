/*
 * Pairs a schedulable task with an id and a timestamp; all three are get-only and are set only in
 * the constructor.
 */
using System;
using System.Threading.Tasks;

namespace VideoOS.Common.Interfaces.Scheduler
{
    public class TaskInfo
    {
        public Guid TaskId { get; }           // immutable

        public ISchedulable Task { get; }

        public DateTime TimeStamp { get; }          // immutable

        /// <summary>
        /// No argument is checked, so a null task, an empty Guid or a timestamp of any DateTimeKind
        /// is stored exactly as passed.
        /// </summary>
        public TaskInfo(Guid taskId, ISchedulable task, DateTime timeStamp)
        {
            TaskId = taskId;
            Task = task;
            TimeStamp = timeStamp;
        }
    }
}
