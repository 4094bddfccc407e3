using System;

namespace VideoOS.Management.VmoClient
{
    /// <summary>
    /// Validates a given VmoClient instance against its ServerConnection.
    /// </summary>
    public interface IVmoClientValidator
    {
        /// <summary>
        /// Validates the VmoClient
        /// </summary>
        /// <param name="vmoClient">VmoClient instance to validate</param>
        /// <param name="siteId">SiteId to be validated against</param>
        bool IsValid(IVmoClient vmoClient, Guid siteId);
    }
}
