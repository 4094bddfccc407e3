namespace VideoOS.Common.CommandApi
{
    /// <summary>
    /// Members have no explicit values. Each number is the member's position, so inserting or
    /// reordering members renumbers every later member.
    /// </summary>
    public enum DualAuthorizationRejectReasonType
    {
        /// <summary>
        /// Self-authorization is not allowed.
        /// </summary>
        SelfAuthorization,
        /// <summary>
        /// Second authentication not by member of authorization role. Necessary in dual authorization
        /// </summary>
        NotMemberOfAuthorizationRole,

        /// <summary>
        /// Invalid credentials
        /// </summary>
        NoValidCredentials,

        /// <summary>
        /// User account locked
        /// </summary>
        AccountLocked,

        /// <summary>
        /// User account password change required
        /// </summary>
        PasswordChangeRequired,

        // Values the desktop client's (240) login error mapping reads
        AuthorizationNotEnabled,
        PasswordMismatch,
        SessionNotFound,
        RequestHasExpired
    }
}
