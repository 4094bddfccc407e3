namespace VideoOS.Management.Client
{
    /// <summary>
    /// Stores the setting of a management server permission of an identity.
    /// </summary>
    public class ManagementServerPermissionInfo : PermissionInfo
    {
        /// <summary>Gets <see cref="ManagementServerPermissionSet"/>  for the identity.</summary>
        /// <value>Enumeration; the computed result of securitysettings of all
        /// roles in the management server security settings.</value>
        public ManagementServerPermissionSet PermissionType
        {
            // The base stores the set untyped; this cast assumes it was filled with a
            // ManagementServerPermissionSet.
            get { return (ManagementServerPermissionSet) PermissionTypeInternal; }
        }

        /// <summary>
        /// Public parameterless constructor for construction by serialization or a caller.
        /// </summary>
        public ManagementServerPermissionInfo()
        {
        }
    }
}
