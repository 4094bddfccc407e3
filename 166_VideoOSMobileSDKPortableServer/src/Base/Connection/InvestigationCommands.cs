/*
 * Builds investigation commands and sends them over a shared connection. The callback overloads
 * create a Command, set its kind, fill in parameters and pass it to the connection's SendCommand,
 * returning the IAsyncResult. The TimeSpan overloads call those same builders with no callbacks,
 * then wait on the result through ProcessResult. The Async overloads wait through
 * ProcessResultTask instead. Where the reply has a specialised type, the result is wrapped in it.
 * The error properties read through to the connection, so they report on whatever command that
 * connection last handled.
 */
using System;
using System.Threading.Tasks;
using VideoOS.Mobile.Portable.MetaChannel;
using VideoOS.Mobile.Portable.Utilities;
using VideoOS.Mobile.Portable.VideoChannel.Params;
using VideoOS.Mobile.SDK.Portable.Server.Base.CommandResults;
using VideoOS.Mobile.SDK.Portable.Server.Interfaces;

namespace VideoOS.Mobile.SDK.Portable.Server.Base.Connection
{
    public class InvestigationCommands : IInvestigationsAsync, IInvestigationsSync, IInvestigationsAwait, IErrorResult
    {
        /// <summary>
        /// Held for the life of the object; every command from every overload goes out through this
        /// one connection.
        /// </summary>
        private readonly IConnection _connection;
        private readonly IErrorResult _errorResult;

        public InvestigationCommands(IConnection connection)
        {
            _connection = connection;
            // The as cast leaves this null when the connection does not implement IErrorResult,
            // and the three error properties depend on it being set.
            _errorResult = connection as IErrorResult;
        }

        /// <summary>
        /// The last argument to SendCommand is a factory that turns the raw response into a
        /// CreateInvestigationResponse, so the callbacks receive the specialised type. Methods that
        /// pass no factory give their callbacks a BaseCommandResponse.
        /// </summary>
        public IAsyncResult CreateInvestigation(InvestigationParams investigationParams, OnResponse<CreateInvestigationResponse> onSuccess = null, OnResponse<CreateInvestigationResponse> onFail = null)
        {
            var command = new Command();
            command.SetCommandKind(Command.CommandKinds.CreateInvestigation);

            // The command is passed by ref, so ConvertToCommand may fill it in or replace it, and
            // whatever instance it leaves in the variable is the one sent.
            investigationParams.ConvertToCommand(ref command);

            var asyncResult = _connection.SendCommand(command, onSuccess, onFail, response => { return new CreateInvestigationResponse(response); });
            return asyncResult;
        }

        /// <summary>
        /// Builds a command the same way as UpdateInvestigationData; the two differ only in the
        /// command kind.
        /// </summary>
        public IAsyncResult UpdateInvestigation(InvestigationParams investigationParams, OnResponse<BaseCommandResponse> onSuccess = null, OnResponse<BaseCommandResponse> onFail = null)
        {
            var command = new Command();
            command.SetCommandKind(Command.CommandKinds.UpdateInvestigation);

            investigationParams.ConvertToCommand(ref command);

            var asyncResult = _connection.SendCommand(command, onSuccess, onFail);
            return asyncResult;
        }

        public IAsyncResult UpdateInvestigationData(InvestigationParams investigationParams, OnResponse<BaseCommandResponse> onSuccess = null, OnResponse<BaseCommandResponse> onFail = null)
        {
            var command = new Command();
            command.SetCommandKind(Command.CommandKinds.UpdateInvestigationData);

            investigationParams.ConvertToCommand(ref command);

            var asyncResult = _connection.SendCommand(command, onSuccess, onFail);
            return asyncResult;
        }

