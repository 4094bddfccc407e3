/*
 * Wraps a command so a scheduler can run it once or repeatedly through the command processor as
 * the server's own service user. A repeating instance re-queues itself with the same scheduler
 * each time it runs. The response sink and the sync or async mode are public setters, so they can
 * be changed before any run.
 */
using VideoOS.Common.Integration.Command;
using VideoOS.Common.Interfaces.Scheduler;
using VideoOS.Vms.Utilities.Scheduler;
using System;

namespace VideoOS.Server.CommandHandler
{
    internal sealed class ScheduledCommand : ISchedulable
    {
        private CommandBase command;
        private Scheduler scheduler;

        public bool Repeat { get; private set; }
        public uint Interval { get; private set; }
        public IResponseSink ResponseSink { get; set; }
        public bool ExecuteAsync { get; set; }

        public ScheduledCommand(CommandBase command)
        {
            this.command = command;

            scheduler = null;
            Repeat = false;
            Interval = 0;

            ResponseSink = new NullResponseSink();
            ExecuteAsync = false;
        }

        /// <summary>
        /// Interval is passed unchanged to ScheduleTask on every run; the TimeSpan overload
        /// converts it to whole milliseconds, so 2.5 seconds becomes 2500.
        /// </summary>
        public ScheduledCommand(CommandBase command, Scheduler scheduler, uint interval)
        {
            this.command = command;

            this.scheduler = scheduler;
            Repeat = true;
            Interval = interval;

            ResponseSink = new NullResponseSink();
            ExecuteAsync = false;
        }

        public ScheduledCommand(CommandBase command, Scheduler scheduler, TimeSpan interval) : this(command, scheduler, (uint)interval.TotalMilliseconds)
        {
        }

        public void ProcessTask(Guid taskId)
        {
            // The next run is queued before the command executes, so a command that throws from
            // ProcessSync already has its next run scheduled.
            if (Repeat)
            {
                scheduler.ScheduleTask(this, Interval);
            }

            if (ExecuteAsync)
            {
                CommandProcessor.ProcessAsync(command, Server.Instance.CreateServerServiceCallContextUserInfo(), ResponseSink);
            }
            else
            {
                CommandProcessor.ProcessSync(command, Server.Instance.CreateServerServiceCallContextUserInfo(), ResponseSink);
            }
        }
    }
}
