namespace VideoOS.Common.Integration
{
    /// <summary>
    /// Generates passwords fulfilling given requirements.
    /// </summary>
    public interface IPasswordGenerator
    {
        /// <summary>
        /// Generates a password.
        /// </summary>
        /// <param name="minPasswordLength">Minimum password length, if any.</param>
        /// <param name="maxPasswordLength">Maximum password length, if any.</param>
        /// <param name="passwordRequirements">Requirements the password must fulfill.</param>
        /// <returns>The generated password.</returns>
        string GeneratePassword(int? minPasswordLength, int? maxPasswordLength, PasswordRequirements passwordRequirements);
    }
}
