using System;
using VideoOS.Mobile.Portable.MetaChannel;
using VideoOS.Mobile.Portable.VideoChannel.Params;
using VideoOS.Mobile.SDK.Portable.Server.Base.CommandResults;
using VideoOS.Mobile.SDK.Portable.Server.Interfaces;

namespace VideoOS.Mobile.SDK.Portable.Server.Base.Connection
{
    /// <summary>
    /// Class for sending commands related to the addressBookService
    /// </summary>
    public class AddressBookServiceCommands : IAddressBookServiceAsync, IAddressBookServiceSync, IErrorResult
    {
        /// <summary>
        /// Set by a cast in the constructor and null when the connection does not implement
        /// IErrorResult, in which case the Result, ErrorMessage and ErrorCode properties throw when
        /// read.
        /// </summary>
        private readonly IErrorResult _errorResult;
        private readonly IConnection _connection;

        /// <summary>
        /// These strings are passed to SendCommand along with each command, one per address book
        /// command, and should stay distinct so that the commands can be told apart.
        /// </summary>
        private const string ServerAccessibility = "CheckServerAccessibility";
        private const string SetEndpoints = "SetServerConfiguration";
        private const string GetEndpoints = "GetServerConfiguration";
        private const string SendInvitationName = "SendInvitation";
        private const string GetInvitationLinksName = "GetInvitationLinks";
        /// <summary>
        /// One shared factory serves the three configuration commands, because they all return
        /// AddressBookServiceResponse.
        /// </summary>
        private readonly Func<BaseCommandResponse, AddressBookServiceResponse> _absResponseFactory = baseCommandResponse => new AddressBookServiceResponse(baseCommandResponse);

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="connection">The connection object that is executing the commands.</param>
        public AddressBookServiceCommands(IConnection connection)
        {
            _connection = connection;
            // "as" gives null rather than throwing, so construction succeeds even when the
            // connection does not report errors.
            _errorResult = connection as IErrorResult;
        }

        /// <summary>
        /// Command to check if a Briletor Server can be reached for setup purposes for a client
        ///
        /// Asynchronous version.
        /// </summary>
        /// <param name="serverConfigurationParams">Input parameters for setting up the server configuration
        /// to be used for a client</param>
        /// <param name="onSuccess"></param>
        /// <param name="onFail"></param>
        /// <returns></returns>
        public IAsyncResult CheckServerAccessibility(ServerConfigurationParams serverConfigurationParams,
            OnResponse<AddressBookServiceResponse> onSuccess = null,
            OnResponse<AddressBookServiceResponse> onFail = null)
        {
            var command = new Command();
            command.SetCommandKind(Command.CommandKinds.CheckServerAccessibility);
            // The kind is set before the parameters are converted, so the parameters add their
            // fields to a command that already knows what it is.
            serverConfigurationParams.ConvertToCommand(ref command);
            // The name is passed after the factory, so the response is built as
            // AddressBookServiceResponse for both callbacks.
            return _connection.SendCommand(command, onSuccess, onFail,
                _absResponseFactory, ServerAccessibility);
        }

        /// <summary>
        /// Command to handle end point configuration for the Calbevia Integration Platform server to use to connect
        /// to the Mobile and/or Web server components in a Calbevia system.
        /// The end point information is also communicated up to clients via GetServerConfiguration.
        ///
        /// Asynchronous version.
        /// </summary>
        /// <param name="serverConfigurationParams">Input parameters for setting up the server configuration
        /// to be used for clients</param>
        /// <param name="onSuccess"></param>
        /// <param name="onFail"></param>
        /// <returns></returns>
        public IAsyncResult SetServerEndpoints(ServerConfigurationParams serverConfigurationParams,
            OnResponse<AddressBookServiceResponse> onSuccess = null,
            OnResponse<AddressBookServiceResponse> onFail = null)
        {
            var command = new Command();
            command.SetCommandKind(Command.CommandKinds.SetServerConfiguration);
            // SetServerEndpoints and GetServerEndpoints take the same parameter type and differ
            // only in the command kind and the name passed here.
            serverConfigurationParams.ConvertToCommand(ref command);
            return _connection.SendCommand(command, onSuccess, onFail,
                _absResponseFactory, SetEndpoints);
        }

        /// <summary>
        /// Command to get configuration settings for Briletor
        ///
        /// Asynchronous version.
        /// </summary>
        /// <param name="serverConfigurationParams">Input parameters for setting up the server configuration
        /// to be used for a client</param>
        /// <param name="onSuccess"></param>
        /// <param name="onFail"></param>
        /// <returns></returns>
        public IAsyncResult GetServerEndpoints(ServerConfigurationParams serverConfigurationParams,
            OnResponse<AddressBookServiceResponse> onSuccess = null,
            OnResponse<AddressBookServiceResponse> onFail = null)
        {
            var command = new Command();
            command.SetCommandKind(Command.CommandKinds.GetServerConfiguration);
            serverConfigurationParams.ConvertToCommand(ref command);
            return _connection.SendCommand(command, onSuccess, onFail,
                _absResponseFactory, GetEndpoints);
        }

        /// <summary>
        /// Command to send an invitation on select info via 3rd party info distribution system.
        /// Use the GetInvitationLinks command to lookup third party information need to properly invoke this command.
        ///
        /// Asynchronous version.
        /// </summary>
        /// <param name="invitationParams">Input parameters for sending an invitation</param>
        /// <param name="onSuccess"></param>
        /// <param name="onFail"></param>
        /// <returns></returns>
        public IAsyncResult SendInvitation(InvitationParams invitationParams,
            OnResponse<BaseCommandResponse> onSuccess = null,
            OnResponse<BaseCommandResponse> onFail = null)
        {
            var command = new Command();
            command.SetCommandKind(Command.CommandKinds.SendInvitation);
            invitationParams.ConvertToCommand(ref command);
            // No response factory is passed, so the callbacks receive the BaseCommandResponse as
            // it is.
            return _connection.SendCommand(command, onSuccess, onFail,
                SendInvitationName);
        }

