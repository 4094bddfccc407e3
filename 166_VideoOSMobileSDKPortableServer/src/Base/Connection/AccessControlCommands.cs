using System;
using System.Collections.Generic;
using VideoOS.Mobile.Portable.MetaChannel;
using VideoOS.Mobile.Portable.VideoChannel.Params.AccessControlParams;
using VideoOS.Mobile.SDK.Portable.Server.Base.CommandResults;
using VideoOS.Mobile.SDK.Portable.Server.Interfaces;

namespace VideoOS.Mobile.SDK.Portable.Server.Base.Connection
{
    /// <summary>
    /// Manages access control actions.
    /// </summary>
    public class AccessControlCommands : IAccessControlSync, IAccessControlAsync, IErrorResult
    {
        /// <summary>
        /// The class holds no state of its own beyond this connection and its error view, so any
        /// number of calls can be made through one instance.
        /// </summary>
        private readonly IConnection _connection;
        private readonly IErrorResult _errorResult;

        /// <summary>
        /// Constructor for AccessControlCommands.
        /// </summary>
        /// <param name="connection"></param>
        public AccessControlCommands(IConnection connection)
        {
            // The connection is shared, not owned; every command in this class goes out through it
            // and every blocking call waits on it.
            _connection = connection;
            // This is null when the connection does not implement IErrorResult, and then reading
            // Result, ErrorMessage or ErrorCode on this object throws a NullReferenceException, so
            // those properties are only usable with such a connection.
            _errorResult = connection as IErrorResult;
        }

        #region IAccessControlAsync

        /// <summary>
        /// Used to retrieve access control events from the Mobile server.
        /// </summary>
        /// <param name="getAccessControlEventsParams">Parameters specifying the subset of events to retrieve.</param>
        /// <param name="onSuccess">Called upon receiving a valid response. This callback will contain access control events.</param>
        /// <param name="onFail">Called when an error occurs while communicating with the server.</param>
        /// <returns> <see cref="IAsyncResult"/> Contains the promise for this call.</returns>
        public IAsyncResult GetAccessControlEvents(GetAccessControlEventsParams getAccessControlEventsParams,
            OnResponse<GetAccessControlEventsResponse> onSuccess = null,
            OnResponse<GetAccessControlEventsResponse> onFail = null)
        {
            // A fresh Command is made per call, so parameters from one request never leak into
            // another.
            var cmd = new Command();
            cmd.SetCommandKind(Command.CommandKinds.GetAccessControlEvents);

            // The kind is set before the params are applied. Because cmd is passed by ref, what
            // gets sent is whatever this call leaves in cmd.
            getAccessControlEventsParams.ConvertToCommand(ref cmd);

            // Both callbacks are optional; the null-conditional invoke lets a caller pass neither,
            // which the blocking overloads rely on. Success and failure both wrap the raw reply in
            // the same response type, so a failure handler reads the error from that object.
            return _connection.SendCommand(cmd, responce => onSuccess?.Invoke(new GetAccessControlEventsResponse(responce)),
            responce => onFail?.Invoke(new GetAccessControlEventsResponse(responce)));
        }

        /// <summary>
        /// Used to retrieve access request events from the Mobile server.
        /// </summary>
        /// <param name="onSuccess">Called upon receiving a valid response. This callback will contain access request events.</param>
        /// <param name="onFail">Called when an error occurs while communicating with the server.</param>
        /// <returns> <see cref="IAsyncResult"/> Contains the promise for this call.</returns>
        public IAsyncResult GetAccessRequestEvents(OnResponse<GetAccessRequestEventsResponse> onSuccess = null, OnResponse<GetAccessRequestEventsResponse> onFail = null)
        {
            var cmd = new Command();
            cmd.SetCommandKind(Command.CommandKinds.GetAccessRequestEvents);

            // Success and failure wrap the raw reply in the same response type, and a missing
            // callback is skipped.
            return _connection.SendCommand(cmd, responce => onSuccess?.Invoke(new GetAccessRequestEventsResponse(responce)),
                responce => onFail?.Invoke(new GetAccessRequestEventsResponse(responce)));
        }

