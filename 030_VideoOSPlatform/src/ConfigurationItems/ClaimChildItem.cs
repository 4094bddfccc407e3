using System.Diagnostics.CodeAnalysis;
using VideoOS.ConfigurationApi.ClientService;
using VideoOS.Platform.Proxy.ConfigApi;

namespace VideoOS.Platform.ConfigurationItems
{
    /// <summary>
    /// Add, modify or remove claims in ManagementServer. 
    /// Claims can be used to determine who can access what in MeltaLio products
    /// Found under the tree node: Users/Claims
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class ClaimChildItem : IConfigurationChildItem
    {
        /// <summary>
        /// Internal: made by ClaimFolder when listing its children, which passes its own wrapper as
        /// the parent.
        /// </summary>
        internal ClaimChildItem(ServerId serverId, ConfigurationItem claimChildItem, ConfigurationApiItemWrapper parentWrapper)
            : base(serverId, claimChildItem, parentWrapper)
        {
        }

        /// <summary>
        /// Initializes a new instance of the ClaimChildItem class.
        /// </summary>
        /// <param name="serverId"></param>
        /// <param name="path"></param>
        public ClaimChildItem(ServerId serverId, string path)
            : base(serverId, path)
        {
        }

        /// <summary>
        /// Initializes a new instance of the ClaimChildItem class.
        /// </summary>
        /// <param name="fqid"></param>
        public ClaimChildItem(FQID fqid)
            : base(fqid)
        {
        }

        /// <summary>
        /// Get the manager of the specified claim
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public string ClaimProvider
        {
            // Read-only; every claim value is a raw string read from the item, with no parsing.
            get { return Wrapper.GetPropertyValue("ClaimProvider"); }
        }

        /// <summary>
        /// Get the name of the claim, e.g. "Login Method"
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public string ClaimName
        {
            // Claims can only be added or removed through ClaimFolder, not edited here.
            get { return Wrapper.GetPropertyValue("ClaimName"); }
        }

        /// <summary>
        /// Get the value of the claim, e.g. "Windows, "Basic", "WindowsDefaultCredentials", ...
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public string ClaimValue
        {
            get { return Wrapper.GetPropertyValue("ClaimValue"); }
        }
    }
}
