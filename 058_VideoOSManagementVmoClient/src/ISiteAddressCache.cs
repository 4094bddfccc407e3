using System;

namespace VideoOS.Management.VmoClient
{
    /// <summary>
    /// Used to cache the last valid site address
    /// </summary>
    public interface ISiteAddressCache
    {
        /// <summary>
        /// Gets the site address from cache, if present
        /// </summary>
        /// <param name="siteId">The site identifier.</param>
        Uri GetSiteAddress(Guid siteId);

        /// <summary>
        /// Stores the site address in cache
        /// </summary>
        /// <param name="siteId">The site identifier.</param>
        /// <param name="address">The address.</param>
        void SetSiteAddress(Guid siteId, Uri address);
    }
}
