namespace VideoOS.Management.Server
{
    /// <summary>
    /// The basic-user HTTP module's cache key prefix only: the module itself (IBasicAuthenticationModule)
    /// is not written, as nothing in the tree validates a basic user's password (basic users live in
    /// the identity provider). A password change or delete removes HttpContext.Cache[CachePrefix + USERNAME].
    /// </summary>
    internal static class BasicAuthenticationModule
    {
        /// <summary>
        /// This build's own value.
        /// </summary>
        internal const string CachePrefix = "BasicAuthenticationModule_";
    }
}
