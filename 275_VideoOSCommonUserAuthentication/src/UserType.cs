namespace VideoOS.Common.UserAuthentication
{
    /// <summary>
    /// Determine the specific login type - this matches the IDP graph
    /// </summary>
    public enum UserType
    {
        /// <summary>
        /// A user has a type specification which is invalid.
        /// </summary>
        InvalidIdentity,
        /// <summary>
        /// A user is a system user, but unknown.
        /// </summary>
        UnknownIdentityType,
        /// <summary>
        /// Is a valid Windows user / AD user
        /// </summary>
        WindowsUser,
        /// <summary>
        /// Is a valid Windows user group / AD group
        /// </summary>
        WindowsGroup,
        /// <summary>
        /// Is a valid Role
        /// </summary>
        Role,
        /// <summary>
        /// Basic user - stored on the IDP
        /// </summary>
        BasicUser,
        /// <summary>
        /// AccessControl user - stored on the IDP
        /// </summary>
        AccessControlUser
    }
}
