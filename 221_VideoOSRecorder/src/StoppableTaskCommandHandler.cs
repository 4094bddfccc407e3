/*
 * Provides a base for handlers whose commands either start a task or ask to stop one posted
 * earlier. For a stop request, Execute calls StopCommand with the task id and answers
 * TaskStoppedResponse. Otherwise it subscribes to the command's TaskStopped event, runs the
 * subclass's DoExecute, and unsubscribes in a finally block. While subscribed, a TaskStopped event
 * also calls StopCommand with the event's task id.
 */
using System;
using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Command;

namespace VideoOS.Recorder
{
    internal abstract class StoppableTaskCommandHandler : CommandHandlerBase
    {
        protected abstract void StopCommand(long taskId);
        protected abstract void DoExecute(CommandBase command, object state, IResponseSink responseSink);

        internal StoppableTaskCommandHandler()
        {
        }
        
        protected virtual void TaskAdded(IStoppableTaskCommand command)
        {
            command.TaskStopped += StoppableTaskCommand_TaskStopped;
        }

        protected virtual void TaskRemoved(IStoppableTaskCommand command)
        {
            command.TaskStopped -= StoppableTaskCommand_TaskStopped;
        }

        void StoppableTaskCommand_TaskStopped(object sender, StoppableTaskCommandEventArgs e)
        {
            StopCommand(e.TaskId);
        }

        public override void Execute(CommandBase command, object state, IResponseSink responseSink)
        {
            if (command == null)
            {
                throw new ArgumentNullException("command");
            }

            if (responseSink == null)
            {
                throw new ArgumentNullException("responseSink");
            }

            IStoppableTaskCommand stoppableCommand = command as IStoppableTaskCommand;
            if (stoppableCommand == null)
            {
                throw new ArgumentException("Command/Command handler type mismatch", "command");
            }

            // A stop request never reaches DoExecute; it is answered here once StopCommand
            // returns.
            if (stoppableCommand.Stopping)
            {
                // Signal to stop a previously posted command
                
                StopCommand(stoppableCommand.TaskId);

                responseSink.AddResponse(new TaskStoppedResponse());
            }
            else
            {
                // Subscribing before DoExecute lets a TaskStopped raised during execution reach
                // StopCommand. The finally block unsubscribes even if DoExecute throws, so the
                // handler does not stay attached to the command's event.
                TaskAdded(stoppableCommand);

                try
                {
                    DoExecute(command, state, responseSink);
                }
                finally
                {
                    TaskRemoved(stoppableCommand);
                }
            }
        }
    }
}
