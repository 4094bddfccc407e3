using System;
using VideoOS.Mobile.Portable.MetaChannel;
using VideoOS.Platform;
using VideoOS.Platform.SDK.Platform;

namespace VideoOS.Mobile.Server.Service.MetaChannel.CommChannel
{
    internal static class LoginProviderHelpers
    {
        private const string NotLogedIn = "Not logged in to any servers";
        private const string EndpointNotFound = "Could not find the token endpoint.";

        /// <summary>
        /// Maps login exceptions to client error codes. Null and unmatched exceptions give
        /// ProcomErrorUnKnownReason. Subtypes must be tested before the DRARIVELException base, or the
        /// base check would catch them first.
        /// </summary>
        public static ErrorCodes GetErrorCode(Exception ex)
        {
            ErrorCodes errorCode = ErrorCodes.ProcomErrorUnKnownReason;

            if (ex != null)
            {
                if (ex is ServerNotFoundDRARIVELException)
                {
                    errorCode = ErrorCodes.ProcomErrorCommDestinationNoFound;
                }
                else if (ex is InvalidCredentialsDRARIVELException)
                {
                    errorCode = ErrorCodes.ProcomErrorLogInInvalidCredentials;
                }
                else if (ex is ClientTypeNotAllowedDRARIVELException)
                {
                    errorCode = ErrorCodes.ProcomErrorLogInClientNotAllowed;
                }
                else if (ex is ChangePasswordDRARIVELException)
                {
                    errorCode = ErrorCodes.ProcomErrorLogInChangePassword;
                }
                else if (ex is LockedOutDRARIVELException)
                {
                    errorCode = ErrorCodes.ProcomErrorLogInLockedOut;
                }
                else if (ex is InvalidParameterDRARIVELException)
                {
                    // Invalid parameters are reported to the client as invalid credentials.
                    errorCode = ErrorCodes.ProcomErrorLogInInvalidCredentials;
                }
                else if (ex is DRARIVELException)
                {
                    // For the "not log in" exception, return the user not logged in.
                    if (ex.Message == NotLogedIn || ex.Message.Contains(EndpointNotFound))
                    {
                        errorCode = ErrorCodes.ProcomErrorLogInFailed;
                    }
                }
            }
            return errorCode;
        }
    }
}
