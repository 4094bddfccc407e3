/*
 * Turns an identity provider error reply into a typed IdpException. CreateException first switches
 * on the HTTP status: 401, 403, 404 and 500 map directly, and 404 is refined by
 * CreateNotFoundException. Any other status is tested in a fixed order: the body's Code, then the
 * OAuth error string, then a 400 model-validation reason, then the first key of the field errors,
 * with DefaultErrorException as the fallback. For those statuses a null body fails every test and
 * yields DefaultErrorException.
 */
using System.Linq;
using VideoOS.IdentityServer.Common.Model.Responses;

namespace VideoOS.IdentityServer.Common.Exceptions
{
    public static class IdpExceptionFactory
    {
        public static IdpException CreateException(int statusCode, ErrorResponse errorResponse)
        {
            switch (statusCode)
            {
                // Any 401 becomes UnauthorizedException, whatever the body contains.
                case 401: return new UnauthorizedException(statusCode, errorResponse);
                case 403: return new ForbiddenException(errorResponse);
                case 404: return CreateNotFoundException(errorResponse);
                case 500: return new InternalServerErrorException(errorResponse);
                default:
                    // Code is tested before anything else, so a 400 reply with Code LockedOut
                    // yields LockedOutException even when field errors are present.
                    switch (errorResponse?.Code)
                    {
                        case IdpErrorCodes.AuthenticationErrors.LockedOut:
                            return new LockedOutException(statusCode, errorResponse);
                        case IdpErrorCodes.AuthenticationErrors.ChangePassword:
                            return new ChangePasswordException(statusCode, errorResponse);
                        case IdpErrorCodes.AuthenticationErrors.InvalidCredentials:
                            return new UnauthorizedException(statusCode, errorResponse);
                    }
                    // invalid_client and invalid_grant are standard OAuth error strings; both map
                    // to UnauthorizedException under any unmatched status, for example a 400 token
                    // reply.
                    if (errorResponse?.Error == "invalid_client")
                    {
                        return new UnauthorizedException(statusCode, errorResponse);
                    }
                    if (errorResponse?.Error == "invalid_grant")
                    {
                        return new UnauthorizedException(statusCode, errorResponse);
                    }
                    // Only a 400 whose extensions hold a reason whose ToString equals
                    // ModelValidationError, compared case-sensitively, becomes
                    // InvalidArgumentsException, which repeats the same checks in its constructor.
                    if (statusCode == 400)
                    {
                        if (errorResponse?.Extensions != null &&
                            errorResponse.Extensions.TryGetValue("reason", out var reasonExtension) &&
                            string.Equals(reasonExtension.ToString(), "ModelValidationError"))
                        {
                            return new InvalidArgumentsException(errorResponse);
                        }
                    }

                    // Only the first key enumerated from Errors decides the type; an empty or null
                    // dictionary gives null and falls through to the default.
                    switch (errorResponse?.Errors?.Keys.FirstOrDefault())
                    {
                        case IdpErrorCodes.InvalidRoleName:
                        case IdpErrorCodes.InvalidUserName:
                            return new InvalidNameException(statusCode, errorResponse);
                        case IdpErrorCodes.DuplicateUserName:
                            return new AlreadyExistsException(statusCode, errorResponse);
                        case IdpErrorCodes.DuplicateEmail:
                            return new EmailAlreadyExistsException(statusCode, errorResponse);
                        case IdpErrorCodes.ErrorTheSamePasswords:
                            return new PasswordSameAsOldException(statusCode, errorResponse);
                        // All seven password-policy keys collapse into one exception type; the
                        // specific rule stays visible in Errors.
                        case IdpErrorCodes.PasswordRequiresDigit:
                        case IdpErrorCodes.PasswordRequiresLower:
                        case IdpErrorCodes.PasswordRequiresUpper:
                        case IdpErrorCodes.ErrorStrongPassword:
                        case IdpErrorCodes.PasswordRequiresUniqueChars:
                        case IdpErrorCodes.PasswordRequiresNonAlphanumeric:
                        case IdpErrorCodes.PasswordTooShort:
                            return new PasswordNotComplexEnoughException(statusCode, errorResponse);
                        case IdpErrorCodes.LoginAlreadyAssociated:
                            return new LoginAlreadyAssociatedException(statusCode, errorResponse);
                        case IdpErrorCodes.NotAllowed:
                            return new NotAllowedException(statusCode, errorResponse);
                        case IdpErrorCodes.ArgumentsNotResolved:
                            // BadArgumentsException always reports 400, whatever status the reply
                            // carried.
                            return new BadArgumentsException(errorResponse);
                        case IdpErrorCodes.DuplicateAdminIdentity:
                            return new DuplicateAdminIdentityException(statusCode, errorResponse);
                        case IdpErrorCodes.AdminIdentityNotFound:
                            return new AdminIdentityNotFoundException(statusCode, errorResponse);

                        // These keys are named but share the default branch, so they yield
                        // DefaultErrorException just like an unknown key.
                        case IdpErrorCodes.DuplicateDisplayName:
                        case IdpErrorCodes.DuplicateAuthority:
                        case IdpErrorCodes.InvalidScopes:
                        default:
                            return new DefaultErrorException(statusCode, errorResponse);
                    }
            }
        }

        /// <summary>
        /// Handles 404 replies. If the first error key is UserNotFound, the body must be non-null,
        /// so UserNotFoundException's null check passes. Anything else, including a null body or
        /// AdminIdentityNotFound, gives a bare NotFoundException with null Errors and
        /// ErrorResponse.
        /// </summary>
        private static IdpException CreateNotFoundException(ErrorResponse errorsResponse)
        {
            switch (errorsResponse?.Errors?.Keys.FirstOrDefault())
            {
                case IdpErrorCodes.UserNotFound:
                    return new UserNotFoundException(errorsResponse);
                default:
                    return new NotFoundException();
            }
        }
    }
}
