namespace VideoOS.SqlUpdate.Resources
{
    /// <summary>
    /// The messages that database validation returns. Each is a format string: {0} is the database
    /// name with its schema, {1} and {2} are the values compared.
    /// </summary>
    internal static class Resources
    {
        internal static string DatabaseValidation_VersionTooLow =>
            "Database '{0}' has version {1}, which is lower than the minimum supported version {2}.";

        internal static string DatabaseValidation_DatabaseVersionDowngradeNotSupported =>
            "Database '{0}' has version {1}, which is newer than the newest upgrade script ({2}). Downgrading a database is not supported.";

        internal static string DatabaseValidation_DatabaseTypeDowngradeNotSupported =>
            "Database '{0}' is of type {1}, which cannot be changed to the lower type {2}.";

        internal static string DatabaseValidation_DatabaseCreationNotSupported =>
            "Database '{0}' does not exist or is to be recreated, which this action does not do: it only creates or updates database objects.";
    }
}
