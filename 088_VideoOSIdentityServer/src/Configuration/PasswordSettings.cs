namespace VideoOS.IdentityServer.Configuration
{
    /// <summary>
    /// Password rules, which UsersController applies through the user manager's password
    /// validators.
    /// </summary>
    public class PasswordSettings
    {
        /// <summary>
        /// Gets or sets a flag indicating if passwords must contain a digit.
        /// </summary>
        public bool RequireDigit { get; set; } = true;

        /// <summary>
        /// Gets or sets a flag indicating if passwords must contain a lower case ASCII character.
        /// </summary>
        public bool RequireLowercase { get; set; } = true;

        /// <summary>
        /// Gets or sets a flag indicating if passwords must contain a non-alphanumeric character.
        /// </summary>
        public bool RequireNonAlphanumeric { get; set; } = true;

        /// <summary>
        /// Gets or sets a flag indicating if passwords must contain a upper case ASCII character.
        /// </summary>
        public bool RequireUppercase { get; set; } = true;

        /// <summary>
        /// Gets or sets the minimum length a password must be, defaults to 8.
        /// </summary>
        public int RequiredLength { get; set; } = 8;

        /// <summary>
        /// Gets or sets the minimum number of unique characters which a password must contain, defaults to 1.
        /// </summary>
        public int RequiredUniqueChars { get; set; } = 1;

        /// <summary>
        /// Gets or sets the MaxLength a password must be, defaults to 255.
        /// </summary>
        public int MaxLength { get; set; } = 255;
    }
}