        /// <summary>
        /// Used to retrieve access control doors of the Mobile server.
        /// </summary>
        /// <param name="doorId">Gets the specific door with the specified id.</param>
        /// <param name="onSuccess">Called upon receiving a valid response. This callback will contain access control doors.</param>
        /// <param name="onFail">Called when an error occurs while communicating with the server.</param>
        /// <returns> <see cref="IAsyncResult"/> Contains the promise for this call.</returns>
        public IAsyncResult GetAccessControlDoor(Guid doorId, OnResponse<GetAccessControlDoorsResponse> onSuccess = null, OnResponse<GetAccessControlDoorsResponse> onFail = null)
        {
            var cmd = new Command();
            cmd.SetCommandKind(Command.CommandKinds.GetAccessControlDoors);

            // Guid.Empty is the "no filter" value: no door id parameter is sent and the request
            // asks for all doors, which is how GetAccessControlDoors is built on this method.
            if (doorId != Guid.Empty)
                cmd.InputParams.Add(new Parameter("AccessControlDoorId", doorId.ToString()));

            return _connection.SendCommand(cmd, response => onSuccess?.Invoke(new GetAccessControlDoorsResponse(response)),
                response => onFail?.Invoke(new GetAccessControlDoorsResponse(response)));
        }

        /// <summary>
        /// Used to retrieve access control doors of the Mobile server.
        /// </summary>
        /// <param name="onSuccess">Called upon receiving a valid response. This callback will contain access control doors.</param>
        /// <param name="onFail">Called when an error occurs while communicating with the server.</param>
        /// <returns> <see cref="IAsyncResult"/> Contains the promise for this call.</returns>
        public IAsyncResult GetAccessControlDoors(OnResponse<GetAccessControlDoorsResponse> onSuccess = null, OnResponse<GetAccessControlDoorsResponse> onFail = null)
        {
            // Passing Guid.Empty leaves out the door id parameter, so this returns every door
            // rather than looking one up.
            return GetAccessControlDoor(Guid.Empty, onSuccess, onFail);
        }

        /// <summary>
        /// Used to retrieve access control doors from the Mobile server.
        /// </summary>
        /// <param name="getAccessControlDoorsParams">Parameters specifying the subset of access control doors to retrieve.</param>
        /// <param name="onSuccess">Called upon receiving a valid response. This callback will contain access control doors.</param>
        /// <param name="onFail">Called when an error occurs while communicating with the server.</param>
        /// <returns> <see cref="IAsyncResult"/> Contains the promise for this call.</returns>
        public IAsyncResult GetAccessControlDoors(GetAccessControlDoorsParams getAccessControlDoorsParams,
            OnResponse<GetAccessControlDoorsResponse> onSuccess = null, OnResponse<GetAccessControlDoorsResponse> onFail = null)
        {
            // A fresh Command per call keeps filter parameters from carrying over between
            // requests.
            var cmd = new Command();
            cmd.SetCommandKind(Command.CommandKinds.GetAccessControlDoors);

            // Because cmd is passed by ref, what gets sent is whatever the params leave in cmd
            // after the kind has been set.
            getAccessControlDoorsParams.ConvertToCommand(ref cmd);

            return _connection.SendCommand(cmd, response => onSuccess?.Invoke(new GetAccessControlDoorsResponse(response)),
                response => onFail?.Invoke(new GetAccessControlDoorsResponse(response)));
        }

        /// <summary>
        /// Used to retrieve the state of an access control doors from the Mobile server.
        /// </summary>
        /// <param name="accessControlSystemId">Id of the system in which the requested door resides</param>
        /// <param name="doorId"> Id of the door which is requested </param>
        /// <param name="onSuccess">Called upon receiving a valid response. This callback will contain the state of the access control door in the response.</param>
        /// <param name="onFail">Called when an error occurs while communicating with the server.</param>
        /// <returns><see cref="IAsyncResult"/> Contains the promise for this call.</returns>
        public IAsyncResult GetAccessControlDoorStates(Guid accessControlSystemId, Guid doorId, OnResponse<GetAccessControlDoorStatesResponse> onSuccess = null,
            OnResponse<GetAccessControlDoorStatesResponse> onFail = null)
        {
            var cmd = new Command();
            cmd.SetCommandKind(Command.CommandKinds.GetAccessControlDoorStates);
            // Both ids are always sent, with no Guid.Empty check like the one in
            // GetAccessControlDoor, so an empty id goes out as the all-zero string and is not
            // treated as "all".
            cmd.InputParams.Add(new Parameter("AccessControlSystemId", accessControlSystemId.ToString()));
            cmd.InputParams.Add(new Parameter("AccessControlDoorId", doorId.ToString()));

            return _connection.SendCommand(cmd, response => onSuccess?.Invoke(new GetAccessControlDoorStatesResponse(response)),
                response => onFail?.Invoke(new GetAccessControlDoorStatesResponse(response)));
        }

