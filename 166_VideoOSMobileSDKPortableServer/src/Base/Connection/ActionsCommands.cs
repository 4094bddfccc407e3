using System;
using VideoOS.Mobile.Portable.MetaChannel;
using VideoOS.Mobile.Portable.VideoChannel.Params;
using VideoOS.Mobile.SDK.Portable.Server.Base.CommandResults;
using VideoOS.Mobile.SDK.Portable.Server.Interfaces;

namespace VideoOS.Mobile.SDK.Portable.Server.Base.Connection
{
    /// <summary>
    /// Contains implementation of commands related to actions on the server
    /// </summary>
    public class ActionsCommands : IActionsAsync, IActionsSync
    {
        /// <summary>
        /// All commands of this class are sent through this connection and blocking calls wait on
        /// it, so the class holds no state of its own beyond it.
        /// </summary>
        private readonly IConnection _connection;

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="connection">The connection that is executing the commands.</param>
        public ActionsCommands(IConnection connection)
        {
            _connection = connection;
        }

        /// <summary>
        /// Synchronous version of <see cref="IActionsAsync.GetActions(VideoOS.Mobile.Portable.VideoChannel.Params.OutputsEventsParams,VideoOS.Mobile.SDK.Portable.Server.Interfaces.OnResponse{VideoOS.Mobile.SDK.Portable.Server.Base.CommandResults.GetActionsResponse},VideoOS.Mobile.SDK.Portable.Server.Interfaces.OnResponse{VideoOS.Mobile.SDK.Portable.Server.Base.CommandResults.GetActionsResponse})"/>.
        /// This is a blocking method.
        /// </summary>
        /// <param name="actionsParams">Get actions parameters.</param>
        /// <param name="timeout">Timeout for how long to wait for response.</param>
        /// <returns>List of available actions to execute.</returns>
        public GetActionsResponse GetActions(OutputsEventsParams actionsParams, TimeSpan timeout)
        {
            // Passing null callbacks leaves the result to be collected by ProcessResult below,
            // which blocks for up to the given timeout.
            var result = GetActions(actionsParams, null, null);
            // ProcessResult returns a plain BaseCommandResponse, so it is wrapped again to give
            // callers the typed actions list.
            return new GetActionsResponse(_connection.ProcessResult(result, timeout));
        }

        /// <summary>
        /// Synchronous version of <see cref="IActionsAsync.ActivateAction"/>.
        /// This is a blocking method.
        /// </summary>
        /// <param name="activateParams">Parameters for specific action to execute.</param>
        /// <param name="timeout">Timeout for how long to wait for response.</param>
        /// <returns>Response informing if the execution was successful.</returns>
        public BaseCommandResponse ActivateAction(ActivateParams activateParams, TimeSpan timeout)
        {
            // Both callbacks are null because the outcome is read back through the returned
            // IAsyncResult instead.
            var result = ActivateAction(activateParams, null, null);
            return _connection.ProcessResult(result, timeout);
        }

        /// <summary>
        /// Retrieves the list of actions supported by the server.
        ///
        /// Asynchronous version.
        /// </summary>
        /// <param name="actionsParams">Action parameters containing request type and channel id.</param>
        /// <param name="onSuccess">Called when operation has success.</param>
        /// <param name="onFail">Called when operation has failed.</param>
        /// <returns></returns>
        public IAsyncResult GetActions(OutputsEventsParams actionsParams,
            OnResponse<GetActionsResponse> onSuccess = null,
            OnResponse<GetActionsResponse> onFail = null)
        {
            var command = new Command();
            command.SetCommandKind(Command.CommandKinds.GetOutputsAndEvents);
            // The command kind is set first and the parameters are then written into the same
            // command by reference, so the parameters fill in the fields of this command and do
            // not replace its kind.
            actionsParams.ConvertToCommand(ref command);
            // The factory turns the raw response into GetActionsResponse before it reaches
            // onSuccess or onFail.
            return _connection.SendCommand(command, onSuccess, onFail,
                baseCommandResponse => new GetActionsResponse(baseCommandResponse));
        }

        /// <summary>
        /// Executes specific action available in a channel.
        ///
        /// Asynchronous version.
        /// </summary>
        /// <param name="activateParams">Action parameters containing action id, action parameters and other params.</param>
        /// <param name="onSuccess">Called when operation has success.</param>
        /// <param name="onFail">Called when operation has failed.</param>
        /// <returns></returns>
        public IAsyncResult ActivateAction(ActivateParams activateParams,
            OnResponse<BaseCommandResponse> onSuccess = null,
            OnResponse<BaseCommandResponse> onFail = null)
        {
            var command = new Command();
            command.SetCommandKind(Command.CommandKinds.RequestActivation);
            activateParams.ConvertToCommand(ref command);
            // No factory is given because the callbacks already take BaseCommandResponse.
            return _connection.SendCommand(command, onSuccess, onFail);
        }
    }
}
