using System;
using VideoOS.Mobile.Portable.MetaChannel;
using VideoOS.Mobile.Portable.VideoChannel.Params;
using VideoOS.Mobile.SDK.Portable.Server.Base.CommandResults;
using VideoOS.Mobile.SDK.Portable.Server.Interfaces;

namespace VideoOS.Mobile.SDK.Portable.Server.Base.Connection
{
    /// <summary>
    /// Class for sending commands related to alarms to server.
    /// </summary>
    public class AlarmCommands : IAlarmsAsync, IAlarmsSync, IErrorResult
    {
        /// <summary>
        /// Shared with other command classes built on the same connection, so the error properties
        /// here are not limited to alarm commands.
        /// </summary>
        private readonly IConnection _connection;
        private readonly IErrorResult _errorResult;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="connection">The connection that is executing the commands.</param>
        public AlarmCommands(IConnection connection)
        {
            _connection = connection;
            // Null when the connection does not implement IErrorResult, in which case reading
            // Result, ErrorMessage or ErrorCode throws.
            _errorResult = connection as IErrorResult;
        }

        /// <summary>
        /// Command to get list of alarms.
        ///
        /// Asynchronous version.
        /// </summary>
        /// <param name="getAlarmParams">Parameters contain information so that it is possible to retrieve parts of the alarm list.</param>
        /// <param name="onSuccess">Called when command success.</param>
        /// <param name="onFail">Called when command fail.</param>
        /// <returns></returns>
        public IAsyncResult GetAlarmList(GetAlarmParams getAlarmParams,
            OnResponse<GetAlarmListResponse> onSuccess = null,
            OnResponse<GetAlarmListResponse> onFail = null)
        {
            var command = new Command();
            command.SetCommandKind(Command.CommandKinds.GetAlarmList);
            // The parameters are written into the command after its kind is set, by reference to
            // the same command.
            getAlarmParams.ConvertToCommand(ref command);
            // The factory gives both onSuccess and onFail a typed GetAlarmListResponse.
            return _connection.SendCommand(command, onSuccess, onFail,
                response => new GetAlarmListResponse(response));
        }

        /// <summary>
        /// Command to update
        /// </summary>
        /// <param name="updateAlarmParams"></param>
        /// <param name="onSuccess"></param>
        /// <param name="onFail"></param>
        /// <returns></returns>
        public IAsyncResult UpdateAlarm(UpdateAlarmParams updateAlarmParams,
            OnResponse<BaseCommandResponse> onSuccess = null,
            OnResponse<BaseCommandResponse> onFail = null)
        {
            var command = new Command();
            command.SetCommandKind(Command.CommandKinds.UpdateAlarm);
            updateAlarmParams.ConvertToCommand(ref command);
            // Update and acknowledge pass no factory, since their callbacks take
            // BaseCommandResponse directly.
            return _connection.SendCommand(command, onSuccess, onFail);
        }

        /// <summary>
        /// Command to get information about available settings related to alarm functionality.
        ///
        /// Asynchronous version.
        /// </summary>
        /// <param name="onSuccess">Called when command success.</param>
        /// <param name="onFail">Called when command fail.</param>
        /// <returns></returns>
        public IAsyncResult GetAlarmDataSettings(OnResponse<GetAlarmDataSettingsResponse> onSuccess = null,
            OnResponse<GetAlarmDataSettingsResponse> onFail = null)
        {
            var command = new Command();
            command.SetCommandKind(Command.CommandKinds.GetAlarmDataSettings);
            // Sent with no parameters beyond the command kind.
            return _connection.SendCommand(command, onSuccess, onFail,
                response => new GetAlarmDataSettingsResponse(response));
        }

        /// <summary>
        /// Command to retrieve permitted users information.
        ///
        /// Asynchronous version.
        /// </summary>
        /// <param name="permittedUsersParams">Parameters containing alarm filtering, limitation and domain.</param>
        /// <param name="onSuccess">Called when command success.</param>
        /// <param name="onFail">Called when command fail.</param>
        /// <returns></returns>
        public IAsyncResult GetPermittedUsers(PermittedUsersParams permittedUsersParams,
            OnResponse<GetPermittedUsersResponse> onSuccess = null,
            OnResponse<GetPermittedUsersResponse> onFail = null)
        {
            var command = new Command();
            command.SetCommandKind(Command.CommandKinds.GetPermittedUsers);
            permittedUsersParams.ConvertToCommand(ref command);
            // Wrapped in GetPermittedUsersResponse for the callbacks only. The blocking overload
            // below returns the unwrapped response.
            return _connection.SendCommand(command, onSuccess, onFail, response => new GetPermittedUsersResponse(response));
        }

        /// <summary>
        /// Command to acknowledge an alarm and optional trigger a corresponding custom event.
        /// </summary>
        /// <param name="acknowledgeAlarmParams"></param>
        /// <param name="onSuccess"></param>
        /// <param name="onFail"></param>
        /// <returns></returns>
        public IAsyncResult AcknowledgeAlarm(AcknowledgeAlarmParams acknowledgeAlarmParams,
            OnResponse<BaseCommandResponse> onSuccess = null,
            OnResponse<BaseCommandResponse> onFail = null)
        {
            var command = new Command();
            command.SetCommandKind(Command.CommandKinds.AcknowledgeAlarm);
            // Any optional custom event to trigger is carried in the parameters, not set here.
            acknowledgeAlarmParams.ConvertToCommand(ref command);
            return _connection.SendCommand(command, onSuccess, onFail);
        }

