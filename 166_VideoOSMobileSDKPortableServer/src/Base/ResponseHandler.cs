/*
 * Copies the result, message and code from a command response into this handler and then raises
 * OnResponse. A null response is recorded as a time-out error.
 */
using System;
using VideoOS.Mobile.Portable.MetaChannel;
using VideoOS.Mobile.SDK.Portable.Server.Base.CommandResults;
using VideoOS.Mobile.SDK.Portable.Server.Base.Connection;
using VideoOS.Mobile.SDK.Portable.Server.Interfaces;

namespace VideoOS.Mobile.SDK.Portable.Server.Base
{
    public class ResponseHandler<T> : IErrorResult where T : BaseCommandResponse
    {
        public Connection.Connection Connection { get; }

        public IAsyncResult AsyncResult { get; set; }

        public Command.CommandResultTypes Result { get; private set; }
        public string ErrorMessage { get; private set; }
        public ErrorCodes ErrorCode { get; private set; }

        public ResponseHandler(Connection.Connection connection)
        {
            Connection = connection;
        }

        public void OnResponseHandler(T connectResponse)
        {
            // An explicit cast of null yields null, which selects the time-out branch; a non-null
            // response that does not implement IErrorResult throws InvalidCastException here.
            var errors = (IErrorResult)connectResponse;
            if (errors != null)
            {
                Result = errors.Result;
                ErrorMessage = errors.ErrorMessage;
                ErrorCode = errors.ErrorCode;
            }
            else
            {
                Result = Command.CommandResultTypes.ResultError;
                ErrorMessage = "Command Timed Out !";
                ErrorCode = ErrorCodes.TimeOut;
            }
            // Raised after the fields are set, so handlers can read Result, ErrorMessage and
            // ErrorCode.
            this.InvokeOnResponse(connectResponse);
        }

        public event EventHandler<ResponseHandlerEventArgs<T>> OnResponse;

        protected virtual void InvokeOnResponse(T response)
        {
            OnResponse?.Invoke(this, new ResponseHandlerEventArgs<T>() { Response = response });
        }
    }

    public class ResponseHandlerEventArgs<T> : EventArgs
    {
        public T Response { get; set; }
    }
}
