using System.IO;
using VideoOS.Management.Common;
using VideoOS.Platform;

namespace VideoOS.Management.Server
{
    /// <summary>
    /// Represents a named group of security namespaces that can be
    /// viewed from the same management tab page.
    /// </summary>
    internal class SecurityGroup
    {
        /// <summary>
        /// Gets or sets the namespace id of the parent  namespace.
        /// </summary>
        internal string NamespaceId { get; set; }

        /// <summary>
        /// Gets or sets the path of the security group.
        /// </summary>
        internal string Path { get; set; }

        /// <summary>
        /// Gets or sets the name of the security group.
        /// </summary>
        internal string Name { get; set; }

        /// <summary>
        /// Gets or sets the array of child items to be listed
        /// in the securty group.
        /// </summary>
        internal string[] Items { get; set; }
    }
}
