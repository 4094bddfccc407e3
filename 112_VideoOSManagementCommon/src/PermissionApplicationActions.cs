namespace VideoOS.Management.Common
{
    /// <summary>
    /// Collection of constant which name is application action
    /// </summary>
    public static class PermissionApplicationActions
    {
        /// <summary>
        /// Gets the generic read action
        /// </summary>
        public static readonly string GenericRead = "GENERIC_READ";

        /// <summary>
        /// Gets the generic write action
        /// </summary>
        public static readonly string GenericWrite = "GENERIC_WRITE";

        /// <summary>
        /// Gets the viewer client browse action
        /// </summary>
        public static readonly string ViewerClientBrowse = "VIEWERCLIENT_BROWSE";

        /// <summary>
        /// Gets the viewer client live action
        /// </summary>
        public static readonly string ViewerClientLive = "VIEWERCLIENT_LIVE";

        /// <summary>
        /// Gets the viewer client setup action
        /// </summary>
        public static readonly string ViewerClientSetup = "VIEWERCLIENT_SETUP";

        /// <summary>
        /// Gets the remote client action
        /// </summary>
        public static readonly string RemoteClient = "REMOTECLIENT";
    }
}
