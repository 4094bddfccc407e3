using VideoOS.Administration.WpfControls.Login;
using VideoOS.Management.VmoClient;
using VideoOS.Common.Interfaces;
using System;

namespace VideoOS.Administration.Handlers
{
    /// <summary>
    /// The message and field to focus that come out of a failed login.
    /// </summary>
    public interface ILogOnErrorArgs
    {
        /// <summary>
        /// The error message
        /// </summary>
        string LogOnErrorMessage { get; }

        /// <summary>
        /// The login user control, that what that needs attention by setting the focus on it
        /// </summary>
        LogOnDialogControl ControlInFocus { get; }
    }

    /// <summary>
    /// Maps a login exception to a message and a field to focus.
    /// </summary>
    public interface ILogOnErrorHandler
    {
        ILogOnErrorArgs HandleLogOnError(Exception userException);
    }
}