        /// <summary>
        /// The investigation is identified only by the ItemId parameter, which holds the Guid in
        /// its default hyphenated string form.
        /// </summary>
        public IAsyncResult CancelInvestigationUpdate(Guid investigationId, OnResponse<BaseCommandResponse> onSuccess = null, OnResponse<BaseCommandResponse> onFail = null)
        {
            var command = new Command();
            command.SetCommandKind(Command.CommandKinds.CancelInvestigationUpdate);
            command.InputParams.Add(new Parameter("ItemId", investigationId.ToString()));

            var asyncResult = _connection.SendCommand(command, onSuccess, onFail);
            return asyncResult;
        }

        public IAsyncResult DeleteInvestigation(Guid investigationId, OnResponse<BaseCommandResponse> onSuccess = null, OnResponse<BaseCommandResponse> onFail = null)
        {
            var command = new Command();
            command.SetCommandKind(Command.CommandKinds.DeleteInvestigation);
            command.InputParams.Add(new Parameter("ItemId", investigationId.ToString()));

            var asyncResult = _connection.SendCommand(command, onSuccess, onFail);
            return asyncResult;
        }

        /// <summary>
        /// includePackages defaults to false, so callers must opt in to ask for package data.
        /// </summary>
        public IAsyncResult GetInvestigation(Guid investigationId, bool includePackages = false, OnResponse<GetInvestigationsResponse> onSuccess = null, OnResponse<GetInvestigationsResponse> onFail = null)
        {
            var command = new Command();
            command.SetCommandKind(Command.CommandKinds.GetInvestigation);
            command.InputParams.Add(new Parameter("ItemId", investigationId.ToString()));
            // The flag is turned into a string by ParamsHelper.BoolConvertionTo rather than
            // bool.ToString, so the value on the wire follows that helper's format.
            command.InputParams.Add(new Parameter("IncludePackages", ParamsHelper.BoolConvertionTo(includePackages)));

            var asyncResult = _connection.SendCommand(command, onSuccess, onFail, response => { return new GetInvestigationsResponse(response); });
            return asyncResult;
        }

        /// <summary>
        /// Sends a GetChangesStateId command with both the Investigations and
        /// OldExportsChangesStateId flags set to Yes. No investigation id is sent.
        /// </summary>
        public IAsyncResult CheckForInvestigationChanges(OnResponse<CheckForChangesResponse> onSuccess = null, OnResponse<CheckForChangesResponse> onFail = null)
        {
            var command = new Command();
            command.SetCommandKind(Command.CommandKinds.GetChangesStateId);
            command.InputParams.Add(new Parameter("Investigations", "Yes"));
            command.InputParams.Add(new Parameter("OldExportsChangesStateId", "Yes"));

            var asyncResult = _connection.SendCommand(command, onSuccess, onFail, response => { return new CheckForChangesResponse(response); });
            return asyncResult;
        }

        /// <summary>
        /// Calls the callback overload with no callbacks, so the result is read only through
        /// ProcessResult.
        /// </summary>
        public CreateInvestigationResponse CreateInvestigation(InvestigationParams investigationParams, TimeSpan timeout)
        {
            var asyncResult = CreateInvestigation(investigationParams);
            // Waits on the pending command for at most the given timeout and returns what the
            // connection produced for it.
            var result = _connection.ProcessResult(asyncResult, timeout);
            // The general result is wrapped in CreateInvestigationResponse so callers get the same
            // type the callback path builds with its factory.
            return new CreateInvestigationResponse(result);
        }

        /// <summary>
        /// No specialised response type exists for this command, so the connection's result is
        /// returned unchanged.
        /// </summary>
        public BaseCommandResponse UpdateInvestigation(InvestigationParams investigationParams, TimeSpan timeout)
        {
            var asyncResult = UpdateInvestigation(investigationParams);
            var result = _connection.ProcessResult(asyncResult, timeout);
            return result;
        }

        public BaseCommandResponse UpdateInvestigationData(InvestigationParams investigationParams, TimeSpan timeout)
        {
            var asyncResult = UpdateInvestigationData(investigationParams);
            var result = _connection.ProcessResult(asyncResult, timeout);
            return result;
        }

