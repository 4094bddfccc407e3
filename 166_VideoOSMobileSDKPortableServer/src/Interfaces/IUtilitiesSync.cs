using System;
using System.Collections.Generic;

using VideoOS.Mobile.Portable;
using VideoOS.Mobile.Portable.VideoChannel.Params;
using VideoOS.Mobile.SDK.Portable.Server.Base.CommandResults;
using VideoOS.Mobile.Portable.MetaChannel.CommEntries;


namespace VideoOS.Mobile.SDK.Portable.Server.Interfaces
{
    /// <summary>
    /// The sync interface.
    /// </summary>
    public interface IUtilitiesSync
    {
        /// <summary>
        /// Command for getting server status.
        /// This should be the only command for commanding the server status.
        /// System load and GPS information is not automatically included. Therefore this command will also update the information about the current system load and current GPS position of the server.
        /// </summary>
        /// <param name="serverStatusParams">Get server status command parameters.</param>
        /// <param name="timeout">Break execution after timeout elapse.</param>
        /// <returns>GetServerStatusResponse.</returns>
        GetServerStatusResponse GetServerStatus(GetServerStatusParams serverStatusParams, TimeSpan timeout);

        /// <summary>
        /// Command for applying settings.
        /// </summary>
        /// <param name="settings">Setting for one or more servers.</param>
        /// <param name="timeout">Break execution after timeout elapse.</param>
        /// <returns>BaseCommandResponse.</returns>
        BaseCommandResponse ApplySettings(Dictionary<string, string> settings, TimeSpan timeout);

        /// <summary>
        /// Command for getting configuration.
        /// </summary>
        /// <param name="name">Configuration name.</param>
        /// <param name="id">Configuration id.</param>
        /// <param name="timeout">Break execution after timeout elapse.</param>
        /// <returns>GetConfigurationResponse.</returns>
        GetConfigurationResponse GetConfiguration(string name, Guid id, TimeSpan timeout);

        /// <summary>
        /// Command for Setting configuration.
        /// </summary>
        /// <param name="configItem">Configuration save request.</param>
        /// <param name="timeout">Break execution after timeout elapse.</param>
        /// <returns>BaseCommandResponse.</returns>
        BaseCommandResponse SetConfiguration(ConfigurationItem configItem, TimeSpan timeout);

        /// <summary>
        /// Command for getting camera capabilities.
        /// Provides mixed results for all camera preferrences.
        /// Only attributes for which capabilities are requested are returned.
        /// If only one camera is requested, capabilities for that camera are checked together with global Mobile settings.
        ///  If more than one camera is requested, capabilities are returned as logical AND.
        ///  i.e. some setting must be supported in all selected cameras for response to contain that tag.
        /// </summary>
        /// <param name="capabilitiesParams">Capabilities parameters.</param>
        /// <param name="timeout">Break execution after timeout elapse.</param>
        /// <returns>CameraCapabilitiesResponse.</returns>
        CameraCapabilitiesResponse GetCapabilities(CapabilitiesParams capabilitiesParams, TimeSpan timeout);

        /// <summary>
        /// Command for getting server capabilities.
        /// Provides results for server capabilities.
        /// </summary>
        /// <param name="timeout">Break execution after timeout elapse.</param>
        /// <returns>ServerCapabilitiesResponse.</returns>
        ServerCapabilitiesResponse GetServerCapabilities(TimeSpan timeout);
    }
}
