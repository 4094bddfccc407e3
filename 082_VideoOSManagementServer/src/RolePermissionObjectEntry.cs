namespace VideoOS.Management.Server
{
    /// <summary>
    /// A security action that a role is allowed on an object.
    /// </summary>
    public sealed class RolePermissionObjectEntry
    {
        public string ObjectId { get; set; }

        public string ActionName { get; set; }

        /// <summary>
        /// The role, where the query is for all roles.
        /// </summary>
        public string RoleId { get; set; }
    }
}