        /// <summary>
        /// Used to retrieve access request event types from the Mobile server.
        /// </summary>
        /// <param name="accessControlSystemIds">Retrieves areal event types corresponding to the specified access control system ids.</param>
        /// <param name="onSuccess">Called upon receiving a valid response. This callback will contain the access request event types.</param>
        /// <param name="onFail">Called when an error occurs while communicating with the server.</param>
        /// <returns><see cref="IAsyncResult"/> Contains the promise for this call.</returns>
        public IAsyncResult GetAccessRequestEventTypes(List<Guid> accessControlSystemIds, OnResponse<GetAccessRequestEventTypesResponse> onSuccess = null,
            OnResponse<GetAccessRequestEventTypesResponse> onFail = null)
        {
            var cmd = new Command();
            cmd.SetCommandKind(Command.CommandKinds.GetAccessRequestEventTypes);
            // Each id becomes its own parameter under the same name "AccessControlSystemId", so
            // three ids give three parameters with that name. An empty list sends the command with
            // no system id at all, and a null list throws here before anything is sent.
            foreach (var id in accessControlSystemIds)
            {
                cmd.InputParams.Add(new Parameter("AccessControlSystemId", id.ToString()));
            }

            return _connection.SendCommand(cmd, response => onSuccess?.Invoke(new GetAccessRequestEventTypesResponse(response)),
                response => onFail?.Invoke(new GetAccessRequestEventTypesResponse(response)));
        }

        /// <summary>
        /// Used to retrieve access control systems info from the Mobile server.
        /// </summary>
        /// <param name="onSuccess">Called upon receiving a valid response. This callback will contain the access request event types.</param>
        /// <param name="onFail">Called when an error occurs while communicating with the server.</param>
        /// <returns><see cref="IAsyncResult"/> Contains the promise for this call.</returns>
        public IAsyncResult GetAccessControlSystems(OnResponse<GetAccessControlSystemsResponse> onSuccess = null, OnResponse<GetAccessControlSystemsResponse> onFail = null)
        {
            var cmd = new Command();
            cmd.SetCommandKind(Command.CommandKinds.GetAccessControlSystems);

            return _connection.SendCommand(cmd, response => onSuccess?.Invoke(new GetAccessControlSystemsResponse(response)),
                response => onFail?.Invoke(new GetAccessControlSystemsResponse(response)));
        }

        /// <summary>
        /// Used to retrieve access control doors categories from the Mobile server.
        /// </summary>
        /// <param name="onSuccess">Called upon receiving a valid response. This callback will contain the access control doors categories.</param>
        /// <param name="onFail">Called when an error occurs while communicating with the server.</param>
        /// <returns><see cref="IAsyncResult"/> Contains the promise for this call.</returns>
        public IAsyncResult GetAccessControlDoorCategories(OnResponse<GetAccessControlDoorCategoriesResponse> onSuccess = null, OnResponse<GetAccessControlDoorCategoriesResponse> onFail = null)
        {
            var cmd = new Command();
            cmd.SetCommandKind(Command.CommandKinds.GetAccessControlDoorCategories);
            return _connection.SendCommand(cmd,
                response => onSuccess?.Invoke(new GetAccessControlDoorCategoriesResponse(response)),
                response => onFail?.Invoke(new GetAccessControlDoorCategoriesResponse(response)));
        }

