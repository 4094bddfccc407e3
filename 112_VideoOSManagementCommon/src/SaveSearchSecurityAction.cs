namespace VideoOS.Management.Common
{
    /// <summary>
    /// Contains constants for the Security Action values for <see cref="SaveSearchConfiguration"/>.
    /// </summary>
    public static class SaveSearchSecurityAction
    {
        /// <summary>
        /// Public searches have their own create, edit and delete actions; plain Read is the shared
        /// generic value.
        /// </summary>
        public const string Read = "GENERIC_READ";
        public const string ReadPublicSearch = "READ_PUBLIC_SEARCH";
        public const string CreatePublicSearch = "CREATE_PUBLIC_SEARCH";
        public const string EditPublicSearch = "EDIT_PUBLIC_SEARCH";
        public const string DeletePublicSearch = "DELETE_PUBLIC_SEARCH";
        public const string AdministrateSecurity = "ADMIN_SECURITY";
    }
}
