/*
 * Sends map requests to the server and exposes the connection's error state. Fetching a map item
 * builds a GetMapItem command from the map parameters, while validation sends a bare
 * ValidateMapItem command with no parameters. Each blocking overload reuses the callback form
 * without callbacks and passes its handle and timeout to the connection's ProcessResult. Result,
 * ErrorMessage and ErrorCode read straight through to the connection viewed as IErrorResult, so
 * they report the connection's state and hold nothing of their own.
 */
using System;
using VideoOS.Mobile.Portable;
using VideoOS.Mobile.Portable.MetaChannel;
using VideoOS.Mobile.Portable.MetaChannel.CommEntries;
using VideoOS.Mobile.Portable.VideoChannel.Params;
using VideoOS.Mobile.SDK.Portable.Server.Base.CommandResults;
using VideoOS.Mobile.SDK.Portable.Server.Interfaces;

namespace VideoOS.Mobile.SDK.Portable.Server.Base.Connection
{
    public class MapCommands : IMapAsync, IMapSync, IErrorResult
    {
        private readonly IConnection _connection;
        private readonly IErrorResult _errorResult;

        public MapCommands(IConnection connection)
        {
            _connection = connection;
            // The as cast yields null when the connection does not implement IErrorResult, and
            // reading the error properties below then throws NullReferenceException.
            _errorResult = connection as IErrorResult;            
        }

        public IAsyncResult GetMapItem(MapParams mapParams, OnResponse<GetMapItemResponse> onSuccess = null, OnResponse<GetMapItemResponse> onFail = null)
        {
            var command = new Command();

            command.SetCommandKind(Command.CommandKinds.GetMapItem);
            mapParams.ConvertToCommand(ref command);

            return _connection.SendCommand(command, onSuccess, onFail, response => new GetMapItemResponse(response));
        }

        public IAsyncResult ValidateMapItem(OnResponse<BaseCommandResponse> onSuccess = null, OnResponse<BaseCommandResponse> onFail = null)
        {
            var command = new Command();
            command.SetCommandKind(Command.CommandKinds.ValidateMapItem);
            // No response factory is passed, so both callbacks receive the base response type.
            return _connection.SendCommand(command, onSuccess, onFail);
        }

        public GetMapItemResponse GetMapItem(MapParams mapParams, TimeSpan timeout)
        {
            var getMapResult = GetMapItem(mapParams);
            return new GetMapItemResponse(_connection.ProcessResult(getMapResult, timeout));
        }

        public BaseCommandResponse ValidateMapItem(TimeSpan timeout)
        {
            var validateMapResult = ValidateMapItem();
            // Returned without wrapping, unlike GetMapItem, because callers only get the base
            // response type here.
            return _connection.ProcessResult(validateMapResult, timeout);
        }

        public Command.CommandResultTypes Result => _errorResult.Result;

        public string ErrorMessage => _errorResult.ErrorMessage;

        public ErrorCodes ErrorCode => _errorResult.ErrorCode;
    }
}
