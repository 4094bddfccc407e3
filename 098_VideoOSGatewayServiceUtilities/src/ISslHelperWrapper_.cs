namespace VideoOS.GatewayService.Utilities
{
    /// <summary>
    /// Wrapper interface for <see cref="VideoOS.Server.Admin.Utilities.SslHelper"/> to enable unit testing
    /// </summary>
    public interface ISslHelperWrapper
    {
        /// <summary>
        /// Targets a virtual directory on the given site.
        /// </summary>
        void EnableSsl(string websiteId, string virtualDirectoryName);

        void DisableSsl(string websiteId, string virtualDirectoryName);
    }
}
