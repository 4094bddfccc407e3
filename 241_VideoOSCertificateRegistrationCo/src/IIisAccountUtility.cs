namespace VideoOS.CertificateRegistration.Common
{
    /// <summary>
    /// Locates account name for a given application (like ManagementServer web service)
    /// and service (MS web service) by querying IIS configuration.
    /// </summary>
    public interface IIisAccountUtility
    {
        /// <summary>
        /// Get the user name for the account configured for an AppPool.
        /// </summary>
        /// <param name="appPoolName">Name of the AppPool to inspect.</param>
        /// <returns>The name of the account under which the AppPool runs.</returns>
        string GetAccountUser(string appPoolName);
    }
}
