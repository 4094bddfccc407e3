namespace VideoOS.Management.Server
{
    /// <summary>
    /// Specifies the type of a domain user account.
    /// </summary>
    internal enum AccountType
    {
        /// <summary>
        /// The names and values mirror the Windows SID_NAME_USE enumeration, 1 through 9. Each
        /// member must keep its Windows number.
        /// </summary>
        SidTypeUser = 1, // do not change values

        SidTypeGroup = 2, // do not change values

        SidTypeDomain = 3, // do not change values

        SidTypeAlias = 4, // do not change values

        SidTypeWellKnownGroup = 5, // do not change values

        SidTypeDeletedAccount = 6, // do not change values

        /// <summary>
        /// Indicates an invalid account type.
        /// </summary>
        SidTypeInvalid = 7, // do not change values

        SidTypeUnknown = 8, // do not change values

        SidTypeComputer = 9, // do not change values
    }
}
