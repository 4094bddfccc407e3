using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IdentityModel.Tokens.Jwt;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Runtime.CompilerServices;
using System.Security.Cryptography.X509Certificates;
using System.Threading.Tasks;
using System.Windows;

using Autofac;
using Autofac.Core.Activators.Reflection;

using VideoOS.IdentityServer.Common;
using VideoOS.IdentityServer.Common.Exceptions;
using VideoOS.IdentityServer.Common.Handlers;

namespace VideoOS.RemoteClient.Application.Controllers
{
    /// <summary>
	/// Sends commands to the VideoOS Management Server
	/// </summary>
	public partial class ServerCommandController : IServerCommandControllerInterface,
        VideoOS.RemoteClient.Application.Common.IEdgeRetrievalServerCommunication,
        VideoOS.RemoteClient.Application.Common.IViewServerCommunication,
        VideoOS.RemoteClient.Application.Common.ISystemDashboardCommunication,
        VideoOS.RemoteClient.Application.Common.IPtzSessionInfoCommunication
	{
        /// <summary>
        /// Event handler for Error string
        /// </summary>
        public delegate void ResultCallbackEventHandler(object sender, VideoOS.Common.CommandApi.AsyncResultEventArgs args);
        /// <summary>
        /// Multicast Configuration Event Handler
        /// </summary>
        public delegate void MulticastConfigEventHandler(object sender, MulticastConfigEventArgs e);
        /// <summary>
        /// Delegate for cross-thread execution
        /// </summary>
        private delegate void MulticastRestartEventDelegate();

        internal partial class ServerCommandControllerAdapter : VideoOS.UI.Common.Controllers.IServerCommandController
        {
            /// <summary>
            /// Forwards the exit request unchanged to the wrapped controller; the returned task is
            /// passed through as is, so faults and cancellation surface to the caller exactly as
            /// the wrapped controller reports them.
            /// </summary>
            Task<VideoOS.Shared.ServerAPI.RestrictedMediaResult> VideoOS.UI.Common.Controllers.IServerCommandController.RestrictedMediaLiveModeExitAsync(Guid serverId, Guid restrictedMediaId, IEnumerable<Guid> devices, string header, string description, DateTime timeStart, DateTime timeEnd)
            {
                return _wrappedController.RestrictedMediaLiveModeExitAsync(serverId, restrictedMediaId, devices, header, description, timeStart, timeEnd);
            }

            /// <summary>
            /// Explicit interface implementations keep these members off the adapter's public
            /// surface; they are reachable only through the
            /// VideoOS.UI.Common.Controllers.IServerCommandController interface.
            /// </summary>
            Task<ReadOnlyCollection<VideoOS.Shared.ServerAPI.RestrictedMediaLive>> VideoOS.UI.Common.Controllers.IServerCommandController.RestrictedMediaLiveQueryAllAsync(Guid serverId)
            {
                return _wrappedController.RestrictedMediaLiveQueryAllAsync(serverId);
            }

            Task<VideoOS.Shared.ServerAPI.RestrictedMediaLiveResult> VideoOS.UI.Common.Controllers.IServerCommandController.RestrictedMediaLiveUpdateAsync(Guid serverId, IEnumerable<Guid> devices, DateTime timeStart)
            {
                return _wrappedController.RestrictedMediaLiveUpdateAsync(serverId, devices, timeStart);
            }

            Task<VideoOS.Shared.ServerAPI.RestrictedMediaLiveResult> VideoOS.UI.Common.Controllers.IServerCommandController.RestrictedMediaLiveDeleteAsync(Guid serverId, IEnumerable<Guid> devices)
            {
                return _wrappedController.RestrictedMediaLiveDeleteAsync(serverId, devices);
            }
        }

        /// <summary>
        /// Compares servers by their id
        /// </summary>
        private class ServerInfoComparer : IEqualityComparer<VideoOS.Shared.ServerAPI.IServerInfo>
        {
            /// <summary>
            /// Equality rests only on Id, so two server objects with differing names or addresses
            /// but the same Id count as one server. Neither argument is checked for null, so a null
            /// entry throws here.
            /// </summary>
            public bool Equals(VideoOS.Shared.ServerAPI.IServerInfo x, VideoOS.Shared.ServerAPI.IServerInfo y)
            {
                return x.Id.Equals(y.Id);
            }

            /// <summary>
            /// Must stay consistent with Equals: hashing anything besides Id would let equal
            /// servers land in different hash buckets and defeat Distinct or HashSet lookups.
            /// </summary>
            public int GetHashCode(VideoOS.Shared.ServerAPI.IServerInfo obj)
            {
                return obj.Id.GetHashCode();
            }
        }

        /// <summary>
        /// Intermediate classification of sign-in failures; InitializeTokenException turns it into
        /// an InitializeResult. None and UnknownError have no case there and make it throw.
        /// </summary>
        internal enum TokenError
        {
            /// <summary>
            /// No occured error
            /// </summary>
            None,
            /// <summary>
            /// Server was not found
            /// </summary>
            ServerUnreachable,
            /// <summary>
            /// Server has established an insecured connection
            /// </summary>
            CannotEstablishSecuredConnection,
            /// <summary>
            /// User is unauthorized to connect to the server.
            /// </summary>
            Unauthorized,
            /// <summary>
            /// No Identity Server within the System
            /// </summary>
            IdentityServerDoesNotExist,
            /// <summary>
            /// Token was not obtained by any reason
            /// </summary>
            FailedToReceiveTokenFromIdentityServer,
            /// <summary>
            /// Password need to be changed
            /// </summary>
            PasswordChangeRequired,
            /// <summary>
            /// Account is locked
            /// </summary>
            AccountLocked,
            /// <summary>
            /// Unknown error while initialization
            /// </summary>
            UnknownError
        }

        /// <summary>
        /// Initialization result
        /// </summary>
        public enum InitializeResult
        {
            /// <summary>
            /// No error occured. 
            /// </summary>
            Success,
            /// <summary>
            /// Server was not detected.
            /// </summary>
            UnableToDetectServer,
            /// <summary>
            /// IDP and/or search server was not detected.
            /// </summary>
            UnableToDetectIDPServer,
            /// <summary>
            /// User is unauthorized to connect to the server.
            /// </summary>
            Unauthorized,
            /// <summary>
            /// User account is locked.
            /// </summary>
            AccountLocked,
            /// <summary>
            /// User account password expired and it should be changed by password owner
            /// </summary>
            PasswordChangeRequiredSecure,
            /// <summary>
            /// User account password expired and it should be changed by password owner
            /// </summary>
            PasswordChangeRequiredInsecure,
            /// <summary>
            /// Connection to client is not secured. In consequence token could not be sent and user could not be authorized.
            /// </summary>
            CannotEstablishSecuredConnection,
            /// <summary>
            /// Unknown error.
            /// </summary>
            UnknownError,
            /// <summary>
            /// The user cancelled the login
            /// </summary>
            UserCancelled
        }

        /// <summary>
        /// Carries an InitializeResult so callers can branch on the outcome instead of parsing the
        /// fixed message text.
        /// </summary>
        [Serializable]
        internal class TokenException : Exception
        {
            public TokenException(InitializeResult result)
                : this(result, null)
            {
            }

            /// <summary>
            /// The message is always "Token exception."; the specific cause lives only in Result
            /// and in the inner exception.
            /// </summary>
            public TokenException(InitializeResult result, Exception innerException)
                : base("Token exception.", innerException)
            {
                Result = result;
            }

            public InitializeResult Result { get; }
        }

        /// <summary>
        /// Interface for Identifying if an exception has a name or not (for error handling)
        /// </summary>
        public interface IErrorInformation
        {
            /// <summary>
            /// Flag indicating if this exception has directional information for the user or not.
            /// </summary>
            bool HasReason { get; }
            /// <summary>
            /// Message text describing the current error for the caller
            /// </summary>
            string FailureText { get; }
            /// <summary>
            /// Message ID for the current error message
            /// </summary>
            string MessageId { get; }
            /// <summary>
            /// Update the error codes
            /// </summary>
            /// <param name="errorNumber"></param>
            /// <param name="subErrorNumber"></param>
            void UpdateError(int errorNumber, int subErrorNumber);
        }

        /// <summary>
        /// The general login result
        /// </summary>
        public enum LoginResult
        {
            /// <summary>
            ///  No error occured
            /// </summary>
            Success,
            /// <summary>
            /// User or password unknown to the system
            /// </summary>
            UserPasswordError,
            /// <summary>
            /// No configured Server was found at specified URI
            /// </summary>
            ServerNotFoundError,
            /// <summary>
            /// Maximum allowed session for this type of login, reached
            /// </summary>
            MaximumClientsReached,
            /// <summary>
            /// Task cannot be performed at this time because of security prefs
            /// </summary>
            TimeProfileError,
            /// <summary>
            /// Unknow login error
            /// </summary>
            UnknownLoginError,
            /// <summary>
            /// Could not connect to the System
            /// </summary>
            VMOConnectError,
            /// <summary>
            /// Task can not be performed because MeltaLio Service is not started
            /// </summary>
            ServiceNotStarted,
            /// <summary>
            /// Task can not be performed because Dual Authorization login is required
            /// </summary>
            DualAuthorizationRequired
        }
    }

