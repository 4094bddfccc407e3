/*
 * Sends invitations and fetches invitation links over a shared connection. Each callback overload
 * builds a Command and hands it to SendCommand. Each TimeSpan overload calls that builder without
 * callbacks and waits up to the timeout through ProcessResult. Error details are read from the
 * connection.
 */
using System;
using VideoOS.Mobile.Portable.MetaChannel;
using VideoOS.Mobile.Portable.VideoChannel.Params;
using VideoOS.Mobile.SDK.Portable.Server.Base.CommandResults;
using VideoOS.Mobile.SDK.Portable.Server.Interfaces;

namespace VideoOS.Mobile.SDK.Portable.Server.Base.Connection
{
    public class InvitaionCommands : IInvitaionAsync, IInvitaionSync, IErrorResult
    {
        private readonly IErrorResult _errorResult;
        private readonly IConnection _connection;

        public InvitaionCommands(IConnection connection)
        {
            _connection = connection;
            // Null when the connection does not implement IErrorResult; the error properties above
            // read from it directly.
            _errorResult = connection as IErrorResult;
        }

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

        public IAsyncResult SendInvitation(InvitationParams invitationParams, OnResponse<BaseCommandResponse> onSuccess = null, OnResponse<BaseCommandResponse> onFail = null)
        {
            var command = new Command();
            command.SetCommandKind(Command.CommandKinds.SendInvitation);

            // All invitation content comes from InvitationParams; ConvertToCommand gets the
            // command by ref and may replace it.
            invitationParams.ConvertToCommand(ref command);

            var asyncResult = _connection.SendCommand(command, onSuccess, onFail);
            return asyncResult;
        }

        /// <summary>
        /// The command carries only its kind and no parameters. The factory gives the callbacks a
        /// GetInvitationLinksResponse.
        /// </summary>
        public IAsyncResult GetInvitationLinks(OnResponse<GetInvitationLinksResponse> onSuccess = null, OnResponse<GetInvitationLinksResponse> onFail = null)
        {
            var command = new Command();
            command.SetCommandKind(Command.CommandKinds.GetInvitationLinks);

            var asyncResult = _connection.SendCommand(command, onSuccess, onFail, response => { return new GetInvitationLinksResponse(response); });
            return asyncResult;
        }

        public BaseCommandResponse SendInvitation(InvitationParams invitationParams, TimeSpan timeout)
        {
            var asyncResult = SendInvitation(invitationParams);
            var result = _connection.ProcessResult(asyncResult, timeout);
            // Send has no specialised response type, so the waited result is returned as is.
            return result;
        }

        public GetInvitationLinksResponse GetInvitationLinks(TimeSpan timeout)
        {
            var asyncResult = GetInvitationLinks();
            var result = _connection.ProcessResult(asyncResult, timeout);
            // Wrapped so the blocking path returns the same type the callback path builds.
            return new GetInvitationLinksResponse(result);
        }
    }
}