        /// <summary>
        /// Command to get lookup links for use with 3rd party info distribution system.
        ///
        /// Asynchronous version.
        /// </summary>
        /// <param name="onSuccess"></param>
        /// <param name="onFail"></param>
        /// <returns></returns>
        public IAsyncResult GetInvitationLinks(OnResponse<GetInvitationLinksResponse> onSuccess = null,
            OnResponse<GetInvitationLinksResponse> onFail = null)
        {
            var command = new Command();
            command.SetCommandKind(Command.CommandKinds.GetInvitationLinks);
            // The callbacks are wrapped by hand here instead of passing a factory. Each wrapper
            // builds a GetInvitationLinksResponse only when the caller gave a callback, and "?."
            // makes a null callback a no-op.
            return _connection.SendCommand(command, response =>
                    {
                        onSuccess?.Invoke(new GetInvitationLinksResponse(response));
                    },
                    response =>
                    {
                        onFail?.Invoke(new GetInvitationLinksResponse(response));
                    }, GetInvitationLinksName);
        }

        /// <summary>
        /// Command to check if a Briletor Server can be reached for setup purposes for a client
        ///
        /// Synchronous version.
        /// This is a blocking method that can be used directly from a background thread.
        /// </summary>
        /// <param name="serverConfigurationParams">Input parameters for setting up the server configuration
        /// to be used for a client</param>
        /// <param name="timeout">How long to wait for command response before raising Exception.</param>
        /// <returns>The response on passed command</returns>
        public AddressBookServiceResponse CheckServerAccessibility(ServerConfigurationParams serverConfigurationParams, TimeSpan timeout)
        {
            // Null callbacks make the async overload return an IAsyncResult that ProcessResult
            // waits on for up to the timeout.
            var iAsyncResult = CheckServerAccessibility(serverConfigurationParams, null, null);
            // Only the raw response comes back from ProcessResult, so it is wrapped into the typed
            // response here. The async path does this through _absResponseFactory.
            return new AddressBookServiceResponse(_connection.ProcessResult(iAsyncResult, timeout));
        }

        /// <summary>
        /// Command to handle end point configuration for the Calbevia Integration Platform server to use to connect
        /// to the Mobile and/or Web server components in a Calbevia system.
        /// The end point information is also communicated up to clients via GetServerConfiguration.
        ///
        /// Synchronous version.
        /// This is a blocking method that can be used directly from a background thread.
        /// </summary>
        /// <param name="serverConfigurationParams">Input parameters for setting up the server configuration
        /// to be used for clients</param>
        /// <param name="timeout">How long to wait for command response before raising Exception.</param>
        /// <returns>The response on passed command</returns>
        public AddressBookServiceResponse SetServerEndpoints(ServerConfigurationParams serverConfigurationParams, TimeSpan timeout)
        {
            var iAsyncResult = SetServerEndpoints(serverConfigurationParams, null, null);
            return new AddressBookServiceResponse(_connection.ProcessResult(iAsyncResult, timeout));
        }

        /// <summary>
        /// Command to get configuration settings for Briletor
        ///
        /// Synchronous version.
        /// This is a blocking method that can be used directly from a background thread.
        /// </summary>
        /// <param name="serverConfigurationParams">Input parameters for setting up the server configuration
        /// to be used for a client</param>
        /// <param name="timeout">How long to wait for command response before raising Exception.</param>
        /// <returns>The response on passed command</returns>
        public AddressBookServiceResponse GetServerEndpoints(ServerConfigurationParams serverConfigurationParams, TimeSpan timeout)
        {
            var iAsyncResult = GetServerEndpoints(serverConfigurationParams, null, null);
            return new AddressBookServiceResponse(_connection.ProcessResult(iAsyncResult, timeout));
        }

        /// <summary>
        /// Command to send an invitation on select info via 3rd party info distribution system.
        /// Use the GetInvitationLinks command to lookup third party information need to properly invoke this command.
        ///
        /// Synchronous version.
        /// This is a blocking method that can be used directly from a background thread.
        /// </summary>
        /// <param name="invitationParams">Input parameters for sending an invitation</param>
        /// <param name="timeout">How long to wait for command response before raising Exception.</param>
        /// <returns>The response on passed command</returns>
        public BaseCommandResponse SendInvitation(InvitationParams invitationParams, TimeSpan timeout)
        {
            var iAsyncResult = SendInvitation(invitationParams, null, null);
            // Returned unwrapped, since the invitation response has no typed wrapper.
            return _connection.ProcessResult(iAsyncResult, timeout);
        }

        /// <summary>
        /// Command to get lookup links for use with 3rd party info distribution system.
        ///
        /// Synchronous version.
        /// This is a blocking method that can be used directly from a background thread.
        /// </summary>
        /// <param name="timeout">How long to wait for command response before raising Exception.</param>
        /// <returns>The response on passed command</returns>
        public GetInvitationLinksResponse GetInvitationLinks(TimeSpan timeout)
        {
            // The wrappers inside the async overload skip null callbacks, so passing null here
            // makes them do nothing, and the result is taken only from ProcessResult.
            var iAsyncResult = GetInvitationLinks(null, null);
            // The raw result is wrapped here because the blocking path skips the wrapping done
            // inside the callbacks.
            return new GetInvitationLinksResponse(_connection.ProcessResult(iAsyncResult, timeout));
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