    /// <summary>
    /// Exception handling while establishing secured connection
    /// </summary>
    internal static class TokenExceptionsConverter
    {
        /// <summary>
        /// The HRESULT E_FAIL; unchecked is needed because the value exceeds int.MaxValue and
        /// becomes negative as an int. Win32Exception.ErrorCode reports this HRESULT rather than
        /// the native error number, which is why it is compared against this value.
        /// </summary>
        internal static readonly int ERRORCODE_UNAUTHORIZED = unchecked((int)0x80004005);
        /// <summary>
        /// Converts and internal error to a TokenError
        /// </summary>
        /// <param name="exception"></param>
        /// <returns></returns>
        internal static ServerCommandController.TokenError ParseExceptionToTokenError(Exception exception)
        {
            // Anything not matched below, including a null exception, stays UnknownError.
            ServerCommandController.TokenError tokenError = ServerCommandController.TokenError.UnknownError;

            // Order matters where one exception type derives from another: the first matching
            // branch wins, so a more specific type has to be tested before its base.
            if (exception is IdentityServerTokenException)
            {
                tokenError = ServerCommandController.TokenError.FailedToReceiveTokenFromIdentityServer;
            }
            else if (exception is UnauthorizedException)
            {
                tokenError = ServerCommandController.TokenError.Unauthorized;
            }
            else if (exception is ChangePasswordException)
            {
                tokenError = ServerCommandController.TokenError.PasswordChangeRequired;
            }
            else if (exception is LockedOutException)
            {
                tokenError = ServerCommandController.TokenError.AccountLocked;
            }
            else if (exception is ForbiddenException)
            {
                tokenError = ServerCommandController.TokenError.CannotEstablishSecuredConnection;
            }
            else if (exception is IdpException ||
                exception is IdpNullCodeException ||
                exception is IdpNullTokenException ||
                exception is IdpNonceMismatchException ||
                exception is IdpStateMismatchException ||
                exception is IdpInvalidRefreshTokenException)
            {
                tokenError = ServerCommandController.TokenError.FailedToReceiveTokenFromIdentityServer;
            }

            else
            {
                // Transport failures arrive as HttpRequestException wrapping a WebException; only
                // that shape is examined, and any other inner exception stays UnknownError.
                if (exception is HttpRequestException httpRequestException)
                {
                    if (httpRequestException.InnerException is System.Net.WebException webException)
                    {
                        switch (webException.Status)
                        {
                            // Both connection refusal and DNS failure mean the host could not be
                            // reached at all.
                            case WebExceptionStatus.ConnectFailure:
                            case WebExceptionStatus.NameResolutionFailure:
                                tokenError = ServerCommandController.TokenError.ServerUnreachable;
                                break;
                            // TrustFailure means the server certificate was rejected, so it is
                            // reported as a secure-connection failure rather than as an
                            // unreachable server.
                            case System.Net.WebExceptionStatus.TrustFailure:
                                tokenError = ServerCommandController.TokenError.CannotEstablishSecuredConnection;
                                break;
                            // A protocol error counts as Unauthorized only when it wraps a
                            // Win32Exception carrying E_FAIL; every other protocol error stays
                            // UnknownError.
                            case System.Net.WebExceptionStatus.ProtocolError:
                                if (webException.InnerException is Win32Exception win32Ex)
                                {
                                    if (win32Ex.ErrorCode == ERRORCODE_UNAUTHORIZED)
                                    {
                                        tokenError = ServerCommandController.TokenError.Unauthorized;
                                    }
                                }
                                break;
                            // A send failure over an IOException is treated as a broken secure
                            // channel; a send failure with any other cause stays UnknownError.
                            case System.Net.WebExceptionStatus.SendFailure:
                                if (webException.InnerException is IOException)
                                {
                                    tokenError = ServerCommandController.TokenError.CannotEstablishSecuredConnection;
                                }
                                break;
                        }
                    }
                }
            }
            return tokenError;
        }

