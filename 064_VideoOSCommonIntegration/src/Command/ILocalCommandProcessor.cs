/*
 * Runs a command locally, either returning a collector to pull responses from or handing each
 * response to a callback.
 */
namespace VideoOS.Common.Integration.Command
{
    using System;

    public interface ILocalCommandProcessor
    {
        IResponseCollector ProcessCommandAsync<TCommand>(TCommand command, Object state) where TCommand : CommandBase;

        void ProcessCommandAsync<TCommand>(TCommand command, Object state, Action<TCommand, ResponseBase> responseAction) where TCommand : CommandBase;
    }
}
