using System;
using System.Threading;
using VideoOS.Common.Interfaces;
using VideoOS.IdentityServer.Common;
using VideoOS.IdentityServer.Common.Handlers;

namespace VideoOS.Administration.WpfControls.Login
{
    /// <summary>
    /// Arguments send to handlers that wants to authenticate the user trying to connect
    /// </summary>
    public sealed class AuthenticateEventArgs : EventArgs
    {
        /// <summary>
        /// Initialized a new instance of AuthenticateEventArgs
        /// </summary>
        /// <param name="connectionInfo">Connection information to the server</param>
        /// <param name="idpServerInformation">Information about the identity server</param>
        public AuthenticateEventArgs(IConnectionInfo connectionInfo, IIdpServerInformation idpServerInformation)
        {
            // Both arguments are required on this path; a null argument throws before any property
            // is set.
            ConnectionInfo = connectionInfo ?? throw new ArgumentNullException(nameof(connectionInfo));
            IdpServerInformation = idpServerInformation ?? throw new ArgumentNullException(nameof(idpServerInformation));

            // Starts with no control in focus; handlers can change this.
            ControlInFocus = LogOnDialogControl.None;
        }

        /// <summary>
        /// Initialized a new instance of AuthenticateEventArgs. Used when an exception will be send.
        /// </summary>
        /// <param name="error"></param>
        public AuthenticateEventArgs(Exception error)
        {
            // On the error path ConnectionInfo and IdpServerInformation stay null, so handlers
            // must check UserException before using them.
            UserException = error ?? throw new ArgumentNullException(nameof(error));
            ShowMessage = true;
            // ShowMessage is on and Message carries the exception text, so the error can be shown
            // without further handling.
            Message = error.Message;
        }

        /// <summary>
        /// Connection information which an identify provider can edit
        /// </summary>
        public IConnectionInfo ConnectionInfo { get; private set; }

        /// <summary>
        /// Connection information for the person authorizing
        /// </summary>
        public IConnectionInfo AuthorizeConnectionInfo { get; set; }

        /// <summary>
        /// Flag to show a message if something went wrong
        /// </summary>
        public bool ShowMessage { get; set; }

        /// <summary>
        /// Message that can be shown if something went wrong
        /// </summary>
        public string Message { get; set; }

        /// <summary>
        /// Exception set if something went wrong
        /// </summary>
        public Exception UserException { get; set; }

        /// <summary>
        /// Flag that should be set by the Identify provider
        /// </summary>
        public bool AuthenticationSucceeded { get; set; }

        /// <summary>
        /// Client and the server is the same version.
        /// </summary>
        public bool IsCurrentVersion { get; set; }

        /// <summary>
        /// Information about the server that the user is trying to connect ton
        /// </summary>
        public IIdpServerInformation IdpServerInformation { get; }

        /// <summary>
        /// Launching information.
        /// </summary>
        public LaunchClientEventArgs LaunchClientEventArgs { get; set; }

        /// <summary>
        /// Has user canceled the authorize
        /// </summary>
        public bool AuthorizeCanceled { get; set; }

        /// <summary>
        /// Is authorizing needed
        /// </summary>
        public bool AuthorizeNeeded { get; set; }

        /// <summary>
        /// Which control is in focus
        /// </summary>
        public LogOnDialogControl ControlInFocus { get; set; }

        /// <summary>
        /// user logged on user is being replaced with
        /// </summary>
        public string UserToAuthorize { get; set; }

        /// <summary>
        /// use the other user logged on
        /// </summary>
        public bool UseAuthorizingUser { get; set; }

        /// <summary>
        /// Token cache for authorizing person
        /// </summary>
        public ITokenCache AuthorizeTokenCache { get; set; }

        /// <summary>
        /// User are authorizing the "Cross-launching Client" scenario
        /// </summary>
        public bool LaunchOldClientFailed { get; set; }

        /// <summary>
        /// Used to cancel login attempt
        /// </summary>
        public CancellationToken CancellationToken { get; set; }
    }

}