        /// <summary>
        /// Used to retrieve access control doors types from the Mobile server.
        /// </summary>
        /// <param name="onSuccess">Called upon receiving a valid response. This callback will contain the access control door types.</param>
        /// <param name="onFail">Called when an error occurs while communicating with the server.</param>
        /// <returns><see cref="IAsyncResult"/> Contains the promise for this call.</returns>
        public IAsyncResult GetAccessControlDoorTypes(OnResponse<GetAccessControlDoorTypesResponse> onSuccess = null, OnResponse<GetAccessControlDoorTypesResponse> onFail = null)
        {
            var cmd = new Command();
            cmd.SetCommandKind(Command.CommandKinds.GetAccessControlDoorTypes);
            return _connection.SendCommand(cmd, response => onSuccess?.Invoke(new GetAccessControlDoorTypesResponse(response)),
                response => onFail?.Invoke(new GetAccessControlDoorTypesResponse(response)));
        }

        /// <summary>
        /// Used to retrieve access control event categories from the Mobile server.
        /// </summary>
        /// <param name="onSuccess">Called upon receiving a valid response. This callback will contain the access control event categories.</param>
        /// <param name="onFail">Called when an error occurs while communicating with the server.</param>
        /// <returns><see cref="IAsyncResult"/> Contains the promise for this call.</returns>
        public IAsyncResult GetAccessControlEventCategories(OnResponse<GetAccessControlEventCategoriesResponse> onSuccess = null, OnResponse<GetAccessControlEventCategoriesResponse> onFail = null)
        {
            var cmd = new Command();
            cmd.SetCommandKind(Command.CommandKinds.GetAccessControlEventCategories);
            // This overload takes the callbacks plus a factory instead of wrapping lambdas; the
            // factory builds the typed response from the raw reply.
            return _connection.SendCommand<GetAccessControlEventCategoriesResponse>(cmd, onSuccess, onFail,
                response => new GetAccessControlEventCategoriesResponse(response));
        }

        /// <summary>
        /// Used to execute access control command of the Mobile server.
        /// </summary>
        /// <param name="executeAccessControlCommandParams">Parameters specifying the subset of events to retrieve.</param>
        /// <param name="onSuccess">Called upon receiving a valid response. This callback will contain access control events.</param>
        /// <param name="onFail">Called when an error occurs while communicating with the server.</param>
        /// <returns> <see cref="IAsyncResult"/> Contains the promise for this call.</returns>
        public IAsyncResult ExecuteAccessControlCommand(ExecuteAccessControlCommandParams executeAccessControlCommandParams,
            OnResponse<BaseCommandResponse> onSuccess = null, OnResponse<BaseCommandResponse> onFail = null)
        {
            // A fresh Command per call keeps earlier command parameters from being resent.
            var cmd = new Command();
            cmd.SetCommandKind(Command.CommandKinds.ExecuteAccessControlCommand);

            // Because cmd is passed by ref, what gets sent is whatever the params leave in cmd
            // after the kind has been set.
            executeAccessControlCommandParams.ConvertToCommand(ref cmd);

            // The callbacks already take BaseCommandResponse, so they are handed over with no
            // wrapping.
            return _connection.SendCommand(cmd, onSuccess, onFail);
        }
        #endregion

        #region IAccessControlSync

        /// <summary>
        /// Used to retrieve access control events from the Mobile server.
        /// </summary>
        /// <param name="getAccessControlEventsParams">Parameters specifying the subset of events to retrieve.</param>
        /// <param name="timeout">Specifies how long the call should wait for a reply to come back from the server</param>
        /// <returns><see cref="GetAccessControlEventsResponse"/> Contains the response to this call.</returns>
        public GetAccessControlEventsResponse GetAccessControlEvents(GetAccessControlEventsParams getAccessControlEventsParams, TimeSpan timeout)
        {
            // No callbacks are passed, so the reply only reaches the caller through ProcessResult
            // on this promise within the given timeout.
            IAsyncResult promise = GetAccessControlEvents(getAccessControlEventsParams);
            // The raw result from ProcessResult is wrapped in the typed response here, the same
            // way the callbacks wrap it.
            return new GetAccessControlEventsResponse(_connection.ProcessResult(promise, timeout));
        }

        /// <summary>
        /// Used to retrieve access request events from the Mobile server.
        /// </summary>
        /// <param name="timeout">Specifies how long the call should wait for a reply to come back from the server</param>
        /// <returns><see cref="GetAccessRequestEventsResponse"/> Contains the response to this call.</returns>
        public GetAccessRequestEventsResponse GetAccessRequestEvents(TimeSpan timeout)
        {
            // No callbacks are passed; the reply is taken from the promise by ProcessResult within
            // the timeout.
            IAsyncResult promise = GetAccessRequestEvents();
            return new GetAccessRequestEventsResponse(_connection.ProcessResult(promise, timeout));
        }