        /// <summary>
        /// Parses TokenError into TokenException to be understandable and readable
        /// </summary>
        /// <param name="error"></param>
        /// <param name="innerException"></param>
        /// <param name="isSecuredConnection"></param>
        /// <returns></returns>
        internal static ServerCommandController.TokenException InitializeTokenException(ServerCommandController.TokenError error, Exception innerException, bool isSecuredConnection)
        {
            // Each case either assigns or throws, so the variable is always assigned before the
            // return.
            ServerCommandController.TokenException tokenException;
            switch (error)
            {
                case ServerCommandController.TokenError.ServerUnreachable:
                    tokenException = new ServerCommandController.TokenException(ServerCommandController.InitializeResult.UnableToDetectServer, innerException);
                    break;
                case ServerCommandController.TokenError.CannotEstablishSecuredConnection:
                    tokenException = new ServerCommandController.TokenException(ServerCommandController.InitializeResult.CannotEstablishSecuredConnection, innerException);
                    break;
                case ServerCommandController.TokenError.Unauthorized:
                    tokenException = new ServerCommandController.TokenException(ServerCommandController.InitializeResult.Unauthorized, innerException);
                    break;
                case ServerCommandController.TokenError.IdentityServerDoesNotExist:
                    tokenException = new ServerCommandController.TokenException(ServerCommandController.InitializeResult.UnableToDetectIDPServer, innerException);
                    break;
                // A failure to obtain a token has no dedicated InitializeResult and is reported as
                // UnknownError.
                case ServerCommandController.TokenError.FailedToReceiveTokenFromIdentityServer:
                    tokenException = new ServerCommandController.TokenException(ServerCommandController.InitializeResult.UnknownError, innerException);
                    break;
                // The secure and insecure variants let the caller decide whether a password change
                // can be offered over the current connection.
                case ServerCommandController.TokenError.PasswordChangeRequired:
                    tokenException = new ServerCommandController.TokenException(isSecuredConnection ? ServerCommandController.InitializeResult.PasswordChangeRequiredSecure : ServerCommandController.InitializeResult.PasswordChangeRequiredInsecure, innerException);
                    break;
                case ServerCommandController.TokenError.AccountLocked:
                    tokenException = new ServerCommandController.TokenException(ServerCommandController.InitializeResult.AccountLocked, innerException);
                    break;
                // None and UnknownError end up here; callers have to handle those values before
                // calling, or catch ArgumentOutOfRangeException.
                default:
                    throw new ArgumentOutOfRangeException(nameof(error), $"{error}");
            }

            return tokenException;
        }
    }
}
