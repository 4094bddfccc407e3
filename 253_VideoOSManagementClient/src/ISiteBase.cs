using System;

namespace VideoOS.Management.Client
{
    /// <summary>
    /// Base interface for a Site object
    /// </summary>
    public interface ISiteBase
    {
        /// <summary>
        /// Gets the id of this Site.
        /// </summary>
        Guid Id { get; }

        /// <summary>
        /// Gets the name of this site.
        /// </summary>
        string Name { get; }

        /// <summary>
        /// Gets the description of this site.
        /// </summary>
        string Description { get; }

        /// <summary>
        /// Gets the time since this site was last modfied. This is detected by comparing the local clock to the
        /// server clock when changes in types etc. are detected
        /// </summary>
        DateTime LastModified { get; }

        /// <summary>
        /// Gets a list of server addresses.
        /// </summary>
        AddressCollection ServerAddresses { get; }
    }
}