        /// <summary>
        /// Used to retrieve access control doors of the Mobile server.
        /// </summary>
        /// <param name="doorId">Gets the specific door with the specified id.</param>
        /// <param name="timeout">Specifies how long the call should wait for a reply to come back from the server</param>
        /// <returns><see cref="GetAccessControlDoorsResponse"/> Contains the response to this call.</returns>
        public GetAccessControlDoorsResponse GetAccessControlDoor(Guid doorId, TimeSpan timeout)
        {
            // Guid.Empty here also means all doors, because this goes through the callback form's
            // empty-id check.
            IAsyncResult promise = GetAccessControlDoor(doorId);
            return new GetAccessControlDoorsResponse(_connection.ProcessResult(promise, timeout));
        }

        /// <summary>
        /// Used to retrieve access control doors of the Mobile server.
        /// </summary>
        /// <param name="timeout">Specifies how long the call should wait for a reply to come back from the server</param>
        /// <returns><see cref="GetAccessControlDoorsResponse"/> Contains the response to this call.</returns>
        public GetAccessControlDoorsResponse GetAccessControlDoors(TimeSpan timeout)
        {
            // Same rule as the callback form: Guid.Empty sends no door id, so every door comes
            // back.
            return GetAccessControlDoor(Guid.Empty, timeout);
        }

        /// <summary>
        /// Used to retrieve access control doors from the Mobile server.
        /// </summary>
        /// <param name="getAccessControlDoorsParams">Parameters specifying the subset of access control doors to retrieve.</param>
        /// <param name="timeout">Specifies how long the call should wait for a reply to come back from the server</param>
        /// <returns><see cref="GetAccessControlDoorsResponse"/> Contains the response to this call.</returns>
        public GetAccessControlDoorsResponse GetAccessControlDoors(GetAccessControlDoorsParams getAccessControlDoorsParams, TimeSpan timeout)
        {
            // No callbacks are passed; the reply is taken from the promise by ProcessResult and
            // then wrapped.
            IAsyncResult promise = GetAccessControlDoors(getAccessControlDoorsParams);
            return new GetAccessControlDoorsResponse(_connection.ProcessResult(promise, timeout));
        }

        /// <summary>
        /// Used to retrieve access request event types from the Mobile server.
        /// </summary>
        /// <param name="accessControlSystemIds">Retrieves areal event types corresponding to the specified access control system ids.</param>
        /// <param name="timeout">Specifies how long the call should wait for a reply to come back from the server</param>
        /// <returns><see cref="GetAccessRequestEventTypesResponse"/> Contains the response to this call.</returns>
        public GetAccessRequestEventTypesResponse GetAccessRequestEventTypes(List<Guid> accessControlSystemIds, TimeSpan timeout)
        {
            // The id-list rules of the callback form apply: an empty list sends no system id, and
            // a null list throws before any wait.
            IAsyncResult promise = GetAccessRequestEventTypes(accessControlSystemIds);
            return new GetAccessRequestEventTypesResponse(_connection.ProcessResult(promise, timeout));
        }

        /// <summary>
        /// Used to retrieve the state of an access control doors from the Mobile server.
        /// </summary>
        /// <param name="accessControlSystemId">Id of the system in which the requested door resides</param>
        /// <param name="doorId"> Id of the door which is requested </param>
        /// <param name="timeout">Specifies how long the call should wait for a reply to come back from the server</param>
        /// <returns><see cref="GetAccessControlDoorStatesResponse"/> Contains the response to this call.</returns>
        public GetAccessControlDoorStatesResponse GetAccessControlDoorStates(Guid accessControlSystemId, Guid doorId, TimeSpan timeout)
        {
            // Both ids are always sent, so the caller must supply real ones; no default covers
            // Guid.Empty.
            IAsyncResult promise = GetAccessControlDoorStates(accessControlSystemId, doorId);
            return new GetAccessControlDoorStatesResponse(_connection.ProcessResult(promise, timeout));
        }

