using System;
using System.Collections.Generic;

using VideoOS.Mobile.Portable;
using VideoOS.Mobile.Portable.VideoChannel.Params;
using VideoOS.Mobile.SDK.Portable.Server.Base.CommandResults;
using VideoOS.Mobile.Portable.MetaChannel.CommEntries;

namespace VideoOS.Mobile.SDK.Portable.Server.Interfaces
{
    /// <summary>
    /// The async interface.
    /// </summary>
    public interface IUtilitiesAsync
    {
        /// <summary>
        /// Command for getting server status.
        /// </summary>
        /// <param name="tServerStatusParams">Get server command parameters.</param>
        /// <param name="onSuccess">The on success action.</param>
        /// <param name="onFail">The on fail action.</param>
        /// <returns>IAsyncResult.</returns>
        IAsyncResult GetServerStatus(GetServerStatusParams tServerStatusParams = null,
            OnResponse<GetServerStatusResponse> onSuccess = null,
            OnResponse<GetServerStatusResponse> onFail = null);

        /// <summary>
        /// Command for applying settings.
        /// </summary>
        /// <param name="settings">Setting for one or more servers.</param>
        /// <param name="onSuccess">The on success action.</param>
        /// <param name="onFail">The on fail action.</param>
        /// <returns>IAsyncResult.</returns>
        IAsyncResult ApplySettings(Dictionary<string, string> settings, 
            OnResponse<BaseCommandResponse> onSuccess = null,
            OnResponse<BaseCommandResponse> onFail = null);

        /// <summary>
        /// Command for getting configuration.
        /// </summary>
        /// <param name="name">Configuration name.</param>
        /// <param name="id">Configuration id.</param>
        /// <param name="onSuccess">The on success action.</param>
        /// <param name="onFail">The on fail action.</param>
        /// <returns>IAsyncResult.</returns>
        IAsyncResult GetConfiguration(string name, Guid id, 
            OnResponse<GetConfigurationResponse> onSuccess = null,
            OnResponse<GetConfigurationResponse> onFail = null);

        /// <summary>
        /// Command for setting configuration.
        /// </summary>
        /// <param name="configItem">Configuration save request.</param>
        /// <param name="onSuccess">The on success action.</param>
        /// <param name="onFail">The on fail action.</param>
        /// <returns>IAsyncResult.</returns>
        IAsyncResult SetConfiguration(ConfigurationItem configItem, 
            OnResponse<BaseCommandResponse> onSuccess = null,
            OnResponse<BaseCommandResponse> onFail = null);

        /// <summary>
        /// Command for getting camera capabilities.
        /// Provides mixed results for all camera preferrences. Only attributes for which capabilities are requested are returned. If only one camera is requested, capabilities for that camera are checked together with global Mobile settings. If more than one camera is requested, capabilities are returned as logical AND. i.e. some setting must be supported in all selected cameras for response to contain that tag.
        /// </summary>
        /// <param name="capabilitiesParams">Capabilities parameters.</param>
        /// <param name="onSuccess">The on success action.</param>
        /// <param name="onFail">The on fail action.</param>
        /// <returns>IAsyncResult.</returns>
        IAsyncResult GetCapabilities(CapabilitiesParams capabilitiesParams, 
            OnResponse<BaseCommandResponse> onSuccess = null,
            OnResponse<BaseCommandResponse> onFail = null);

        /// <summary>
        /// Command for getting server capabilities. Provides results for server capabilities.
        /// </summary>
        /// <param name="capabilitiesParams">Capabilities parameters.</param>
        /// <param name="onSuccess">The on success action.</param>
        /// <param name="onFail">The on fail action.</param>
        /// <returns>IAsyncResult.</returns>
        IAsyncResult GetServerCapabilities(CapabilitiesParams capabilitiesParams, 
            OnResponse<BaseCommandResponse> onSuccess = null,
            OnResponse<BaseCommandResponse> onFail = null);
    }
}
