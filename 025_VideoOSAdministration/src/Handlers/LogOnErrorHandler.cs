/*
 * Turns a failed log-on exception into a user message and the log-on dialog control that should
 * take focus. HandleLogOnError tries three checks in order: an HTTP 401 check on the exception or
 * its direct inner WebException, then identity-provider exceptions, then a chain of type tests.
 * The first match wins, and anything unmatched gives a generic failure that points at the log-on
 * method. Each result is a LogOnErrorArgs, whose constructor rejects an empty message.
 */
using System;
using System.Globalization;
using System.Net;
using System.ServiceModel;
using VideoOS.Administration.Client;
using VideoOS.Administration.Properties;
using VideoOS.Administration.WpfControls.Login;
using VideoOS.Common.Integration;
using VideoOS.IdentityServer.Common;
using VideoOS.IdentityServer.Common.Exceptions;
using VideoOS.Management.VmoClient;

namespace VideoOS.Administration.Handlers
{
    public class LogOnErrorHandler : ILogOnErrorHandler
    {
        /// <summary>
        /// OAuth error value meaning a rejected grant. It is compared case-sensitively against the
        /// error response.
        /// </summary>
        private const string OAuthErrorInvalidGrant = "invalid_grant";

        public ILogOnErrorArgs HandleLogOnError(Exception userException)
        {
            if (userException == null)
            {
                throw new ArgumentNullException(nameof(userException));
            }

            ILogOnErrorArgs userMessage;

            // The 401 check runs first, so an unauthorized HTTP response wrapped in any exception
            // type puts focus on the password field, even when the outer type would match a later
            // branch.
            if ((userMessage = CheckContainsHttpWebResponseCodeUnauthorized(userException)) != null)
            {
                return userMessage;
            }

            // Identity-provider checks come before the type chain because an UnauthorizedException
            // type exists in two namespaces. The identity-server one focuses the password, while
            // the integration one below focuses the user name.
            if ((userMessage = CheckIdpExceptions(userException)) != null)
            {
                return userMessage;
            }

            if (userException is EndpointNotFoundException)
            {
                userMessage = new LogOnErrorArgs(string.Format(CultureInfo.CurrentCulture, Main.ServerNotAvailable, userException.Message), LogOnDialogControl.ServerAddress);
            }
            else if (userException is ConnectionFailureException)
            {
                // Carriage returns and line feeds are removed so the message shows on one line.
                userMessage = new LogOnErrorArgs(userException.Message.Replace("\r", string.Empty).Replace("\n", string.Empty), LogOnDialogControl.ServerAddress);
            }
            else if (userException is UserNamePasswordException)
            {
                userMessage = new LogOnErrorArgs(userException.Message, LogOnDialogControl.Password);
            }
            else if (userException is VideoOS.Common.Integration.UnauthorizedException || userException is UnauthorizedAccessException || userException is VmoUnauthorizedAccessException)
            {
                userMessage = new LogOnErrorArgs(Main.MsgBoxUserNotAuthorized, LogOnDialogControl.UserName);
            }
            else if (userException is ServerException || userException is ConnectionException || userException is ServerCommunicationException)
            {
                // Server and communication failures place the original message inside the
                // FailedToConnect format string.
                userMessage = new LogOnErrorArgs(string.Format(CultureInfo.CurrentCulture, Main.FailedToConnect, userException.Message), LogOnDialogControl.UserName);
            }
            else if (userException is InvalidVersionException)
            {
                userMessage = new LogOnErrorArgs(userException.Message, LogOnDialogControl.ServerAddress);
            }
            else if (userException is SelfAuthorizationException)
            {
                userMessage = new LogOnErrorArgs(Main.MsgBoxSelfAuthorizationError, LogOnDialogControl.UserName);
            }
            else if (userException is NotMemberOfAuthorizationRoleException)
            {
                userMessage = new LogOnErrorArgs(Main.MsgBoxNotMemberOfAuthorizeRole, LogOnDialogControl.UserName);
            }
            else
            {
                // Any other exception gets the generic failure message, with focus on the log-on
                // method selector.
                userMessage = new LogOnErrorArgs(Main.LoginFailure, LogOnDialogControl.LogInMethod);
            }

            return userMessage;
        }

