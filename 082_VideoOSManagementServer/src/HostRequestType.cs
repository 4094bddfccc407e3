namespace VideoOS.Management.Server
{
    /// <summary>
    /// How the host has been called.  
    /// </summary>
    internal enum HostRequestType
    {
        /// <summary>
        /// Default.
        /// </summary>
        Default = 0,

        /// <summary>
        /// Legacy ASMX deployment.
        /// Kept for backward compatibility
        /// </summary>
        AspNet = 1,

        /// <summary>
        /// WCF deployment.
        /// </summary>
        Wcf = 2,

        /// <summary>
        /// RESTful API deployment.
        /// </summary>
        RestApi = 3
    }
}
