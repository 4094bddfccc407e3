using System;

namespace VideoOS.GatewayService.Utilities
{
    /// <summary>
    /// Interface of ConfigFileHelper
    /// Class to provide read and write operations on json config files.
    /// </summary>
    public interface IConfigFileHelper
    {
        /// <summary>
        /// Update ManagementServer address in config file
        /// </summary>
        /// <param name="gatewayConfigPath">Config file to update</param>
        /// <param name="managementServerUri">new value in Url format. Must not be null.</param>
        /// <returns></returns>
        bool UpdateManagementServerUri(string gatewayConfigPath, Uri managementServerUri);

        /// <summary>
        /// Update Path used by iis handler to search for dlls.
        /// </summary>
        /// <param name="gatewayConfigPath"></param>
        /// <param name="dllPath"></param>
        /// <returns></returns>
        bool UpdateDllSearchPath(string gatewayConfigPath, string dllPath);

        /// <summary>
        /// Update Gateway address in config file
        /// </summary>
        /// <param name="gatewayConfigPath">Config file to update</param>
        /// <param name="gatewayServiceUri">new value in Url format. Must not be null.</param>
        /// <returns></returns>
        bool UpdateGatewayServiceUri(string gatewayConfigPath, Uri gatewayServiceUri);

        /// <summary>
        /// Stores the GUID at ClientRegistration.RegistrationId and throws after repeated IO
        /// failures instead of returning false.
        /// </summary>
        void SetClientRegistrationId(string appConfigFile, Guid id);

        /// <summary>
        /// Null when the entry is absent.
        /// </summary>
        Guid? GetClientRegistrationId(string appConfigPath);
    }
}
