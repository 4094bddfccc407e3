namespace VideoOS.Common.UserAuthentication
{
    /// <summary>
    /// This enumeration lists the result status of a user validation.
    /// </summary>
    internal enum ValidationResult
    {
        /// <summary>
        /// Currently not validated
        /// </summary>
        Unknown,
        /// <summary>
        /// The user has successfully been authenticated.
        /// </summary>
        Authenticated,
        /// <summary>
        /// The user has been denied.
        /// </summary>
        Denied,
        /// <summary>
        /// A re-validation found the identity missing or deleted.
        /// </summary>
        Revoked
    }
}
