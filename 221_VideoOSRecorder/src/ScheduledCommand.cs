using VideoOS.Common.Integration.Command;
using VideoOS.Common.Interfaces.Scheduler;

namespace VideoOS.Recorder
{
    /// <summary>
    /// Runs a command once or, with a scheduler and interval, repeatedly, via the recorder's call
    /// context.
    /// </summary>
    internal sealed class ScheduledCommand : ISchedulable
    {
        private CommandBase command;
        private IScheduler scheduler;

        public bool Repeat { get; private set; }
        public uint Interval { get; private set; }

        public IResponseSink ResponseSink { get; set; } // Set by user
        public bool ExecuteAsync { get; set; } // Set by user

        internal ScheduledCommand(CommandBase command)
        {
            this.command = command;
            this.scheduler = null;
            this.Repeat = false;
            this.Interval = 0;
            // Responses are discarded unless the caller sets ResponseSink.
            this.ResponseSink = new NullResponseSink();
            this.ExecuteAsync = false;
        }

        /// <summary>
        /// Interval is in milliseconds, as passed to ScheduleTask.
        /// </summary>
        internal ScheduledCommand(CommandBase command, IScheduler scheduler, uint interval)
        {
            this.command = command;
            this.scheduler = scheduler;
            this.Repeat = true;
            this.Interval = interval;
            this.ResponseSink = new NullResponseSink();
            this.ExecuteAsync = false;
        }

        internal ScheduledCommand(CommandBase command, IScheduler scheduler, System.TimeSpan interval)
            :this(command, scheduler, (uint)interval.TotalMilliseconds)
        {
        }

        public void ProcessTask(System.Guid taskId)
        {
            if (Repeat)
            {
                // schedule execution again before processing the command since we do not want potential delays in the command processing to influence the scheduling
                scheduler.ScheduleTask(this, Interval, taskId); // reschedule with same task id since we want to be able to cancel all instances
            }

            if (ExecuteAsync)
            {
                // asynchronous, blocking is not critical
                CommandProcessor.ProcessAsync(command, Recorder.Instance.RecorderCallContextInfo, ResponseSink);
            }
            else
            {
                // synchronous, blocking is critical
                CommandProcessor.ProcessSync(command, Recorder.Instance.RecorderCallContextInfo, ResponseSink);
            }
        }
    }
}