        /// <summary>
        /// Used to retrieve access control systems info from the Mobile server.
        /// </summary>
        /// <param name="timeout">Specifies how long the call should wait for a reply to come back from the server</param>
        /// <returns><see cref="GetAccessControlSystemsResponse"/> Contains the response to this call.</returns>
        public GetAccessControlSystemsResponse GetAccessControlSystems(TimeSpan timeout)
        {
            // No callbacks are passed; the reply is taken from the promise by ProcessResult and
            // then wrapped.
            IAsyncResult promise = GetAccessControlSystems();
            return new GetAccessControlSystemsResponse(_connection.ProcessResult(promise, timeout));
        }

        /// <summary>
        /// Used to retrieve access control doors categories from the Mobile server.
        /// </summary>
        /// <param name="timeout">Specifies how long the call should wait for a reply to come back from the server</param>
        /// <returns><see cref="GetAccessControlDoorCategoriesResponse"/> Contains the response to this call.</returns>
        public GetAccessControlDoorCategoriesResponse GetAccessControlDoorCategories(TimeSpan timeout)
        {
            // No callbacks are passed; the reply is taken from the promise by ProcessResult and
            // then wrapped.
            IAsyncResult promise = GetAccessControlDoorCategories();
            return new GetAccessControlDoorCategoriesResponse(_connection.ProcessResult(promise, timeout));
        }

        /// <summary>
        /// Used to retrieve access control doors types from the Mobile server.
        /// </summary>
        /// <param name="timeout">Specifies how long the call should wait for a reply to come back from the server</param>
        /// <returns><see cref="GetAccessControlDoorTypesResponse"/> Contains the response to this call.</returns>
        public GetAccessControlDoorTypesResponse GetAccessControlDoorTypes(TimeSpan timeout)
        {
            // No callbacks are passed; the reply is taken from the promise by ProcessResult and
            // then wrapped.
            IAsyncResult promise = GetAccessControlDoorTypes();
            return new GetAccessControlDoorTypesResponse(_connection.ProcessResult(promise, timeout));
        }

        /// <summary>
        /// Used to retrieve access control event categories from the Mobile server.
        /// </summary>
        /// <param name="timeout">Specifies how long the call should wait for a reply to come back from the server</param>
        /// <returns><see cref="GetAccessControlEventCategoriesResponse"/> Contains the response to this call.</returns>
        public GetAccessControlEventCategoriesResponse GetAccessControlEventCategories(TimeSpan timeout)
        {
            // This goes through the factory-based send, but the result is still taken by
            // ProcessResult and wrapped here, the same as the other blocking calls.
            IAsyncResult promise = GetAccessControlEventCategories();
            return new GetAccessControlEventCategoriesResponse(_connection.ProcessResult(promise, timeout));
        }

        /// <summary>
        /// Used to execute access control command of the Mobile server.
        /// </summary>
        /// <param name="executeAccessControlCommandParams">Parameters specifying the subset of events to retrieve.</param>
        /// <param name="timeout">Specifies how long the call should wait for a reply to come back from the server</param>
        /// <returns> <see cref="BaseCommandResponse"/>.Contains the response to this call.</returns>
        public BaseCommandResponse ExecuteAccessControlCommand(ExecuteAccessControlCommandParams executeAccessControlCommandParams,
            TimeSpan timeout)
        {
            // No callbacks are passed, so the command's outcome is known only from what
            // ProcessResult returns.
            IAsyncResult promise = ExecuteAccessControlCommand(executeAccessControlCommandParams);
            // ProcessResult already yields a BaseCommandResponse, so it is returned without
            // wrapping.
            return _connection.ProcessResult(promise, timeout);
        }
        #endregion

        #region IErrorResult
        /// <summary>
        /// <Description as defined for the base interface :<see cref="IErrorResult.Result"/> />
        /// </summary>
        public Command.CommandResultTypes Result => _errorResult.Result;

        /// <summary>
        /// <Description as defined for the base interface :<see cref="IErrorResult.ErrorMessage"/> />
        /// </summary>
        public string ErrorMessage => _errorResult.ErrorMessage;

        /// <summary>
        /// <Description as defined for the base interface :<see cref="IErrorResult.ErrorCode"/> />
        /// </summary>
        public ErrorCodes ErrorCode => _errorResult.ErrorCode;
        #endregion
    }
}
