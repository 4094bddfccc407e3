namespace VideoOS.Management.Client
{
    /// <summary>
    /// Defines an available action contained in the <see cref="PermissionInfoCollection"/> container for a given configuration object level.
    /// </summary>
    /// <remarks>
    /// The purpose of this object is to pass access privileges on configuration objects to applications that make use of the Configuration API for security subsystem manipulation.<br/>
    /// The access policy on the contained configuration data is that the user must have <see cref="AutomailPermission.Read"/> permission to see the configuration object and a specific action to perform 
    /// an action for a given configuration object.</remarks>
    public sealed class ReportPermissionInfo : PermissionInfo
    {
        /// <summary>
        /// Returns the <see cref="ReportPermissionSet"/> object containing a set of privileges the user has for the object parent's the collection that contains this privelege set.
        /// </summary>
        public ReportPermissionSet PermissionType
        {
            // The cast throws if the base holds a permission set of another type.
            get { return (ReportPermissionSet)PermissionTypeInternal; }
        }
    }
}
