namespace VideoOS.IdentityServer.Configuration
{
    /// <summary>
    /// Lockout values; EnableLockoutNewUsers is the option UsersController checks through
    /// AllowedForNewUsers.
    /// </summary>
    public class LockoutSettings
    {
        /// <summary>
        /// Gets or sets a flag indicating whether a new user can be locked out.
        /// </summary>
        public bool EnableLockoutNewUsers { get; set; } = true;

        /// <summary>
        /// Gets or sets the timespan that a user should be locked out for
        /// </summary>
        public int LockoutTimeSpanInMinutes { get; set; } = 5;

        /// <summary>
        /// Gets or sets the number of failed access attempts allowed before a user is locked out
        /// Only valid if lockout on failure is enabled.
        /// </summary> 
        public int MaxFailedAccessAttempts { get; set; } = 5;
    }
}
