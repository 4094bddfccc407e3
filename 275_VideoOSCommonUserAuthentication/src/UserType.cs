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
        AccessControlUser,
        /// <summary>
        /// The names that the event server's common domain (102) uses for the same types.
        /// </summary>
        None = InvalidIdentity,
        /// <summary>A Windows user known to the VMS (WindowsUser)</summary>
        VmsWindowsUser = WindowsUser,
        /// <summary>A Windows group known to the VMS (WindowsGroup)</summary>
        VmsWindowsGroup = WindowsGroup,
        /// <summary>A VMS role (Role)</summary>
        VmsRole = Role,
        /// <summary>A VMS basic user (BasicUser)</summary>
        VmsBasicUser = BasicUser,
        /// <summary>A Windows user (WindowsUser)</summary>
        Windows = WindowsUser,
        /// <summary>A Windows user logged in as a basic user; it carries a Windows SID (WindowsUser)</summary>
        WindowsAsBasicUser = WindowsUser,
        /// <summary>
        /// A user of an external (Azure) identity provider
        /// </summary>
        AzureUser = AccessControlUser + 1,
        /// <summary>
        /// The name the access-control domain (182) uses for the same users, whose SIDs are internal
        /// </summary>
        Internal = AzureUser,
        /// <summary>
        /// The events-and-state WebSocket server's (268) name of a user whose subject is a guid rather than a SID: a basic user
        /// </summary>
        Custom = BasicUser,
        /// <summary>
        /// The maps status cache's (153) name of the other user that logs on with a SID beside a basic user: a Windows user
        /// </summary>
        AdministratorUser = WindowsUser,
        /// <summary>
        /// A group of an external identity provider (its users are AzureUser)
        /// </summary>
        IdentityProviderGroup = AzureUser + 1,
        /// <summary>
        /// Values the event server (026) uses: its VMS user beside the basic user (WindowsUser), its
        /// access control API user (AccessControlUser), a directory user of an access control system
        /// and a plug-in application token
        /// </summary>
        User = WindowsUser,
        /// <summary>An access control user (AccessControlUser)</summary>
        API = AccessControlUser,
        /// <summary>A directory user of an access control system</summary>
        UserAD = IdentityProviderGroup + 1,
        /// <summary>The token of a plug-in application</summary>
        PluginApplicationToken = UserAD + 1
    }
}
