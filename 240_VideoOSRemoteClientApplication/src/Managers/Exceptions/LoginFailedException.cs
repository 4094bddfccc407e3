/*
 * Exception that keeps the DialogLoginResult given to its constructor in a read-only Result
 * property, so code that catches it can read the dialog outcome.
 */
using System;
using VideoOS.Common.Login;
using VideoOS.Common;
using DialogLoginResult = VideoOS.Common.Login.DialogLoginResult;

namespace VideoOS.RemoteClient.Application.Managers.Exceptions
{
    public class LoginFailedException : Exception
    {
        public DialogLoginResult Result { get; private set; }

        public LoginFailedException(DialogLoginResult dialogLoginResult)
        {
            Result = dialogLoginResult;
        }
    }
}
