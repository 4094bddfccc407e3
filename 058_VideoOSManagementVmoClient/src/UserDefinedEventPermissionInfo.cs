namespace VideoOS.Management.VmoClient
{
    /// <summary>
    /// Class representing information for a specific user defined event permission entry.
    /// One entry consists of primary key (SID), principal type, and the permissions which should be set for the SID and principal type.
    /// </summary>
    public class UserDefinedEventPermissionInfo : PermissionInfo
    {
        /// <summary>
        /// The set of permissions which were inherited from a "group" or "role" in a multi-admin environment.
        /// </summary>
        public new UserDefinedEventPermissionSet PermissionType
        {
            // Throws InvalidCastException if the base holds a different set type.
            get { return (UserDefinedEventPermissionSet) PermissionTypeInternal; }
        }

    }

}