        private static ILogOnErrorArgs CheckIdpExceptions(Exception userException)
        {
            LogOnErrorArgs userMessage = null;
            // Returns null when the exception is not an identity-provider type, which tells the
            // caller to go on with its own checks.
            if (userException is IdpServerException)
            {
                userMessage = new LogOnErrorArgs(userException.Message.Replace("\r", string.Empty).Replace("\n", string.Empty), LogOnDialogControl.ServerAddress);
            }
            else if (userException is VideoOS.IdentityServer.Common.Exceptions.UnauthorizedException)
            {
                userMessage = new LogOnErrorArgs(string.Format(CultureInfo.CurrentCulture, Main.FailedToConnect, userException.Message), LogOnDialogControl.Password);
            }
            else if (userException is LockedOutException)
            {
                userMessage = new LogOnErrorArgs(Main.LockedOutUser, LogOnDialogControl.LogInMethod);
            }
            else if (userException is IdpNullCodeException ||
                     userException is IdpNullTokenException ||
                     userException is IdpNonceMismatchException ||
                     userException is IdpStateMismatchException)
            {
                userMessage = new LogOnErrorArgs(Main.LoginFailure, LogOnDialogControl.LogInMethod);
            }
            else if (userException is DefaultErrorException error)
            {
                // Only an exact "invalid_grant" response is treated as a credential problem, with
                // focus on the password; any other error response gives the generic failure.
                if (error.ErrorResponse == OAuthErrorInvalidGrant)
                {
                    userMessage = new LogOnErrorArgs(string.Format(CultureInfo.CurrentCulture, Main.FailedToConnect, userException.Message), LogOnDialogControl.Password);
                }
                else
                {
                    userMessage = new LogOnErrorArgs(Main.LoginFailure, LogOnDialogControl.LogInMethod);
                }
            }
            else
            {
                return null;
            }

            return userMessage;
        }

        /// <summary>
        /// Returns a password-focused message only when the WebException carries an HttpWebResponse
        /// with status 401. The message text comes from the outer exception. No WebException, a
        /// non-HTTP response or any other status returns null.
        /// </summary>
        private static ILogOnErrorArgs CheckContainsHttpWebResponseCodeUnauthorized(Exception userException)
        {
            var webException = RetrieveWebException(userException);

            if (webException != null)
            {
                var resp = webException.Response as HttpWebResponse;
                if (resp != null)
                {
                    if (resp.StatusCode == HttpStatusCode.Unauthorized)
                    {
                        var errorMsg = string.Format(CultureInfo.CurrentCulture, Main.FailedToConnect, userException.Message);
                        return new LogOnErrorArgs(errorMsg, LogOnDialogControl.Password);
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Looks just one level deep, at the exception itself and its direct InnerException; a
        /// WebException nested two levels down is not found.
        /// </summary>
        private static WebException RetrieveWebException(Exception userException)
        {
            if (userException == null)
            {
                return null;
            }

            if (userException is WebException webException)
            {
                return webException;
            }

            if (userException.InnerException is WebException webException1)
            {
                return webException1;
            }

            return null;
        }

    }

    public class LogOnErrorArgs : ILogOnErrorArgs
    {
        public LogOnErrorArgs(string logOnErrorMessage, LogOnDialogControl controlInFocus)
        {
            // Rejects both null and empty messages, so every LogOnErrorArgs carries text; an empty
            // string also raises ArgumentNullException.
            if (string.IsNullOrEmpty(logOnErrorMessage))
            {
                throw new ArgumentNullException(nameof(logOnErrorMessage));
            }

            LogOnErrorMessage = logOnErrorMessage;
            ControlInFocus = controlInFocus;
        }

        public string LogOnErrorMessage { get; }

        public LogOnDialogControl ControlInFocus { get; }
    }

}
