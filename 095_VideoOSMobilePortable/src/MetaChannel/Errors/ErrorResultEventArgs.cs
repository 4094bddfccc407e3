using System;

namespace VideoOS.Mobile.Portable.MetaChannel.Errors
{
    /// <summary>
    /// The outcome of a failed command: its result, error message and error code.
    /// </summary>
    public class ErrorResultEventArgs : EventArgs
    {
        public ErrorResultEventArgs(Command.CommandResultTypes result, string errorMessage, ErrorCodes errorCode)
        {
            Result = result;
            ErrorMessage = errorMessage;
            ErrorCode = errorCode;
        }

        public Command.CommandResultTypes Result { get; private set; }

        public string ErrorMessage { get; private set; }

        public ErrorCodes ErrorCode { get; private set; }
    }
}
