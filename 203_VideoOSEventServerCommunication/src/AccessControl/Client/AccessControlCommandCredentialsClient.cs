using System;
using System.CodeDom.Compiler;
using System.Diagnostics;
using System.ServiceModel;
using System.Threading.Tasks;
using VideoOS.Management.Common;
using VideoOS.Platform.AccessControl.Internal.Data;

namespace VideoOS.EventServer.Communication.AccessControl.Client
{
    #region Client

    /// <summary>
    /// A client for AccessControlCommand service.
    /// </summary>
    [DebuggerStepThroughAttribute()]
    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public class AccessControlCommandCredentialsClient : ClientBase<IAccessControlCommandCredentials>, IAccessControlCommandCredentials
    {

        /// <summary>
        /// Initializes a new instance of the <see cref="AccessControlCommandCredentialsClient"/> class.
        /// </summary>
        public AccessControlCommandCredentialsClient()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="AccessControlCommandCredentialsClient"/> class.
        /// </summary>
        /// <param name="endpointConfigurationName">Configuration name</param>
        public AccessControlCommandCredentialsClient(string endpointConfigurationName) :
                base(endpointConfigurationName)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="AccessControlCommandCredentialsClient"/> class.
        /// </summary>
        /// <param name="endpointConfigurationName">Configuration name</param>
        /// <param name="remoteAddress">remote Uri for client</param>
        public AccessControlCommandCredentialsClient(string endpointConfigurationName, string remoteAddress) :
                base(endpointConfigurationName, remoteAddress)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="AccessControlCommandCredentialsClient"/> class.
        /// </summary>
        /// <param name="endpointConfigurationName">Configuration name</param>
        /// <param name="remoteAddress">remote Uri for client</param>
        public AccessControlCommandCredentialsClient(string endpointConfigurationName, EndpointAddress remoteAddress) :
                base(endpointConfigurationName, remoteAddress)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="AccessControlCommandCredentialsClient"/> class.
        /// </summary>
        /// <param name="binding">Binding to use</param>
        /// <param name="remoteAddress">remote Uri for client</param>
        public AccessControlCommandCredentialsClient(System.ServiceModel.Channels.Binding binding, EndpointAddress remoteAddress) :
                base(binding, remoteAddress)
        {
        }

        /// <summary>
        /// Gets Access Control Plugins
        /// </summary>
        /// <param name="parameters">Parameter data</param>
        /// <returns>Returned data</returns>
        public GetAccessControlPluginsResp GetAccessControlPlugins(GetAccessControlPluginsParams parameters)
        {
            return base.Channel.GetAccessControlPlugins(parameters);
        }

        /// <summary>
        /// Async gets Access Control Plugins
        /// </summary>
        /// <param name="parameters">Parameter data</param>
        /// <returns>Returned data</returns>
        public Task<GetAccessControlPluginsResp> GetAccessControlPluginsAsync(GetAccessControlPluginsParams parameters)
        {
            return base.Channel.GetAccessControlPluginsAsync(parameters);
        }

        /// <summary>
        /// Gets Access Control Plugin Icons
        /// </summary>
        /// <param name="parameters">Parameter data</param>
        /// <returns>Returned data</returns>
        public GetAccessControlPluginIconsResp GetAccessControlPluginIcons(GetAccessControlPluginIconsParams parameters)
        {
            return base.Channel.GetAccessControlPluginIcons(parameters);
        }

        /// <summary>
        /// Async gets Access Control Plugin Icons
        /// </summary>
        /// <param name="parameters">Parameter data</param>
        /// <returns>Returned data</returns>
        public Task<GetAccessControlPluginIconsResp> GetAccessControlPluginIconsAsync(GetAccessControlPluginIconsParams parameters)
        {
            return base.Channel.GetAccessControlPluginIconsAsync(parameters);
        }

        /// <summary>
        /// Gets Access Control Plugin Categories
        /// </summary>
        /// <param name="parameters">Parameter data</param>
        /// <returns>Returned data</returns>
        public GetAccessControlPluginCategoriesResp GetAccessControlPluginCategories(GetAccessControlPluginCategoriesParams parameters)
        {
            return base.Channel.GetAccessControlPluginCategories(parameters);
        }

        /// <summary>
        /// Async gets Access Control Plugin Categories
        /// </summary>
        /// <param name="parameters">Parameter data</param>
        /// <returns>Returned data</returns>
        public Task<GetAccessControlPluginCategoriesResp> GetAccessControlPluginCategoriesAsync(GetAccessControlPluginCategoriesParams parameters)
        {
            return base.Channel.GetAccessControlPluginCategoriesAsync(parameters);
        }

        /// <summary>
        /// Gets Access Control Systems
        /// </summary>
        /// <param name="parameters">Parameter data</param>
        /// <returns>Returned data</returns>
        public GetAccessControlSystemsResp GetAccessControlSystems(GetAccessControlSystemsParams parameters)
        {
            return base.Channel.GetAccessControlSystems(parameters);
        }

        /// <summary>
        /// Async gets Access Control Systems
        /// </summary>
        /// <param name="parameters">Parameter data</param>
        /// <returns>Returned data</returns>
        public Task<GetAccessControlSystemsResp> GetAccessControlSystemsAsync(GetAccessControlSystemsParams parameters)
        {
            return base.Channel.GetAccessControlSystemsAsync(parameters);
        }

        /// <summary>
        /// Validates properties before creating new or modifying existing System
        /// </summary>
        /// <param name="parameters">Parameter data</param>
        /// <returns>Returned data</returns>
        public ValidateAccessControlSystemPropertiesResp ValidateAccessControlSystemProperties(ValidateAccessControlSystemPropertiesParams parameters)
        {
            return base.Channel.ValidateAccessControlSystemProperties(parameters);
        }

        /// <summary>
        /// Async validates properties before creating new or modifying existing System
        /// </summary>
        /// <param name="parameters">Parameter data</param>
        /// <returns>Returned data</returns>
        public Task<ValidateAccessControlSystemPropertiesResp> ValidateAccessControlSystemPropertiesAsync(ValidateAccessControlSystemPropertiesParams parameters)
        {
            return base.Channel.ValidateAccessControlSystemPropertiesAsync(parameters);
        }

        /// <summary>
        /// Creates new Access Control System
        /// </summary>
        /// <param name="parameters">Parameter data</param>
        /// <returns>Returned data</returns>
        public CreateAccessControlSystemResp CreateAccessControlSystem(CreateAccessControlSystemParams parameters)
        {
            return base.Channel.CreateAccessControlSystem(parameters);
        }

        /// <summary>
        /// Async creates new Access Control System
        /// </summary>
        /// <param name="parameters">Parameter data</param>
        /// <returns>Returned data</returns>
        public Task<CreateAccessControlSystemResp> CreateAccessControlSystemAsync(CreateAccessControlSystemParams parameters)
        {
            return base.Channel.CreateAccessControlSystemAsync(parameters);
        }

        /// <summary>
        /// Deletes Access Control System
        /// </summary>
        /// <param name="parameters">Parameter data</param>
        /// <returns>Returned data</returns>
        public DeleteAccessControlSystemResp DeleteAccessControlSystem(DeleteAccessControlSystemParams parameters)
        {
            return base.Channel.DeleteAccessControlSystem(parameters);
        }

        /// <summary>
        /// Async deletes Access Control System
        /// </summary>
        /// <param name="parameters">Parameter data</param>
        /// <returns>Returned data</returns>
        public Task<DeleteAccessControlSystemResp> DeleteAccessControlSystemAsync(DeleteAccessControlSystemParams parameters)
        {
            return base.Channel.DeleteAccessControlSystemAsync(parameters);
        }

        /// <summary>
        /// Gets system configuration
        /// </summary>
        /// <param name="parameters">Parameter data</param>
        /// <returns>Returned data</returns>
        public GetAccessControlSystemConfigurationResp GetAccessControlSystemConfiguration(GetAccessControlSystemConfigurationParams parameters)
        {
            return base.Channel.GetAccessControlSystemConfiguration(parameters);
        }

        /// <summary>
        /// Async gets system configuration
        /// </summary>
        /// <param name="parameters">Parameter data</param>
        /// <returns>Returned data</returns>
        public Task<GetAccessControlSystemConfigurationResp> GetAccessControlSystemConfigurationAsync(GetAccessControlSystemConfigurationParams parameters)
        {
            return base.Channel.GetAccessControlSystemConfigurationAsync(parameters);
        }

        /// <summary>
        /// Sets system configuration
        /// </summary>
        /// <param name="parameters">Parameter data</param>
        /// <returns>Returned data</returns>
        public SetAccessControlSystemConfigurationResp SetAccessControlSystemConfiguration(SetAccessControlSystemConfigurationParams parameters)
        {
            return base.Channel.SetAccessControlSystemConfiguration(parameters);
        }

        /// <summary>
        /// Async sets system configuration
        /// </summary>
        /// <param name="parameters">Parameter data</param>
        /// <returns>Returned data</returns>
        public Task<SetAccessControlSystemConfigurationResp> SetAccessControlSystemConfigurationAsync(SetAccessControlSystemConfigurationParams parameters)
        {
            return base.Channel.SetAccessControlSystemConfigurationAsync(parameters);
        }

        /// <summary>
        /// Fetch system configuration
        /// </summary>
        /// <param name="parameters">Parameter data</param>
        /// <returns>Returned data</returns>
        public StartFetchAccessControlSystemConfigurationResp StartFetchAccessControlSystemConfiguration(StartFetchAccessControlSystemConfigurationParams parameters)
        {
            return base.Channel.StartFetchAccessControlSystemConfiguration(parameters);
        }

        /// <summary>
        /// Async fetch system configuration
        /// </summary>
        /// <param name="parameters">Parameter data</param>
        /// <returns>Returned data</returns>
        public Task<StartFetchAccessControlSystemConfigurationResp> StartFetchAccessControlSystemConfigurationAsync(StartFetchAccessControlSystemConfigurationParams parameters)
        {
            return base.Channel.StartFetchAccessControlSystemConfigurationAsync(parameters);
        }

        /// <summary>
        /// Cancel pending Fetch processes
        /// </summary>
        /// <param name="parameters">Parameter data</param>
        /// <returns>Returned data</returns>
        public CancelFetchAccessControlSystemConfigurationResp CancelFetchAccessControlSystemConfiguration(CancelFetchAccessControlSystemConfigurationParams parameters)
        {
            return base.Channel.CancelFetchAccessControlSystemConfiguration(parameters);
        }

        /// <summary>
        /// Async cancel pending Fetch processes
        /// </summary>
        /// <param name="parameters">Parameter data</param>
        /// <returns>Returned data</returns>
        public Task<CancelFetchAccessControlSystemConfigurationResp> CancelFetchAccessControlSystemConfigurationAsync(CancelFetchAccessControlSystemConfigurationParams parameters)
        {
            return base.Channel.CancelFetchAccessControlSystemConfigurationAsync(parameters);
        }

        /// <summary>
        /// Gets Credential Holders
        /// </summary>
        /// <param name="parameters">Parameter data</param>
        /// <returns>Returned data</returns>
        public GetCredentialHoldersResp GetCredentialHolders(GetCredentialHoldersParams parameters)
        {
            return base.Channel.GetCredentialHolders(parameters);
        }

        /// <summary>
        /// Async gets Credential Holders
        /// </summary>
        /// <param name="parameters">Parameter data</param>
        /// <returns>Returned data</returns>
        public Task<GetCredentialHoldersResp> GetCredentialHoldersAsync(GetCredentialHoldersParams parameters)
        {
            return base.Channel.GetCredentialHoldersAsync(parameters);
        }

        /// <summary>
        /// Sets image for Credential Holders
        /// </summary>
        /// <param name="parameters">Parameter data</param>
        /// <returns>Returned data</returns>
        public SetCredentialHolderImageResp SetCredentialHolderImage(SetCredentialHolderImageParams parameters)
        {
            return base.Channel.SetCredentialHolderImage(parameters);
        }

        /// <summary>
        /// Async sets image for Credential Holders
        /// </summary>
        /// <param name="parameters">Parameter data</param>
        /// <returns>Returned data</returns>
        public Task<SetCredentialHolderImageResp> SetCredentialHolderImageAsync(SetCredentialHolderImageParams parameters)
        {
            return base.Channel.SetCredentialHolderImageAsync(parameters);
        }

        /// <summary>
        /// Search Credential Holders
        /// </summary>
        /// <param name="parameters">Parameter data</param>
        /// <returns>Returned data</returns>
        public SearchCredentialHoldersResp SearchCredentialHolders(SearchCredentialHoldersParams parameters)
        {
            return base.Channel.SearchCredentialHolders(parameters);
        }

        /// <summary>
        /// Async search Credential Holders
        /// </summary>
        /// <param name="parameters">Parameter data</param>
        /// <returns>Returned data</returns>
        public Task<SearchCredentialHoldersResp> SearchCredentialHoldersAsync(SearchCredentialHoldersParams parameters)
        {
            return base.Channel.SearchCredentialHoldersAsync(parameters);
        }

        /// <summary>
        /// Gets states for Access Control Items
        /// </summary>
        /// <param name="parameters">Parameter data</param>
        /// <returns>Returned data</returns>
        public GetStatesResp GetStates(GetStatesParams parameters)
        {
            return base.Channel.GetStates(parameters);
        }

        /// <summary>
        /// Async gets states for Access Control Items
        /// </summary>
        /// <param name="parameters">Parameter data</param>
        /// <returns>Returned data</returns>
        public Task<GetStatesResp> GetStatesAsync(GetStatesParams parameters)
        {
            return base.Channel.GetStatesAsync(parameters);
        }

        /// <summary>
        /// Execute command
        /// </summary>
        /// <param name="parameters">Parameter data</param>
        /// <returns>Returned data</returns>
        public ExecuteCommandResp ExecuteCommand(ExecuteCommandParams parameters)
        {
            return base.Channel.ExecuteCommand(parameters);
        }

        /// <summary>
        /// Async execute command
        /// </summary>
        /// <param name="parameters">Parameter data</param>
        /// <returns>Returned data</returns>
        public Task<ExecuteCommandResp> ExecuteCommandAsync(ExecuteCommandParams parameters)
        {
            return base.Channel.ExecuteCommandAsync(parameters);
        }

        /// <summary>
        /// Gets settings for all Access Control Systems
        /// </summary>
        /// <param name="parameters">Parameter data</param>
        /// <returns>Returned data</returns>
        public GetGlobalSettingsResp GetGlobalSettings(GetGlobalSettingsParams parameters)
        {
            return base.Channel.GetGlobalSettings(parameters);
        }

        /// <summary>
        /// Async gets settings for all Access Control Systems
        /// </summary>
        /// <param name="parameters">Parameter data</param>
        /// <returns>Returned data</returns>
        public Task<GetGlobalSettingsResp> GetGlobalSettingsAsync(GetGlobalSettingsParams parameters)
        {
            return base.Channel.GetGlobalSettingsAsync(parameters);
        }

        /// <summary>
        /// Sets settings for all Access Control Systems
        /// </summary>
        /// <param name="parameters">Parameter data</param>
        /// <returns>Returned data</returns>
        public SetGlobalSettingsResp SetGlobalSettings(SetGlobalSettingsParams parameters)
        {
            return base.Channel.SetGlobalSettings(parameters);
        }

        /// <summary>
        /// Async sets settings for all Access Control Systems
        /// </summary>
        /// <param name="parameters">Parameter data</param>
        /// <returns>Returned data</returns>
        public Task<SetGlobalSettingsResp> SetGlobalSettingsAsync(SetGlobalSettingsParams parameters)
        {
            return base.Channel.SetGlobalSettingsAsync(parameters);
        }

        /// <summary>
        /// Gets User Defined Categories
        /// </summary>
        /// <param name="parameters">Parameter data</param>
        /// <returns>Returned data</returns>
        public GetUserDefinedCategoriesResp GetUserDefinedCategories(GetUserDefinedCategoriesParams parameters)
        {
            return base.Channel.GetUserDefinedCategories(parameters);
        }

        /// <summary>
        /// Async gets User Defined Categories
        /// </summary>
        /// <param name="parameters">Parameter data</param>
        /// <returns>Returned data</returns>
        public Task<GetUserDefinedCategoriesResp> GetUserDefinedCategoriesAsync(GetUserDefinedCategoriesParams parameters)
        {
            return base.Channel.GetUserDefinedCategoriesAsync(parameters);
        }

        /// <summary>
        /// Sets User Defined Categories
        /// </summary>
        /// <param name="parameters">Parameter data</param>
        /// <returns>Returned data</returns>
        public SetUserDefinedCategoriesResp SetUserDefinedCategories(SetUserDefinedCategoriesParams parameters)
        {
            return base.Channel.SetUserDefinedCategories(parameters);
        }

        /// <summary>
        /// Async sets User Defined Categories
        /// </summary>
        /// <param name="parameters">Parameter data</param>
        /// <returns>Returned data</returns>
        public Task<SetUserDefinedCategoriesResp> SetUserDefinedCategoriesAsync(SetUserDefinedCategoriesParams parameters)
        {
            return base.Channel.SetUserDefinedCategoriesAsync(parameters);
        }

        /// <summary>
        /// Validates User Credentials with a Domain Directority
        /// </summary>
        /// <param name="parameters">Parameter data</param>
        /// <returns>Returned data</returns>
        public ValidateUserCredentialsResp ValidateUserCredentials(ValidateUserCredentialsParams parameters)
        {
            return base.Channel.ValidateUserCredentials(parameters);
        }

        /// <summary>
        /// Async Validates User Credentials with a Domain Directority
        /// </summary>
        /// <param name="parameters">Parameter data</param>
        /// <returns>Returned data</returns>
        public Task<ValidateUserCredentialsResp> ValidateUserCredentialsAsync(ValidateUserCredentialsParams parameters)
        {
            return base.Channel.ValidateUserCredentialsAsync(parameters);
        }

        /// <summary>
        /// Gets Access Control Events
        /// </summary>
        /// <param name="parameters">Parameter data</param>
        /// <returns>Returned data</returns>
        public GetAccessControlEventsResp GetAccessControlEvents(GetAccessControlEventsParams parameters)
        {
            return base.Channel.GetAccessControlEvents(parameters);
        }

        /// <summary>
        /// Async gets Access Control Events
        /// </summary>
        /// <param name="parameters">Parameter data</param>
        /// <returns>Returned data</returns>
        public Task<GetAccessControlEventsResp> GetAccessControlEventsAsync(GetAccessControlEventsParams parameters)
        {
            return base.Channel.GetAccessControlEventsAsync(parameters);
        }

        /// <summary>
        /// Gets Access Control Events with Down Times
        /// </summary>
        /// <param name="parameters">Parameter data</param>
        /// <returns>Returned data</returns>
        public GetAccessControlEventsWithDowntimesResp GetAccessControlEventsWithDowntimes(GetAccessControlEventsWithDowntimesParams parameters)
        {
            return base.Channel.GetAccessControlEventsWithDowntimes(parameters);
        }

        /// <summary>
        /// Async gets Access Control Events with Down Times
        /// </summary>
        /// <param name="parameters">Parameter data</param>
        /// <returns>Returned data</returns>
        public Task<GetAccessControlEventsWithDowntimesResp> GetAccessControlEventsWithDowntimesAsync(GetAccessControlEventsWithDowntimesParams parameters)
        {
            return base.Channel.GetAccessControlEventsWithDowntimesAsync(parameters);
        }

        /// <summary>
        /// Gets Access Control Event Page
        /// </summary>
        /// <param name="parameters">Parameter data</param>
        /// <returns>Returned data</returns>
        public GetAccessControlEventPageResp GetAccessControlEventPage(GetAccessControlEventPageParams parameters)
        {
            return base.Channel.GetAccessControlEventPage(parameters);
        }

        /// <summary>
        /// Async gets Access Control Event Page
        /// </summary>
        /// <param name="parameters">Parameter data</param>
        /// <returns>Returned data</returns>
        public Task<GetAccessControlEventPageResp> GetAccessControlEventPageAsync(GetAccessControlEventPageParams parameters)
        {
            return base.Channel.GetAccessControlEventPageAsync(parameters);
        }

        /// <summary>
        /// Gets Access Control Event Page With Down Times
        /// </summary>
        /// <param name="parameters">Parameter data</param>
        /// <returns>Returned data</returns>
        public GetAccessControlEventPageWithDowntimesResp GetAccessControlEventPageWithDowntimes(GetAccessControlEventPageWithDowntimesParams parameters)
        {
            return base.Channel.GetAccessControlEventPageWithDowntimes(parameters);
        }

        /// <summary>
        /// Async gets Access Control Event Page With Down Times
        /// </summary>
        /// <param name="parameters">Parameter data</param>
        /// <returns>Returned data</returns>
        public Task<GetAccessControlEventPageWithDowntimesResp> GetAccessControlEventPageWithDowntimesAsync(GetAccessControlEventPageWithDowntimesParams parameters)
        {
            return base.Channel.GetAccessControlEventPageWithDowntimesAsync(parameters);
        }

        /// <summary>
        /// Gets number of Access Control Events for given search
        /// </summary>
        /// <param name="parameters">Parameter data</param>
        /// <returns>Returned data</returns>
        public GetAccessControlEventCountResp GetAccessControlEventCount(GetAccessControlEventCountParams parameters)
        {
            return base.Channel.GetAccessControlEventCount(parameters);
        }

        /// <summary>
        /// Async gets number of Access Control Events for given search
        /// </summary>
        /// <param name="parameters">Parameter data</param>
        /// <returns>Returned data</returns>
        public Task<GetAccessControlEventCountResp> GetAccessControlEventCountAsync(GetAccessControlEventCountParams parameters)
        {
            return base.Channel.GetAccessControlEventCountAsync(parameters);
        }

        /// <summary>
        /// Gets Access Control Down Times
        /// </summary>
        /// <param name="parameters">Parameter data</param>
        /// <returns>Returned data</returns>
        public GetDowntimesResp GetDowntimes(GetDowntimesParams parameters)
        {
            return base.Channel.GetDowntimes(parameters);
        }

        /// <summary>
        /// Async gets Access Control Down Times
        /// </summary>
        /// <param name="parameters">Parameter data</param>
        /// <returns>Returned data</returns>
        public Task<GetDowntimesResp> GetDowntimesAsync(GetDowntimesParams parameters)
        {
            return base.Channel.GetDowntimesAsync(parameters);
        }

        /// <summary>
        /// Async stores the position of an access control unit
        /// </summary>
        /// <param name="parameters">Parameter data</param>
        /// <returns>Returned data</returns>
        public Task<SetAccessControlUnitPositionResp> SetAccessControlUnitPositionAsync(SetAccessControlUnitPositionParams parameters)
        {
            return base.Channel.SetAccessControlUnitPositionAsync(parameters);
        }
    }
    #endregion

}
