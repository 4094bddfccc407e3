namespace VideoOS.Server.Admin.Utilities
{
    /// <summary>
    /// The type of an account, as the Windows SID_NAME_USE enumeration numbers it.
    /// </summary>
    internal enum AccountType
    {
        SidTypeUser = 1,
        SidTypeGroup = 2,
        SidTypeDomain = 3,
        SidTypeAlias = 4,
        SidTypeWellKnownGroup = 5,
        SidTypeDeletedAccount = 6,
        SidTypeInvalid = 7,
        SidTypeUnknown = 8,
        SidTypeComputer = 9,
    }
}
