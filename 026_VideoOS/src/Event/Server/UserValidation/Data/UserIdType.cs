namespace VideoOS.Event.Server.UserValidation.Data
{
    /// <summary>
    /// Enumerator values describes the type of a user identity, such as Windows user name, Windows group name or a basic user name.
    /// </summary>
    public enum UserIdType
    {
        /// <summary>
        /// Members have no explicit numbers, so reordering them changes every underlying value.
        /// </summary>
        InvalidIdentity,
        UnknownIdentityType,
        WindowsUser,
        WindowsGroup,
        Role,
        BasicUser,
        AccessControlUser
    }
}
