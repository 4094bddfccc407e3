namespace VideoOS.Administration.Client.Internal
{
    /// <summary>
    /// The fault code numbers that the management server puts in its faults' code names (its
    /// FaultCodesWithKeepAlive), named as the client reads them.
    /// </summary>
    public enum ServiceFaultCode
    {
        /// <summary>The server service could not be reached (CommunicationsLayer).</summary>
        GeneralError = 1,
        /// <summary>UnauthorizedAccess.</summary>
        InsufficientPermissions = 2,
        /// <summary>The user may not authorize others (UserNotAllowedToAuthorize).</summary>
        NotMemberOfAuthorizationRole = 4,
        /// <summary>A user tried to authorize himself (UserSelfAuthorize).</summary>
        SelfAuthorizationNotPossible = 5,
    }

    /// <summary>
    /// The sub code of an InsufficientPermissions fault.
    /// </summary>
    public enum InsufficientPermissionsSubCode
    {
        /// <summary>The logon waits for a second user's authorization (UserNotAuthorized).</summary>
        AdministrativePermissionRequired = 3,
    }
}
