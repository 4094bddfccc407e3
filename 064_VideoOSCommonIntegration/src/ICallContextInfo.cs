namespace VideoOS.Common.Integration
{
    /// <summary>
    /// Interface to be implemented by each service that needs to store information about the call context. Used for audit log records.
    /// </summary>
    public interface ICallContextInfo
    {
        /// <summary>
        /// Location IP Address - for clients
        /// </summary>
        string LocationIPAddress { get; }

        /// <summary>
        /// User account of the user - either domain account or windows account
        /// </summary>
        string UserDomainAccountName { get; }

        /// <summary>
        /// String version of security user
        /// </summary>
        string UserSid { get; }
    }
}
