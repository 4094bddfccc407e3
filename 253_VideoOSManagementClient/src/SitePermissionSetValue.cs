namespace VideoOS.Management.Client
{
    /// <summary>
    /// Determine what can a user do on a single Site in a SiteNavigator / Calbevia Federated Architecture
    /// </summary>
    public enum SitePermissionSetValue
    {
        /// <summary>
        /// Read capabilities - can Login to VMO Engines (Video output) etc
        /// </summary>
        Read,
        /// <summary>
        /// Write capabilities - user can be given 'Config' modification rights (Config changes ARE still dependent on the 
        /// Admin role on each Management Server - AD is not a replacement for Management Server configuration of user/roles)
        /// </summary>
        Write,
    }
}
