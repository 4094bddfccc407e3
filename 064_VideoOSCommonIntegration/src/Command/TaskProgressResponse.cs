/*
 * Task response reporting when the task started and how far it has progressed.
 */
using System;

namespace VideoOS.Common.Integration.Command
{
    public class TaskProgressResponse : TaskResponseBase
    {
        public DateTime StartTime { get; private set; }

        public int PercentComplete { get; private set; }

        public TaskProgressResponse(DateTime startTime, int percentComplete) 
        {
            StartTime = startTime;
            // Stored as given; nothing keeps it within 0 to 100.
            PercentComplete = percentComplete;
        }
    }
}
