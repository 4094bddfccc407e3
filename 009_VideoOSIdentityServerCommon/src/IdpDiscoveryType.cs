namespace VideoOS.IdentityServer.Common
{
    /// <summary>
    /// Controls which scheme a discovered provider may be returned from.
    /// </summary>
    public enum IdpDiscoveryType
    {
        /// <summary>
        /// Return either if found in unsecure or secure scenario
        /// </summary>
        Both = 0,

        /// <summary>
        /// Return  IDP if found on secure address, else empty
        /// </summary>
        Secure = 1,

        /// <summary>
        /// Return IDP if found on unsecure address, else empty
        /// </summary>
        Unsecure = 2
    }
}
