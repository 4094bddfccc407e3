using System.Collections.Generic;
using VideoOS.Mobile.Portable.MetaChannel.CommEntries;
using VideoOS.Mobile.Portable.VideoChannel.Params;
using VideoOS.Mobile.SDK.Portable.Server.Base.Connection;

namespace VideoOS.Mobile.SDK.Portable.Server.Base
{
    /// <summary>
    /// Interface for Sync Server
    /// </summary>
    public interface ISyncServer
    {
        /// <summary>
        /// Retrieves the server status and time the status was recieved
        /// </summary>
        GetServerStatusResponse GetServerStatus(System.TimeSpan timeout, GetServerStatusParams tServerStatusParams = null);

        /// <summary>
        /// Set Configurations to the mobile server
        /// </summary>
        bool ApplySettings(System.Collections.Generic.Dictionary<string, string> settings, System.TimeSpan timeout);

        /// <summary>
        /// Retrieves the server configurations for the given configuration item
        /// </summary>
        GetConfigurationResponse GetConfiguration(string name, System.Guid id, System.TimeSpan timeout);

        /// <summary>
        /// Set the configuration for the specified configuration item
        /// </summary>
        bool SetConfiguration(ConfigurationItem configItem, System.TimeSpan timeout);
    }

}
