/*
 * Turns an exception raised while logging in or connecting into one ServerInfo.ErrorTypes value.
 * The type checks run in a fixed order and the first match wins; because `is` also matches derived
 * types, a subclass of an earlier-tested type is classified by that earlier branch. Two branches
 * look one level deeper: a dual-authorization rejection is split by its Reason, and a
 * ServerCommandController.TokenException is split by the InitializeResult that
 * TokenExceptionsConverter.InitializeTokenException stored in it.
 */
using VideoOS.Common.CommandApi;
using VideoOS.IdentityServer.Common.Exceptions;
using VideoOS.RemoteClient.Application.Controllers;
using VideoOS.Shared.ServerAPI;

namespace VideoOS.RemoteClient.Application.Controllers
{
    /// <summary>
    /// Exception handling and conversion into ServerInfo.ErrorTypes
    /// </summary>
    internal static class VmoExceptionsConverter
    {
        /// <summary>
        /// Holds no throw statement, so it always returns a value; a caller that needs the
        /// exception's message or inner exception must keep the exception itself.
        /// </summary>
        internal static ServerInfo.ErrorTypes ParseExceptionToServerInfoError(System.Exception ex)
        {
            // Any exception that matches no branch, null included, yields Unknown.
            var errorType = ServerInfo.ErrorTypes.Unknown;
            if (ex is CommandAPITimeProfileException)
            {
                errorType = ServerInfo.ErrorTypes.UnauthorizedAccessDueToTimeProfile;
            }
            else
            if (ex is CommandAPIMaximumClientsReachedException)
            {
                errorType = ServerInfo.ErrorTypes.MaximumClientReached;
            }
            else
            if (ex is CommandAPIUnauthorizedException)
            {
                errorType = ServerInfo.ErrorTypes.UnauthorizedAccess;
            }
            else
            if (ex is CommandAPIInternalUnreachableServerException)
            {
                errorType = ServerInfo.ErrorTypes.NoServerFound;
            }
            else
            if (ex is LoginCancelledException)
            {
                // A user cancel gets its own Cancelled value, so callers can tell it apart from a
                // failure.
                errorType = ServerInfo.ErrorTypes.Cancelled;
            }
            else
            if (ex is CommandAPIVMOConnectException )
            {
                errorType = ServerInfo.ErrorTypes.VMOConnectFailed;
            }
            else if (ex is CommandApiDualAuthorizationRequiredException)
            {
                errorType = ServerInfo.ErrorTypes.DualAuthorizationRequired;
            }
            else if (ex is CommandApiDualAuthorizationRejectedException dualAuthorizationRejectedException)
            {
                // A rejection reason not listed here leaves errorType at Unknown,
                // because the switch has no default.
                switch (dualAuthorizationRejectedException.Reason)
                {
                    // Each listed reason maps to its own error type, so the caller can tell the
                    // user exactly why the second authorizer was refused.
                    case DualAuthorizationRejectReasonType.AuthorizationNotEnabled:
                        errorType = ServerInfo.ErrorTypes.DualAuthorizationNotEnabled;
                        break;
                    case DualAuthorizationRejectReasonType.PasswordMismatch:
                        errorType = ServerInfo.ErrorTypes.DualAuthorizationPasswordMismatch;
                        break;
                    case DualAuthorizationRejectReasonType.NoValidCredentials:
                        errorType = ServerInfo.ErrorTypes.DualAuthorizerNoCredentials;
                        break;
                    case DualAuthorizationRejectReasonType.SessionNotFound:
                        errorType = ServerInfo.ErrorTypes.DualAuthorizationSessionNotFound;
                        break;
                    case DualAuthorizationRejectReasonType.RequestHasExpired:
                        errorType = ServerInfo.ErrorTypes.DualAuthorizationLoginExpired;
                        break;
                }
            }
            else if (ex is CommandAPIVMOUnsecureConnectionNotAllowedException )
            {
                // A command API refusal of an unsecured connection and a TokenException carrying
                // CannotEstablishSecuredConnection both end as this same value.
                errorType = ServerInfo.ErrorTypes.UnsecureConnectionNotAllowed;
            }
            else if (ex is ServerCommandController.TokenException tokenException)
            {
                switch (tokenException.Result)
                {
                    // Worked trace: an HttpRequestException wrapping a WebException with status
                    // TrustFailure becomes TokenError.CannotEstablishSecuredConnection, then
                    // InitializeResult.CannotEstablishSecuredConnection, and finally
                    // UnsecureConnectionNotAllowed here.
                    case ServerCommandController.InitializeResult.CannotEstablishSecuredConnection:
                        errorType = ServerInfo.ErrorTypes.UnsecureConnectionNotAllowed;
                        break;
                    case ServerCommandController.InitializeResult.Unauthorized:
                        errorType = ServerInfo.ErrorTypes.UnauthorizedAccess;
                        break;
                    // Failing to find the identity provider is reported the same way as failing to
                    // find the server itself.
                    case ServerCommandController.InitializeResult.UnableToDetectServer:
                    case ServerCommandController.InitializeResult.UnableToDetectIDPServer:
                        errorType = ServerInfo.ErrorTypes.NoServerFound;
                        break;
                    // The PasswordChangeRequired variants, AccountLocked, UserCancelled and
                    // UnknownError all collapse into Unknown here.
                    default:
                        errorType = ServerInfo.ErrorTypes.Unknown;
                        break;
                }
            }

            // Unknown here means either that no branch matched or that a matched branch had no
            // specific mapping for its reason or result.
            return errorType;
        }
    }
}
