/*
 * String constants for the error codes the identity provider reports, each value equal to its
 * name. IdpExceptionFactory matches the top-level codes against the first key of an error body's
 * Errors, and the AuthenticationErrors codes against its Code. The switch on string compares
 * ordinally, so a match must be exact, including case.
 */
namespace VideoOS.IdentityServer.Common
{
    public static class IdpErrorCodes
    {
        /// <summary>
        /// Codes with no case in IdpExceptionFactory, such as ConcurrencyFailure, InvalidEmail or
        /// PasswordMismatch, reach its default branch and become DefaultErrorException.
        /// </summary>
        public const string ConcurrencyFailure = "ConcurrencyFailure";
        public const string DefaultError = "DefaultError";
        public const string DuplicateEmail = "DuplicateEmail";
        public const string DuplicateUserName = "DuplicateUserName";
        public const string ErrorStrongPassword = "ErrorStrongPassword";
        public const string ErrorTheSamePasswords = "ErrorTheSamePasswords";
        public const string InvalidEmail = "InvalidEmail";
        public const string InvalidRoleName = "InvalidRoleName";
        public const string InvalidToken = "InvalidToken";
        public const string InvalidUserName = "InvalidUserName";
        public const string LoginAlreadyAssociated = "LoginAlreadyAssociated";
        public const string PasswordMismatch = "PasswordMismatch";
        public const string PasswordRequiresDigit = "PasswordRequiresDigit";
        public const string PasswordRequiresLower = "PasswordRequiresLower";
        public const string PasswordRequiresNonAlphanumeric = "PasswordRequiresNonAlphanumeric";
        public const string PasswordRequiresUniqueChars = "PasswordRequiresUniqueChars";
        public const string PasswordRequiresUpper = "PasswordRequiresUpper";
        public const string PasswordTooShort = "PasswordTooShort";
        public const string RecoveryCodeRedemptionFailed = "RecoveryCodeRedemptionFailed";
        public const string UserAlreadyHasPassword = "UserAlreadyHasPassword";
        public const string UserLockoutNotEnabled = "UserLockoutNotEnabled";
        public const string NotAllowed = "NotAllowed";
        /// <summary>
        /// UserNotFound is checked only on 404 replies; at any other unmatched status it yields
        /// DefaultErrorException.
        /// </summary>
        public const string UserNotFound = "UserNotFound";
        public const string ArgumentsNotResolved = "ArgumentsNotResolved";
        public const string DuplicateAdminIdentity = "DuplicateAdminIdentity";
        /// <summary>
        /// By contrast, this code is matched only off the 404 path, so a 404 carrying it becomes a
        /// bare NotFoundException.
        /// </summary>
        public const string AdminIdentityNotFound = "AdminIdentityNotFound";
        public const string DuplicateIssuer = "DuplicateIssuer";
        public const string DuplicateAddress = "DuplicateAddress";
        public const string LoginProviderNotFound = "LoginProviderNotFound";
        public const string ThereCanBeOnlyOne = "ThereCanBeOnlyOne";
        public const string DuplicateLoginProvider = "DuplicateLoginProvider";

        //slave idp errors
        public const string DuplicateDisplayName = "DuplicateDisplayName";
        /// <summary>
        /// DuplicateDisplayName, DuplicateAuthority and InvalidScopes are named in the factory but
        /// share its default branch.
        /// </summary>
        public const string DuplicateAuthority = "DuplicateAuthority";
        public const string InvalidScopes = "InvalidScopes";

        /// <summary>
        /// Compared with the reply Code before any Errors key, so an authentication code wins over
        /// field errors.
        /// </summary>
        public static class AuthenticationErrors
        {
            public const string ChangePassword = "ChangePassword";
            public const string LockedOut = "LockedOut";
            public const string InvalidCredentials = "InvalidCredentials";
        }
    }
}
