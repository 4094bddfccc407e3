namespace VideoOS.Common.Integration
{
    /// <summary>
    /// Creates password requirements.
    /// </summary>
    public interface IPasswordRequirementsParser
    {
        /// <summary>
        /// Gets password requirements from their string representation.
        /// </summary>
        /// <param name="passwordRequirements">Password requirements as string.</param>
        PasswordRequirements GetRequirements(string passwordRequirements);

        /// <summary>
        /// Gets password requirements from the given character demands.
        /// </summary>
        /// <param name="needsUppercaseLetters">Whether uppercase letters are needed.</param>
        /// <param name="needsLowercaseLetters">Whether lowercase letters are needed.</param>
        /// <param name="needsDigits">Whether digits are needed.</param>
        PasswordRequirements GetRequirements(bool needsUppercaseLetters, bool needsLowercaseLetters, bool needsDigits);
    }
}