        /// <summary>
        /// Synchronous version of <see cref="GetAlarmList(VideoOS.Mobile.Portable.VideoChannel.Params.GetAlarmParams,VideoOS.Mobile.SDK.Portable.Server.Interfaces.OnResponse{VideoOS.Mobile.SDK.Portable.Server.Base.CommandResults.GetAlarmListResponse},VideoOS.Mobile.SDK.Portable.Server.Interfaces.OnResponse{VideoOS.Mobile.SDK.Portable.Server.Base.CommandResults.GetAlarmListResponse})"/>.
        /// This is a blocking method that can be used directly from a background thread.
        /// </summary>
        /// <param name="getAlarmParams">Parameters contain information so that it is possible to retrieve parts of the alarm list.</param>
        /// <param name="timeout">How long to wait for command response before raising Exception.</param>
        /// <returns></returns>
        public GetAlarmListResponse GetAlarmList(GetAlarmParams getAlarmParams, TimeSpan timeout)
        {
            // With null callbacks the outcome is collected only by ProcessResult.
            var iAsyncResult = GetAlarmList(getAlarmParams, null, null);
            // Rewrapped, because ProcessResult gives back the base response type.
            return new GetAlarmListResponse( _connection.ProcessResult(iAsyncResult, timeout));
        }

        /// <summary>
        /// Synchronous version of <see cref="UpdateAlarm"/>.
        /// This is a blocking method that can be used directly from a background thread.
        /// </summary>
        /// <param name="updateAlarmParams"></param>
        /// <param name="timeout">How long to wait for command response before raising Exception.</param>
        /// <returns></returns>
        public BaseCommandResponse UpdateAlarm(UpdateAlarmParams updateAlarmParams, TimeSpan timeout)
        {
            // The result is returned without wrapping, matching the BaseCommandResponse type of
            // the async callbacks.
            var iAsyncResult = UpdateAlarm(updateAlarmParams, null, null);
            return _connection.ProcessResult(iAsyncResult, timeout);
        }

        /// <summary>
        /// Synchronous version of <see cref="GetAlarmDataSettings(VideoOS.Mobile.SDK.Portable.Server.Interfaces.OnResponse{VideoOS.Mobile.SDK.Portable.Server.Base.CommandResults.GetAlarmDataSettingsResponse},VideoOS.Mobile.SDK.Portable.Server.Interfaces.OnResponse{VideoOS.Mobile.SDK.Portable.Server.Base.CommandResults.GetAlarmDataSettingsResponse})"/>.
        /// This is a blocking method that can be used directly from a background thread.
        /// </summary>
        /// <param name="timeout">How long to wait for command response before raising Exception.</param>
        /// <returns></returns>
        public GetAlarmDataSettingsResponse GetAlarmDataSettings(TimeSpan timeout)
        {
            // This overload has no parameter object, so the command carries only its kind.
            var iAsyncResult = GetAlarmDataSettings(null, null);
            return new GetAlarmDataSettingsResponse(_connection.ProcessResult(iAsyncResult, timeout));
        }

        /// <summary>
        /// Synchronous version of <see cref="GetPermittedUsers(VideoOS.Mobile.Portable.VideoChannel.Params.PermittedUsersParams,VideoOS.Mobile.SDK.Portable.Server.Interfaces.OnResponse{VideoOS.Mobile.SDK.Portable.Server.Base.CommandResults.GetPermittedUsersResponse},VideoOS.Mobile.SDK.Portable.Server.Interfaces.OnResponse{VideoOS.Mobile.SDK.Portable.Server.Base.CommandResults.GetPermittedUsersResponse})"/>.
        /// This is a blocking method that can be used directly from a background thread.
        /// </summary>
        /// <param name="permittedUsersParams">Parameters containing alarm filtering, limitation and domain.</param>
        /// <param name="timeout">How long to wait for command response before raising Exception.</param>
        /// <returns></returns>
        public BaseCommandResponse GetPermittedUsers(PermittedUsersParams permittedUsersParams, TimeSpan timeout)
        {
            var iAsyncResult = GetPermittedUsers(permittedUsersParams, null, null);
            // Returned as BaseCommandResponse, unlike GetAlarmList. Callers wanting the typed
            // permitted-users data must wrap it in GetPermittedUsersResponse themselves.
            return _connection.ProcessResult(iAsyncResult, timeout);
        }

        /// <summary>
        /// Synchronous version of <see cref="AcknowledgeAlarm"/>.
        /// This is a blocking method that can be used directly from a background thread.
        /// </summary>
        /// <param name="acknowledgeAlarmParams"></param>
        /// <param name="timeout">How long to wait for command response before raising Exception.</param>
        /// <returns></returns>
        public BaseCommandResponse AcknowledgeAlarm(AcknowledgeAlarmParams acknowledgeAlarmParams, TimeSpan timeout)
        {
            // The timeout only limits how long this call blocks in ProcessResult.
            var iAsyncResult = AcknowledgeAlarm(acknowledgeAlarmParams, null, null);
            return _connection.ProcessResult(iAsyncResult, timeout);
        }

        /// <summary>
        /// Receive the Result form the last command.
        /// </summary>
        public Command.CommandResultTypes Result => _errorResult.Result;

        /// <summary>
        /// Receive the ErrorMessage form the last command.
        /// </summary>
        public string ErrorMessage => _errorResult.ErrorMessage;

        /// <summary>
        /// Receive the ErrorCode form the last command.
        /// </summary>
        public ErrorCodes ErrorCode => _errorResult.ErrorCode;
    }
}
