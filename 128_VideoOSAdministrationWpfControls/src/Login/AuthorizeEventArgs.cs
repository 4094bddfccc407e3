using System;
using VideoOS.Common.Integration;

namespace VideoOS.Administration.WpfControls.Login
{
    /// <summary>
    /// EventArgs used by the ILoginProvider.Connect.... methods, to report back to the UI,
    /// </summary>
    public class AuthorizeEventArgs : EventArgs
    {
        /// <summary>
        /// Both connection infos are fixed at construction. Handlers can change only the exception
        /// and the success flag.
        /// </summary>
        private readonly ConnectionInfo _connectionInfo;
        private readonly ConnectionInfo _userToBeAuthorizedConnectionInfo;

        public ConnectionInfo ConnectionInfo => _connectionInfo;

        public ConnectionInfo UserToBeAuthorizedConnectionInfo => _userToBeAuthorizedConnectionInfo;

        /// <summary>
        /// Exception set if something went wrong
        /// </summary>
        public Exception UserException { get; set; }

        /// <summary>
        /// Auth OK
        /// </summary>
        public bool AuthorizationSucceeded { get; set; }

        /// <summary>
        /// Internal use
        /// </summary>
        /// <param name="connectionInfo"></param>
        /// <param name="userToBeAuthorizedConnectionInfo"></param>
        /// <param name="exception"></param>
        internal AuthorizeEventArgs(ConnectionInfo connectionInfo, ConnectionInfo userToBeAuthorizedConnectionInfo, Exception exception)
        {
            // Nothing is checked, so any of the three may be null; a null exception leaves
            // UserException null.
            _connectionInfo = connectionInfo;
            _userToBeAuthorizedConnectionInfo = userToBeAuthorizedConnectionInfo;
            UserException = exception;
        }
    }
}
