namespace VideoOS.Management.Common
{
    /// <summary>
    /// Contains constants for security actions on meta data search
    /// </summary>
    public static class MetadataSearchSecurityAction
    {
        /// <summary>
        /// General action that everyone will have permissions for
        /// </summary>
        public const string Read = "GENERIC_READ";

        /// <summary>
        /// Mark users with this permission to allow them to search with meta data search
        /// </summary>
        public const string ExecuteMetadataSearchSearch = "EXECUTE_METADATA_SEARCH";

        /// <summary>
        /// Mark users with this permission to allow them to edit meta data search configuration
        /// </summary>
        public const string EditMetadataSearchConfiguration = "EDIT_METADATA_SEARCHCONF";
            
        /// <summary>
        /// Mark administrators with security permissions
        /// </summary>
        public const string AdministrateSecurity = "ADMIN_SECURITY";
    }
}
