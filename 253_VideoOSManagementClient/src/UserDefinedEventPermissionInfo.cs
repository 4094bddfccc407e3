using VideoOS.Management.Client.Proxy;

namespace VideoOS.Management.Client
{
    /// <summary>
    /// Get/Set information concerning UserDefinedEventPermissions.
    /// 
    /// Using type UserDefinedEventPermissionSet to get/set permissions.
    /// </summary>
    public class UserDefinedEventPermissionInfo : PermissionInfo
    {

        /// <summary>
        /// Permissions of this instance.
        /// </summary>
        public UserDefinedEventPermissionSet PermissionType
        {
            // The cast relies on the base storing a UserDefinedEventPermissionSet; any other type
            // throws InvalidCastException.
            get { return (UserDefinedEventPermissionSet)base.PermissionTypeInternal; }
        }
    }
}
