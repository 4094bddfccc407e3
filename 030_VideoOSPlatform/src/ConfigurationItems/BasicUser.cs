using System.Diagnostics.CodeAnalysis;
using VideoOS.ConfigurationApi.ClientService;

namespace VideoOS.Platform.ConfigurationItems
{
    /// <summary>
    /// A BasicUser is a configuration item
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class BasicUser : IConfigurationItem
    {
        /// <summary>
        /// Creates an instance of the BasicUser class
        /// </summary>
        /// <param name="serverId">The ServerId where the configuration item resides</param>
        /// <param name="basicUser">Wrapped configuration item</param>
        public BasicUser(ServerId serverId, ConfigurationItem basicUser) : base(serverId, basicUser) { }

        /// <summary>
        /// The security id of the user.
        /// </summary>
        public string Sid
        {
            get { return Wrapper.GetPropertyValue("Sid"); }
        }
    }
}
