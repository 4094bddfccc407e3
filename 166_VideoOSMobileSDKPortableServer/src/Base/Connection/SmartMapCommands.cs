/*
 * Sends the GetTileServers command, either async with optional callbacks or sync with a blocking
 * wait on the connection's result. It forwards the error result properties to the connection's own
 * IErrorResult.
 */
using System;
using VideoOS.Mobile.Portable.MetaChannel;
using VideoOS.Mobile.SDK.Portable.Server.Base.CommandResults;
using VideoOS.Mobile.SDK.Portable.Server.Interfaces;

namespace VideoOS.Mobile.SDK.Portable.Server.Base.Connection
{
    //------------------------------------------------------------------------------------------------------
    public class SmartMapCommands : IErrorResult, ISmartMapAsync, ISmartMapSync
    {
        private readonly IConnection _connection;
        private readonly IErrorResult _errorResult;

        //------------------------------------------------------------------------------------------------------
        public SmartMapCommands(IConnection connection)
        {
            _connection = connection;
            // The as cast yields null when the connection does not implement IErrorResult. Reading
            // Result, ErrorMessage or ErrorCode then throws NullReferenceException.
            _errorResult = connection as IErrorResult;
        }

        public IAsyncResult GetTileServers(OnResponse<GetTileServersResponse> onSuccess = null,
            OnResponse<GetTileServersResponse> onFail = null)
        {
            // The command carries only its kind and no parameters.
            Command command = new Command();
            command.SetCommandKind(Command.CommandKinds.GetTileServers);
            return _connection.SendCommand(command, onSuccess, onFail, response => new GetTileServersResponse(response));
        }

        /// <summary>
        /// Sends with no callbacks, then waits at most timeout for ProcessResult.
        /// </summary>
        public GetTileServersResponse GetTileServers(TimeSpan timeout)
        {
            var ar = GetTileServers();
            return new GetTileServersResponse(_connection.ProcessResult(ar, timeout));
        }
        public Command.CommandResultTypes Result => _errorResult.Result;

        public string ErrorMessage => _errorResult.ErrorMessage;

        public ErrorCodes ErrorCode => _errorResult.ErrorCode;
    }
}
