using System.Diagnostics.CodeAnalysis;
using VideoOS.ConfigurationApi.ClientService;

namespace VideoOS.Platform.ConfigurationItems
{
    /// <summary>
    /// CustomProperties specific configuration item.
    /// Inherits from general ConfigurationItem class.
    /// Categories included are General.
    /// </summary>
    [ExcludeFromCodeCoverage] // Not annotated with "NoCoverageCommandLine" because it causes unit testing deadlocks.
    public class CustomProperties : IConfigurationItem
    {
        /// <summary>
        /// Create a CustomProperties item based on sub Item info.
        /// </summary>
        /// <param name="serverId"></param>
        /// <param name="customProperties">sub Item including necessary Type and Configuration apiaccess info</param>
        public CustomProperties(ServerId serverId, ConfigurationItem customProperties)
          : base(serverId, customProperties)
        {
        }

        /// <summary>
        /// Create a CustomProperties item based on a path
        /// </summary>
        /// <param name="serverId">server id</param>
        /// <param name="path">path of CustomProperties</param>
        public CustomProperties(ServerId serverId, string path)
          : base(serverId, path)
        {
        }

        /// <summary>
        /// Create a CustomProperties item based on a FQID
        /// </summary>
        /// <param name="fqid">FQID of CustomProperties</param>
        public CustomProperties(FQID fqid)
          : base(fqid)
        {
        }

    }
}
