using System;

namespace VideoOS.Management.VmoClient
{
    /// <summary>
    /// Represent a site. Sites can be "neighbour" replacement or detested (hierarchy domain). Sites are used in conjunction with MultiSite based systems.
    /// </summary>
    public interface ISite
    {
        /// <summary>
        /// Guid of site.
        /// </summary>
        Guid Id { get; }

        /// <summary>
        /// Name of site.
        /// </summary>
        string Name { get; }

        /// <summary>
        /// Description of site.
        /// </summary>
        string Description { get; }

        /// <summary>
        /// Last time site was modified.
        /// </summary>
        DateTime LastModified { get; }

        /// <summary>
        /// Get available collection of addresses. Can be NULL, e.g. if server does not support feature or site contains no addresses.
        /// </summary>
        ReadOnlyAddressCollection Addresses { get; }

        /// <summary>
        /// Get version of Site Server. Versions pre 2016 will be 0
        /// </summary>
        ServerVersion SiteVersion { get; }
    }
}
