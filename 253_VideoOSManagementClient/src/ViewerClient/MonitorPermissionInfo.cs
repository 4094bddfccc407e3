namespace VideoOS.Management.Client.ViewerClient
{
    /// <summary>
    /// Describes permission information for a monitor
    /// </summary>
    public sealed class MonitorPermissionInfo : PermissionInfo
    {
        /// <summary>
        /// Gets the permissions associated with a monitor
        /// </summary>
        public MonitorPermissionSet PermissionType
        {
            // The cast assumes the base stored a MonitorPermissionSet; any other set type makes
            // this getter throw InvalidCastException.
            get { return (MonitorPermissionSet)PermissionTypeInternal; }
        }
    }
}