        public BaseCommandResponse CancelInvestigationUpdate(Guid investigationId, TimeSpan timeout)
        {
            var asyncResult = CancelInvestigationUpdate(investigationId);
            var result = _connection.ProcessResult(asyncResult, timeout);
            return result;
        }

        public BaseCommandResponse DeleteInvestigation(Guid investigationId, TimeSpan timeout)
        {
            var asyncResult = DeleteInvestigation(investigationId);
            var result = _connection.ProcessResult(asyncResult, timeout);
            return result;
        }

        public GetInvestigationsResponse GetInvestigation(Guid investigationId, TimeSpan timeout, bool includePackages = false)
        {
            var asyncResult = GetInvestigation(investigationId, includePackages);
            var result = _connection.ProcessResult(asyncResult, timeout);
            return new GetInvestigationsResponse(result);
        }

        public CheckForChangesResponse CheckForInvestigationChanges(TimeSpan timeout)
        {
            var asyncResult = CheckForInvestigationChanges();
            var result = _connection.ProcessResult(asyncResult, timeout);
            return new CheckForChangesResponse(result);
        }

        /// <summary>
        /// Same as the TimeSpan overload, but the wait is awaited through ProcessResultTask instead
        /// of blocking on ProcessResult.
        /// </summary>
        public async Task<CreateInvestigationResponse> CreateInvestigationAsync(InvestigationParams investigationParams, TimeSpan timeout)
        {
            var asyncResult = CreateInvestigation(investigationParams);
            var result = await _connection.ProcessResultTask(asyncResult, timeout);
            return new CreateInvestigationResponse(result);
        }

        public async Task<BaseCommandResponse> UpdateInvestigationAsync(InvestigationParams investigationParams, TimeSpan timeout)
        {
            var asyncResult = UpdateInvestigation(investigationParams);
            var result = await _connection.ProcessResultTask(asyncResult, timeout);
            return result;
        }

        public async Task<BaseCommandResponse> UpdateInvestigationDataAsync(InvestigationParams investigationParams, TimeSpan timeout)
        {
            var asyncResult = UpdateInvestigationData(investigationParams);
            var result = await _connection.ProcessResultTask(asyncResult, timeout);
            return result;
        }

        public async Task<BaseCommandResponse> CancelInvestigationUpdateAsync(Guid investigationId, TimeSpan timeout)
        {
            var asyncResult = CancelInvestigationUpdate(investigationId);
            var result = await _connection.ProcessResultTask(asyncResult, timeout);
            return result;
        }

        public async Task<BaseCommandResponse> DeleteInvestigationAsync(Guid investigationId, TimeSpan timeout)
        {
            var asyncResult = DeleteInvestigation(investigationId);
            var result = await _connection.ProcessResultTask(asyncResult, timeout);
            return result;
        }

        public async Task<GetInvestigationsResponse> GetInvestigationAsync(Guid investigationId, TimeSpan timeout, bool includePackages = false)
        {
            var asyncResult = GetInvestigation(investigationId, includePackages);
            var result = await _connection.ProcessResultTask(asyncResult, timeout);
            return new GetInvestigationsResponse(result);
        }

        public async Task<CheckForChangesResponse> CheckForInvestigationChangesAsync(TimeSpan timeout)
        {
            var asyncResult = CheckForInvestigationChanges();
            var result = await _connection.ProcessResultTask(asyncResult, timeout);
            return new CheckForChangesResponse(result);
        }

        /// <summary>
        /// Read from the connection at call time, so it reflects the connection's state and not a
        /// value stored by this object.
        /// </summary>
        public Command.CommandResultTypes Result
        {
            get => _errorResult.Result;
        }

        public string ErrorMessage
        {
            get => _errorResult.ErrorMessage;
        }

        public ErrorCodes ErrorCode
        {
            get => _errorResult.ErrorCode;
        }
    }
}
