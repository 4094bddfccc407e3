using System.Security;

namespace VideoOS.Utilities.Security
{
    /// <summary>
    /// Used for password validation
    /// </summary>
    public interface IPasswordValidator
    {
        /// <summary>
        /// Validates new user password with Windows password policy
        /// </summary>
        /// <returns>Result of password validation</returns>
        PasswordValidationResult ValidateNewPassword(SecureString passwordEntry1, SecureString passwordEntry2);

        /// <summary>
        /// Validates user password with Windows password policy
        /// </summary>
        /// <returns>Result of password validation</returns>
        PasswordValidationResult ValidatePassword(SecureString password);
    }

    /// <summary>
    /// Result of password validation
    /// </summary>
    public enum PasswordValidationResult
    {
        /// <summary>
        /// Success
        /// </summary>
        Ok,

        /// <summary>
        /// Too short
        /// </summary>
        TooShort,

        /// <summary>
        /// Too long
        /// </summary>
        TooLong,

        /// <summary>
        /// The password does not meet the password policy complexity requirements
        /// </summary>
        ComplexityPolicyNotMet,

        /// <summary>
        /// Password does not pass the password filter dll
        /// </summary>
        LocalPasswordFilterNotMet,

        /// <summary>
        /// Other error
        /// </summary>
        OtherError,

        /// <summary>
        /// New and repeated new passwords do not match
        /// </summary>
        PasswordsDiffers,

        /// <summary>
        /// Entered password is null or empty
        /// </summary>
        PasswordIsEmpty
    }
}
