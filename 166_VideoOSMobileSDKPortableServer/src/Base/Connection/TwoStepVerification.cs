using VideoOS.Mobile.Portable;
using VideoOS.Mobile.Portable.MetaChannel;
using VideoOS.Mobile.SDK.Portable.Server.Base.CommandResults;
using VideoOS.Mobile.SDK.Portable.Server.Interfaces;
using System;

namespace VideoOS.Mobile.SDK.Portable.Server.Base.Connection
{
    /// <summary>
    /// Provides two step verification commands.
    /// </summary>
    public class TwoStepVerification : ITwoStepVerificationAsync, ITwoStepVerificationSync
    {
        /// <summary>
        /// Every verification command in this class is sent through this connection.
        /// </summary>
        private readonly IConnection _connection;
        /// <summary>
        /// Supplied by the owner and run after every successful code verification, ahead of the
        /// caller's own success callback.
        /// </summary>
        private readonly OnResponse<BaseCommandResponse> _onSuccessVerifyCode;  

        public TwoStepVerification(IConnection connection, OnResponse<BaseCommandResponse> onSuccessVerifyCode)
        {
            _connection = connection;
            _onSuccessVerifyCode = onSuccessVerifyCode;
        }

        /// <summary>
        /// Request second step verification code
        /// </summary>
        /// <param name="onSuccess"></param>
        /// <param name="onFail"></param>
        /// <returns></returns>
        public IAsyncResult RequestSecondStepVerificationCode(
            OnResponse<BaseCommandResponse> onSuccess = null,
            OnResponse<BaseCommandResponse> onFail = null)
        {
            VideoOS.Mobile.Portable.MetaChannel.Command command = new VideoOS.Mobile.Portable.MetaChannel.Command();

            // This command carries no parameters; the server works out from the session which user
            // should receive the code.
            command.SetCommandKind(Command.CommandKinds.RequestSecondStepVerificationCode);

            return _connection.SendCommand(command, onSuccess, onFail);
        }

        /// <summary>
        /// Verify second step verification code (i.e. login with it)
        /// </summary>
        /// <param name="code"></param>
        /// <param name="onSuccess"></param>
        /// <param name="onFail"></param>
        /// <returns></returns>
        public IAsyncResult VerifySecondStepVerificationCode(string code,
           OnResponse<BaseCommandResponse> onSuccess = null,
           OnResponse<BaseCommandResponse> onFail = null)
        {
            VideoOS.Mobile.Portable.MetaChannel.Command command = new VideoOS.Mobile.Portable.MetaChannel.Command();

            command.SetCommandKind(Command.CommandKinds.VerifySecondStepVerificationCode);
            // The code is passed exactly as given, with no trimming or validation applied here.
            command.InputParams.Add(new Parameter("SecondStepAuthenticationPin", code));

            // Delegate combination with a null operand returns the other operand, so the owner's
            // handler still runs when onSuccess is null. When both are set, the owner's handler
            // runs first.
            return _connection.SendCommand(
                command, 
                _onSuccessVerifyCode + onSuccess, 
                onFail);
        }

        /// <summary>
        /// Request second step verification code
        /// </summary>
        /// <param name="timeout">timeout for this operation</param>
        /// <returns></returns>
        public BaseCommandResponse RequestSecondStepVerificationCode(TimeSpan timeout)
        {
            var asyncResult = RequestSecondStepVerificationCode();
            return _connection.ProcessResult(asyncResult, timeout);
        }

        /// <summary>
        /// Verify second step verification code (i.e. login with it)
        /// </summary>
        /// <param name="code"></param>
        /// <param name="timeout">timeout for this operation</param>
        /// <returns></returns>
        public BaseCommandResponse VerifySecondStepVerificationCode(string code,
           TimeSpan timeout)
        {
            // Going through the asynchronous overload means the synchronous path also triggers the
            // owner's verify-success handler.
            var asyncResult = VerifySecondStepVerificationCode(code);
            return _connection.ProcessResult(asyncResult, timeout);
        }
    }
}
