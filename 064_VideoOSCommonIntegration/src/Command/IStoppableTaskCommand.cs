/*
 * Task command that can be told to stop, with a Stopping flag and a TaskStopped event.
 */
namespace VideoOS.Common.Integration.Command
{
    using System;
    public interface IStoppableTaskCommand : ITaskCommandBase
    {
        event EventHandler<StoppableTaskCommandEventArgs> TaskStopped;

        bool Stopping { get; }

        void StopTask();
    }
}
