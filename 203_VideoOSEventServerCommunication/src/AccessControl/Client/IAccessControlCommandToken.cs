using System;
using System.CodeDom.Compiler;
using System.Diagnostics.CodeAnalysis;
using System.ServiceModel;
using System.Threading.Tasks;
using VideoOS.Platform.AccessControl.Internal;
using VideoOS.Platform.AccessControl.Internal.Data;

namespace VideoOS.EventServer.Communication.AccessControl.Client
{
    /// <summary>
    /// Describes Access Control Service communication contract with a token based authentication mechanism
    /// </summary>
    [ServiceContract(Namespace = "http://videoos.net/2/EventServerAccessControlCommandToken", ConfigurationName = "VideoOS.EventServer.Communication.AccessControl.Client.IAccessControlCommandToken", SessionMode = SessionMode.NotAllowed)]
    [GeneratedCode("System.ServiceModel", "4.0.0.0")]
    public interface IAccessControlCommandToken
    {
        #region Access Control Plug-ins

        /// <summary>
        /// Get information about Access Control Plug-ins
        /// </summary>
        /// <param name="parameters">required parameters about what to fetch</param>
        /// <returns>response containing sought information</returns>
        [FaultContract(typeof(AccessControlServiceFault), Action = "http://videoos.net/2/EventServerAccessControlCommandToken/IAccessControlCommandToken/GetAccessControlPluginsAccessControlServiceFaultFault", Name = "AccessControlServiceFault", Namespace = "http://videoos.net/2/EventServerAccessControlCommand")]
        [OperationContract(Action = "http://videoos.net/2/EventServerAccessControlCommandToken/IAccessControlCommandToken/GetAccessControlPlugins", ReplyAction = "http://videoos.net/2/EventServerAccessControlCommandToken/IAccessControlCommandToken/GetAccessControlPluginsResponse")]
        GetAccessControlPluginsResp GetAccessControlPlugins(string token, GetAccessControlPluginsParams parameters);

        /// <summary>
        /// Get information about Access Control Plug-ins
        /// </summary>
        /// <param name="parameters">required parameters about what to fetch</param>
        /// <returns>response containing sought information</returns>
        [OperationContract(Action = "http://videoos.net/2/EventServerAccessControlCommandToken/IAccessControlCommandToken/GetAccessControlPlugins", ReplyAction = "http://videoos.net/2/EventServerAccessControlCommandToken/IAccessControlCommandToken/GetAccessControlPluginsResponse")]
        Task<GetAccessControlPluginsResp> GetAccessControlPluginsAsync(string token, GetAccessControlPluginsParams parameters);

        /// <summary>
        /// Get information about Access Control Plug-in icons
        /// </summary>
        /// <param name="parameters">required parameters about what to fetch</param>
        /// <returns>response containing sought information</returns>
        [FaultContract(typeof(AccessControlServiceFault), Action = "http://videoos.net/2/EventServerAccessControlCommandToken/IAccessControlCommandToken/GetAccessControlPluginIconsAccessControlServiceFaultFault", Name = "AccessControlServiceFault", Namespace = "http://videoos.net/2/EventServerAccessControlCommand")]
        [OperationContract(Action = "http://videoos.net/2/EventServerAccessControlCommandToken/IAccessControlCommandToken/GetAccessControlPluginIcons", ReplyAction = "http://videoos.net/2/EventServerAccessControlCommandToken/IAccessControlCommandToken/GetAccessControlPluginIconsResponse")]
        GetAccessControlPluginIconsResp GetAccessControlPluginIcons(string token, GetAccessControlPluginIconsParams parameters);

        /// <summary>
        /// Get information about Access Control Plug-in icons
        /// </summary>
        /// <param name="parameters">required parameters about what to fetch</param>
        /// <returns>response containing sought information</returns>
        [OperationContract(Action = "http://videoos.net/2/EventServerAccessControlCommandToken/IAccessControlCommandToken/GetAccessControlPluginIcons", ReplyAction = "http://videoos.net/2/EventServerAccessControlCommandToken/IAccessControlCommandToken/GetAccessControlPluginIconsResponse")]
        Task<GetAccessControlPluginIconsResp> GetAccessControlPluginIconsAsync(string token, GetAccessControlPluginIconsParams parameters);

        /// <summary>
        /// Get information about Access Control Plug-in categories
        /// </summary>
        /// <param name="parameters">required parameters about what to fetch</param>
        /// <returns>response containing sought information</returns>
        [FaultContract(typeof(AccessControlServiceFault), Action = "http://videoos.net/2/EventServerAccessControlCommandToken/IAccessControlCommandToken/GetAccessControlPluginCategoriesAccessControlServiceFaultFault", Name = "AccessControlServiceFault", Namespace = "http://videoos.net/2/EventServerAccessControlCommand")]
        [OperationContract(Action = "http://videoos.net/2/EventServerAccessControlCommandToken/IAccessControlCommandToken/GetAccessControlPluginCategories", ReplyAction = "http://videoos.net/2/EventServerAccessControlCommandToken/IAccessControlCommandToken/GetAccessControlPluginCategoriesResponse")]
        GetAccessControlPluginCategoriesResp GetAccessControlPluginCategories(string token, GetAccessControlPluginCategoriesParams parameters);

        /// <summary>
        /// Get information about Access Control Plug-in categories
        /// </summary>
        /// <param name="parameters">required parameters about what to fetch</param>
        /// <returns>response containing sought information</returns>
        [OperationContract(Action = "http://videoos.net/2/EventServerAccessControlCommandToken/IAccessControlCommandToken/GetAccessControlPluginCategories", ReplyAction = "http://videoos.net/2/EventServerAccessControlCommandToken/IAccessControlCommandToken/GetAccessControlPluginCategoriesResponse")]
        Task<GetAccessControlPluginCategoriesResp> GetAccessControlPluginCategoriesAsync(string token, GetAccessControlPluginCategoriesParams parameters);
        #endregion

        #region Access Control Systems

        /// <summary>
        /// Get a list of access control systems and basic information about each access control system. Does not include detailed configuration
        /// </summary>
        /// <param name="parameters">search criteria for the lists </param>
        /// <returns>list of device followed by information about each item</returns>
        [FaultContract(typeof(AccessControlServiceFault), Action = "http://videoos.net/2/EventServerAccessControlCommandToken/IAccessControlCommandToken/GetAccessControlSystemsAccessControlServiceFaultFault", Name = "AccessControlServiceFault", Namespace = "http://videoos.net/2/EventServerAccessControlCommand")]
        [OperationContract(Action = "http://videoos.net/2/EventServerAccessControlCommandToken/IAccessControlCommandToken/GetAccessControlSystems", ReplyAction = "http://videoos.net/2/EventServerAccessControlCommandToken/IAccessControlCommandToken/GetAccessControlSystemsResponse")]
        GetAccessControlSystemsResp GetAccessControlSystems(string token, GetAccessControlSystemsParams parameters);

        /// <summary>
        /// Get a list of access control systems and basic information about each access control system. Does not include detailed configuration
        /// </summary>
        /// <param name="parameters">search criteria for the lists </param>
        /// <returns>list of device followed by information about each item</returns>
        [OperationContract(Action = "http://videoos.net/2/EventServerAccessControlCommandToken/IAccessControlCommandToken/GetAccessControlSystems", ReplyAction = "http://videoos.net/2/EventServerAccessControlCommandToken/IAccessControlCommandToken/GetAccessControlSystemsResponse")]
        Task<GetAccessControlSystemsResp> GetAccessControlSystemsAsync(string token, GetAccessControlSystemsParams parameters);

        /// <summary>
        /// Ask the service to validate the settings in the passed AccessControlSystemPropertiesDataCollection, before telling the service to create a access control system
        /// </summary>
        /// <param name="parameters">data collection containing the properties to validate</param>
        /// <returns>whether the settings validates or not</returns>
        [OperationContract(Action = "http://videoos.net/2/EventServerAccessControlCommandToken/IAccessControlCommandToken/ValidateAccessControlSystemProperties", ReplyAction = "http://videoos.net/2/EventServerAccessControlCommandToken/IAccessControlCommandToken/ValidateAccessControlSystemPropertiesResponse")]
        [FaultContract(typeof(AccessControlServiceFault), Action = "http://videoos.net/2/EventServerAccessControlCommandToken/IAccessControlCommandToken/ValidateAccessControlSystemPropertiesAccessControlServiceFaultFault", Name = "AccessControlServiceFault", Namespace = "http://videoos.net/2/EventServerAccessControlCommand")]
        ValidateAccessControlSystemPropertiesResp ValidateAccessControlSystemProperties(string token, ValidateAccessControlSystemPropertiesParams parameters);

        /// <summary>
        /// Ask the service to validate the settings in the passed AccessControlSystemPropertiesDataCollection, before telling the service to create a access control system
        /// </summary>
        /// <param name="parameters">data collection containing the properties to validate</param>
        /// <returns>whether the settings validates or not</returns>
        [OperationContract(Action = "http://videoos.net/2/EventServerAccessControlCommandToken/IAccessControlCommandToken/ValidateAccessControlSystemProperties", ReplyAction = "http://videoos.net/2/EventServerAccessControlCommandToken/IAccessControlCommandToken/ValidateAccessControlSystemPropertiesResponse")]
        Task<ValidateAccessControlSystemPropertiesResp> ValidateAccessControlSystemPropertiesAsync(string token, ValidateAccessControlSystemPropertiesParams parameters);

        /// <summary>
        /// Ask the service to create a access control system. Consider user PropertiesValidationOnly flag if only to validate properties
        /// </summary>
        /// <param name="parameters">data collection containing construction information</param>
        /// <returns>returns information of the just created access control system in the access control server </returns>
        [OperationContract(Action = "http://videoos.net/2/EventServerAccessControlCommandToken/IAccessControlCommandToken/CreateAccessControlSystem", ReplyAction = "http://videoos.net/2/EventServerAccessControlCommandToken/IAccessControlCommandToken/CreateAccessControlSystemResponse")]
        [FaultContract(typeof(AccessControlServiceFault), Action = "http://videoos.net/2/EventServerAccessControlCommandToken/IAccessControlCommandToken/CreateAccessControlSystemAccessControlServiceFaultFault", Name = "AccessControlServiceFault", Namespace = "http://videoos.net/2/EventServerAccessControlCommand")]
        CreateAccessControlSystemResp CreateAccessControlSystem(string token, CreateAccessControlSystemParams parameters);

        /// <summary>
        /// Ask the service to create a access control system. Consider user PropertiesValidationOnly flag if only to validate properties
        /// </summary>
        /// <param name="parameters">data collection containing construction information</param>
        /// <returns>returns information of the just created access control system in the access control server </returns>
        [OperationContract(Action = "http://videoos.net/2/EventServerAccessControlCommandToken/IAccessControlCommandToken/CreateAccessControlSystem", ReplyAction = "http://videoos.net/2/EventServerAccessControlCommandToken/IAccessControlCommandToken/CreateAccessControlSystemResponse")]
        Task<CreateAccessControlSystemResp> CreateAccessControlSystemAsync(string token, CreateAccessControlSystemParams parameters);

        /// <summary>
        /// Delete access control system
        /// </summary>
        /// <param name="parameters">system id specifying the access control system to delete</param>
        /// <returns>success indicator</returns>
        [FaultContract(typeof(AccessControlServiceFault), Action = "http://videoos.net/2/EventServerAccessControlCommandToken/IAccessControlCommandToken/DeleteAccessControlSystemAccessControlServiceFaultFault", Name = "AccessControlServiceFault", Namespace = "http://videoos.net/2/EventServerAccessControlCommand")]
        [OperationContract(Action = "http://videoos.net/2/EventServerAccessControlCommandToken/IAccessControlCommandToken/DeleteAccessControlSystem", ReplyAction = "http://videoos.net/2/EventServerAccessControlCommandToken/IAccessControlCommandToken/DeleteAccessControlSystemResponse")]
        DeleteAccessControlSystemResp DeleteAccessControlSystem(string token, DeleteAccessControlSystemParams parameters);

        /// <summary>
        /// Delete access control system
        /// </summary>
        /// <param name="parameters">system id specifying the access control system to delete</param>
        /// <returns>success indicator</returns>
        [OperationContract(Action = "http://videoos.net/2/EventServerAccessControlCommandToken/IAccessControlCommandToken/DeleteAccessControlSystem", ReplyAction = "http://videoos.net/2/EventServerAccessControlCommandToken/IAccessControlCommandToken/DeleteAccessControlSystemResponse")]
        Task<DeleteAccessControlSystemResp> DeleteAccessControlSystemAsync(string token, DeleteAccessControlSystemParams parameters);

        /// <summary>
        /// Get detailed access control system configuration
        /// </summary>
        /// <param name="parameters">specifies the system to fetch</param>
        /// <returns>response containing sought information</returns>
        [OperationContract(Action = "http://videoos.net/2/EventServerAccessControlCommandToken/IAccessControlCommandToken/GetAccessControlSystemConfiguration", ReplyAction = "http://videoos.net/2/EventServerAccessControlCommandToken/IAccessControlCommandToken/GetAccessControlSystemConfigurationResponse")]
        [FaultContract(typeof(AccessControlServiceFault), Action = "http://videoos.net/2/EventServerAccessControlCommandToken/IAccessControlCommandToken/GetAccessControlSystemConfigurationAccessControlServiceFaultFault", Name = "AccessControlServiceFault", Namespace = "http://videoos.net/2/EventServerAccessControlCommand")]
        GetAccessControlSystemConfigurationResp GetAccessControlSystemConfiguration(string token, GetAccessControlSystemConfigurationParams parameters);

        /// <summary>
        /// Get detailed access control system configuration
        /// </summary>
        /// <param name="parameters">specifies the system to fetch</param>
        /// <returns>response containing sought information</returns>
        [OperationContract(Action = "http://videoos.net/2/EventServerAccessControlCommandToken/IAccessControlCommandToken/GetAccessControlSystemConfiguration", ReplyAction = "http://videoos.net/2/EventServerAccessControlCommandToken/IAccessControlCommandToken/GetAccessControlSystemConfigurationResponse")]
        Task<GetAccessControlSystemConfigurationResp> GetAccessControlSystemConfigurationAsync(string token, GetAccessControlSystemConfigurationParams parameters);

        /// <summary>
        /// Set the system name of a access control system
        /// </summary>
        /// <param name="parameters">parameters specifying the system to change name of and the new desired name</param>
        /// <returns>response indicating whether the operation succeed </returns>
        [FaultContract(typeof(AccessControlServiceFault), Action = "http://videoos.net/2/EventServerAccessControlCommandToken/IAccessControlCommandToken/SetAccessControlSystemConfigurationAccessControlServiceFaultFault", Name = "AccessControlServiceFault", Namespace = "http://videoos.net/2/EventServerAccessControlCommand")]
        [OperationContract(Action = "http://videoos.net/2/EventServerAccessControlCommandToken/IAccessControlCommandToken/SetAccessControlSystemConfiguration", ReplyAction = "http://videoos.net/2/EventServerAccessControlCommandToken/IAccessControlCommandToken/SetAccessControlSystemConfigurationResponse")]
        SetAccessControlSystemConfigurationResp SetAccessControlSystemConfiguration(string token, SetAccessControlSystemConfigurationParams parameters);

        /// <summary>
        /// Set the system name of a access control system
        /// </summary>
        /// <param name="parameters">parameters specifying the system to change name of and the new desired name</param>
        /// <returns>response indicating whether the operation succeed </returns>
        [OperationContract(Action = "http://videoos.net/2/EventServerAccessControlCommandToken/IAccessControlCommandToken/SetAccessControlSystemConfiguration", ReplyAction = "http://videoos.net/2/EventServerAccessControlCommandToken/IAccessControlCommandToken/SetAccessControlSystemConfigurationResponse")]
        Task<SetAccessControlSystemConfigurationResp> SetAccessControlSystemConfigurationAsync(string token, SetAccessControlSystemConfigurationParams parameters);

        /// <summary>
        /// Start fetching configuration from driver for one access control system
        /// </summary>
        /// <param name="parameters">specifies the system to be configured</param>
        /// <returns>response containing sought information</returns>
        [FaultContract(typeof(AccessControlServiceFault), Action = "http://videoos.net/2/EventServerAccessControlCommandToken/IAccessControlCommandToken/StartFetchAccessControlSystemConfigurationAccessControlServiceFaultFault", Name = "AccessControlServiceFault", Namespace = "http://videoos.net/2/EventServerAccessControlCommand")]
        [OperationContract(Action = "http://videoos.net/2/EventServerAccessControlCommandToken/IAccessControlCommandToken/StartFetchAccessControlSystemConfiguration", ReplyAction = "http://videoos.net/2/EventServerAccessControlCommandToken/IAccessControlCommandToken/StartFetchAccessControlSystemConfigurationResponse")]
        StartFetchAccessControlSystemConfigurationResp StartFetchAccessControlSystemConfiguration(string token, StartFetchAccessControlSystemConfigurationParams parameters);

        /// <summary>
        /// Start fetching configuration from driver for one access control system
        /// </summary>
        /// <param name="parameters">specifies the system to be configured</param>
        /// <returns>response containing sought information</returns>
        [OperationContract(Action = "http://videoos.net/2/EventServerAccessControlCommandToken/IAccessControlCommandToken/StartFetchAccessControlSystemConfiguration", ReplyAction = "http://videoos.net/2/EventServerAccessControlCommandToken/IAccessControlCommandToken/StartFetchAccessControlSystemConfigurationResponse")]
        Task<StartFetchAccessControlSystemConfigurationResp> StartFetchAccessControlSystemConfigurationAsync(string token, StartFetchAccessControlSystemConfigurationParams parameters);

        /// <summary>
        /// Cancel backgrounded fetch of access control system configuration from driver started with 'Start Fetch'
        /// </summary>
        /// <param name="parameters">specifies the system to be configured</param>
        /// <returns>response containing sought information</returns>
        [FaultContract(typeof(AccessControlServiceFault), Action = "http://videoos.net/2/EventServerAccessControlCommandToken/IAccessControlCommandToken/CancelFetchAccessControlSystemConfigurationAccessControlServiceFaultFault", Name = "AccessControlServiceFault", Namespace = "http://videoos.net/2/EventServerAccessControlCommand")]
        [OperationContract(Action = "http://videoos.net/2/EventServerAccessControlCommandToken/IAccessControlCommandToken/CancelFetchAccessControlSystemConfiguration", ReplyAction = "http://videoos.net/2/EventServerAccessControlCommandToken/IAccessControlCommandToken/CancelFetchAccessControlSystemConfigurationResponse")]
        CancelFetchAccessControlSystemConfigurationResp CancelFetchAccessControlSystemConfiguration(string token, CancelFetchAccessControlSystemConfigurationParams parameters);

        /// <summary>
        /// Cancel backgrounded fetch of access control system configuration from driver started with 'Start Fetch'
        /// </summary>
        /// <param name="parameters">specifies the system to be configured</param>
        /// <returns>response containing sought information</returns>
        [OperationContract(Action = "http://videoos.net/2/EventServerAccessControlCommandToken/IAccessControlCommandToken/CancelFetchAccessControlSystemConfiguration", ReplyAction = "http://videoos.net/2/EventServerAccessControlCommandToken/IAccessControlCommandToken/CancelFetchAccessControlSystemConfigurationResponse")]
        Task<CancelFetchAccessControlSystemConfigurationResp> CancelFetchAccessControlSystemConfigurationAsync(string token, CancelFetchAccessControlSystemConfigurationParams parameters);
        #endregion

        #region Credential Holders

        /// <summary>
        /// Get list of credential holders on access control system
        /// </summary>
        /// <param name="parameters">search criteria to the search</param>
        /// <returns>list of credential holders on system matching criteria</returns>
        [FaultContract(typeof(AccessControlServiceFault), Action = "http://videoos.net/2/EventServerAccessControlCommandToken/IAccessControlCommandToken/GetCredentialHoldersAccessControlServiceFaultFault", Name = "AccessControlServiceFault", Namespace = "http://videoos.net/2/EventServerAccessControlCommand")]
        [OperationContract(Action = "http://videoos.net/2/EventServerAccessControlCommandToken/IAccessControlCommandToken/GetCredentialHolders", ReplyAction = "http://videoos.net/2/EventServerAccessControlCommandToken/IAccessControlCommandToken/GetCredentialHoldersResponse")]
        GetCredentialHoldersResp GetCredentialHolders(string token, GetCredentialHoldersParams parameters);

        /// <summary>
        /// Get list of credential holders on access control system
        /// </summary>
        /// <param name="parameters">search criteria to the search</param>
        /// <returns>list of credential holders on system matching criteria</returns>
        [OperationContract(Action = "http://videoos.net/2/EventServerAccessControlCommandToken/IAccessControlCommandToken/GetCredentialHolders", ReplyAction = "http://videoos.net/2/EventServerAccessControlCommandToken/IAccessControlCommandToken/GetCredentialHoldersResponse")]
        Task<GetCredentialHoldersResp> GetCredentialHoldersAsync(string token, GetCredentialHoldersParams parameters);

        /// <summary>
        /// Update credential holder profile picture either by binary jpeg image data or by an URL for such an image
        /// </summary>
        /// <param name="parameters">holder id and either url or binary image data</param>
        /// <returns>success or failure</returns>
        [FaultContract(typeof(AccessControlServiceFault), Action = "http://videoos.net/2/EventServerAccessControlCommandToken/IAccessControlCommandToken/SetCredentialHolderImageAccessControlServiceFaultFault", Name = "AccessControlServiceFault", Namespace = "http://videoos.net/2/EventServerAccessControlCommand")]
        [OperationContract(Action = "http://videoos.net/2/EventServerAccessControlCommandToken/IAccessControlCommandToken/SetCredentialHolderImage", ReplyAction = "http://videoos.net/2/EventServerAccessControlCommandToken/IAccessControlCommandToken/SetCredentialHolderImageResponse")]
        SetCredentialHolderImageResp SetCredentialHolderImage(string token, SetCredentialHolderImageParams parameters);

        /// <summary>
        /// Update credential holder profile picture either by binary jpeg image data or by an URL for such an image
        /// </summary>
        /// <param name="parameters">holder id and either url or binary image data</param>
        /// <returns>success or failure</returns>
        [OperationContract(Action = "http://videoos.net/2/EventServerAccessControlCommandToken/IAccessControlCommandToken/SetCredentialHolderImage", ReplyAction = "http://videoos.net/2/EventServerAccessControlCommandToken/IAccessControlCommandToken/SetCredentialHolderImageResponse")]
        Task<SetCredentialHolderImageResp> SetCredentialHolderImageAsync(string token, SetCredentialHolderImageParams parameters);

        /// <summary>
        /// Searches for credential holder on access control system
        /// </summary>
        /// <param name="parameters">search criteria to the search</param>
        /// <returns>list of credential holders on system matching criteria</returns>
        [FaultContract(typeof(AccessControlServiceFault), Action = "http://videoos.net/2/EventServerAccessControlCommandToken/IAccessControlCommandToken/SearchCredentialHoldersAccessControlServiceFaultFault", Name = "AccessControlServiceFault", Namespace = "http://videoos.net/2/EventServerAccessControlCommand")]
        [OperationContract(Action = "http://videoos.net/2/EventServerAccessControlCommandToken/IAccessControlCommandToken/SearchCredentialHolders", ReplyAction = "http://videoos.net/2/EventServerAccessControlCommandToken/IAccessControlCommandToken/SearchCredentialHoldersResponse")]
        SearchCredentialHoldersResp SearchCredentialHolders(string token, SearchCredentialHoldersParams parameters);

        /// <summary>
        /// Searches for credential holder on access control system
        /// </summary>
        /// <param name="parameters">search criteria to the search</param>
        /// <returns>list of credential holders on system matching criteria</returns>
        [OperationContract(Action = "http://videoos.net/2/EventServerAccessControlCommandToken/IAccessControlCommandToken/SearchCredentialHolders", ReplyAction = "http://videoos.net/2/EventServerAccessControlCommandToken/IAccessControlCommandToken/SearchCredentialHoldersResponse")]
        Task<SearchCredentialHoldersResp> SearchCredentialHoldersAsync(string token, SearchCredentialHoldersParams parameters);
        #endregion

        #region States

        /// <summary>
        /// Get list of states and names on access control system
        /// </summary>
        /// <param name="parameters">access control system id</param>
        /// <returns>list of states and names on system </returns>
        [FaultContract(typeof(AccessControlServiceFault), Action = "http://videoos.net/2/EventServerAccessControlCommandToken/IAccessControlCommandToken/GetStatesAccessControlServiceFaultFault", Name = "AccessControlServiceFault", Namespace = "http://videoos.net/2/EventServerAccessControlCommand")]
        [OperationContract(Action = "http://videoos.net/2/EventServerAccessControlCommandToken/IAccessControlCommandToken/GetStates", ReplyAction = "http://videoos.net/2/EventServerAccessControlCommandToken/IAccessControlCommandToken/GetStatesResponse")]
        GetStatesResp GetStates(string token, GetStatesParams parameters);

        /// <summary>
        /// Get list of states and names on access control system
        /// </summary>
        /// <param name="parameters">access control system id</param>
        /// <returns>list of states and names on system </returns>
        [OperationContract(Action = "http://videoos.net/2/EventServerAccessControlCommandToken/IAccessControlCommandToken/GetStates", ReplyAction = "http://videoos.net/2/EventServerAccessControlCommandToken/IAccessControlCommandToken/GetStatesResponse")]
        Task<GetStatesResp> GetStatesAsync(string token, GetStatesParams parameters);

        #endregion

        #region Commands
        /// <summary>
        /// Execute generic command on access control server (e.g. intervene devices)
        /// </summary>
        /// <param name="parameters">parameters specifying the command and some of it "inner" logic</param>
        /// <returns>response indicating whether the command execution succeeded</returns>
        [OperationContract(Action = "http://videoos.net/2/EventServerAccessControlCommandToken/IAccessControlCommandToken/ExecuteCommand", ReplyAction = "http://videoos.net/2/EventServerAccessControlCommandToken/IAccessControlCommandToken/ExecuteCommandResponse")]
        [FaultContract(typeof(AccessControlServiceFault), Action = "http://videoos.net/2/EventServerAccessControlCommandToken/IAccessControlCommandToken/ExecuteCommandAccessControlServiceFaultFault", Name = "AccessControlServiceFault", Namespace = "http://videoos.net/2/EventServerAccessControlCommand")]
        ExecuteCommandResp ExecuteCommand(string token, ExecuteCommandParams parameters);
        /// <summary>
        /// Execute generic command on access control server (e.g. intervene devices)
        /// </summary>
        /// <param name="parameters">parameters specifying the command and some of it "inner" logic</param>
        /// <returns>response indicating whether the command execution succeeded</returns>
        [OperationContract(Action = "http://videoos.net/2/EventServerAccessControlCommandToken/IAccessControlCommandToken/ExecuteCommand", ReplyAction = "http://videoos.net/2/EventServerAccessControlCommandToken/IAccessControlCommandToken/ExecuteCommandResponse")]
        Task<ExecuteCommandResp> ExecuteCommandAsync(string token, ExecuteCommandParams parameters);

        #endregion

        #region Global settings

        /// <summary>
        /// Get Global settings
        /// </summary>
        /// <param name="parameters">parameters specifying the data to fetch</param>
        /// <returns>known available data</returns>
        [FaultContract(typeof(AccessControlServiceFault), Action = "http://videoos.net/2/EventServerAccessControlCommandToken/IAccessControlCommandToken/GetGlobalSettingsAccessControlServiceFaultFault", Name = "AccessControlServiceFault", Namespace = "http://videoos.net/2/EventServerAccessControlCommand")]
        [OperationContract(Action = "http://videoos.net/2/EventServerAccessControlCommandToken/IAccessControlCommandToken/GetGlobalSettings", ReplyAction = "http://videoos.net/2/EventServerAccessControlCommandToken/IAccessControlCommandToken/GetGlobalSettingsResponse")]
        GetGlobalSettingsResp GetGlobalSettings(string token, GetGlobalSettingsParams parameters);

        /// <summary>
        /// Get Global settings
        /// </summary>
        /// <param name="parameters">parameters specifying the data to fetch</param>
        /// <returns>known available data</returns>
        [OperationContract(Action = "http://videoos.net/2/EventServerAccessControlCommandToken/IAccessControlCommandToken/GetGlobalSettings", ReplyAction = "http://videoos.net/2/EventServerAccessControlCommandToken/IAccessControlCommandToken/GetGlobalSettingsResponse")]
        Task<GetGlobalSettingsResp> GetGlobalSettingsAsync(string token, GetGlobalSettingsParams parameters);

        /// <summary>
        /// Set global settings
        /// </summary>
        /// <param name="parameters">parameters specifying data to set and how to use it</param>
        /// <returns>result of operation</returns>
        [FaultContract(typeof(AccessControlServiceFault), Action = "http://videoos.net/2/EventServerAccessControlCommandToken/IAccessControlCommandToken/SetGlobalSettingsAccessControlServiceFaultFault", Name = "AccessControlServiceFault", Namespace = "http://videoos.net/2/EventServerAccessControlCommand")]
        [OperationContract(Action = "http://videoos.net/2/EventServerAccessControlCommandToken/IAccessControlCommandToken/SetGlobalSettings", ReplyAction = "http://videoos.net/2/EventServerAccessControlCommandToken/IAccessControlCommandToken/SetGlobalSettingsResponse")]
        SetGlobalSettingsResp SetGlobalSettings(string token, SetGlobalSettingsParams parameters);

        /// <summary>
        /// Set global settings
        /// </summary>
        /// <param name="parameters">parameters specifying data to set and how to use it</param>
        /// <returns>result of operation</returns>
        [OperationContract(Action = "http://videoos.net/2/EventServerAccessControlCommandToken/IAccessControlCommandToken/SetGlobalSettings", ReplyAction = "http://videoos.net/2/EventServerAccessControlCommandToken/IAccessControlCommandToken/SetGlobalSettingsResponse")]
        Task<SetGlobalSettingsResp> SetGlobalSettingsAsync(string token, SetGlobalSettingsParams parameters);
        #endregion

        #region User defined categories

        /// <summary>
        /// Get user defined categories
        /// </summary>
        /// <param name="parameters">parameters specifying the data to fetch</param>
        /// <returns>known available data</returns>
        [FaultContract(typeof(AccessControlServiceFault), Action = "http://videoos.net/2/EventServerAccessControlCommandToken/IAccessControlCommandToken/GetUserDefinedCategoriesAccessControlServiceFaultFault", Name = "AccessControlServiceFault", Namespace = "http://videoos.net/2/EventServerAccessControlCommand")]
        [OperationContract(Action = "http://videoos.net/2/EventServerAccessControlCommandToken/IAccessControlCommandToken/GetUserDefinedCategories", ReplyAction = "http://videoos.net/2/EventServerAccessControlCommandToken/IAccessControlCommandToken/GetUserDefinedCategoriesResponse")]
        GetUserDefinedCategoriesResp GetUserDefinedCategories(string token, GetUserDefinedCategoriesParams parameters);

        /// <summary>
        /// Get user defined categories
        /// </summary>
        /// <param name="parameters">parameters specifying the data to fetch</param>
        /// <returns>known available data</returns>
        [OperationContract(Action = "http://videoos.net/2/EventServerAccessControlCommandToken/IAccessControlCommandToken/GetUserDefinedCategories", ReplyAction = "http://videoos.net/2/EventServerAccessControlCommandToken/IAccessControlCommandToken/GetUserDefinedCategoriesResponse")]
        Task<GetUserDefinedCategoriesResp> GetUserDefinedCategoriesAsync(string token, GetUserDefinedCategoriesParams parameters);

        /// <summary>
        /// Set user defined categories
        /// </summary>
        /// <param name="parameters">parameters specifying data to set and how to use it</param>
        /// <returns>result of operation</returns>
        [OperationContract(Action = "http://videoos.net/2/EventServerAccessControlCommandToken/IAccessControlCommandToken/SetUserDefinedCategories", ReplyAction = "http://videoos.net/2/EventServerAccessControlCommandToken/IAccessControlCommandToken/SetUserDefinedCategoriesResponse")]
        [FaultContract(typeof(AccessControlServiceFault), Action = "http://videoos.net/2/EventServerAccessControlCommandToken/IAccessControlCommandToken/SetUserDefinedCategoriesAccessControlServiceFaultFault", Name = "AccessControlServiceFault", Namespace = "http://videoos.net/2/EventServerAccessControlCommand")]
        SetUserDefinedCategoriesResp SetUserDefinedCategories(string token, SetUserDefinedCategoriesParams parameters);

        /// <summary>
        /// Set user defined categories
        /// </summary>
        /// <param name="parameters">parameters specifying data to set and how to use it</param>
        /// <returns>result of operation</returns>
        [OperationContract(Action = "http://videoos.net/2/EventServerAccessControlCommandToken/IAccessControlCommandToken/SetUserDefinedCategories", ReplyAction = "http://videoos.net/2/EventServerAccessControlCommandToken/IAccessControlCommandToken/SetUserDefinedCategoriesResponse")]
        Task<SetUserDefinedCategoriesResp> SetUserDefinedCategoriesAsync(string token, SetUserDefinedCategoriesParams parameters);
        #endregion

        #region Login
        /// <summary>
        /// Validate credentials on user to use specified access control system
        /// </summary>
        /// <param name="parameters">parameters containing the user acx system to validate for</param>
        /// <returns>true indicates that credentials were acknowledged</returns>
        [FaultContract(typeof(AccessControlServiceFault), Action = "http://videoos.net/2/EventServerAccessControlCommandToken/IAccessControlCommandToken/ValidateUserCredentialsAccessControlServiceFaultFault", Name = "AccessControlServiceFault", Namespace = "http://videoos.net/2/EventServerAccessControlCommand")]
        [OperationContract(Action = "http://videoos.net/2/EventServerAccessControlCommandToken/IAccessControlCommandToken/ValidateUserCredentials", ReplyAction = "http://videoos.net/2/EventServerAccessControlCommandToken/IAccessControlCommandToken/ValidateUserCredentialsResponse")]
        ValidateUserCredentialsResp ValidateUserCredentials(string token, ValidateUserCredentialsParams parameters);

        /// <summary>
        /// Validate credentials on user to use specified access control system
        /// </summary>
        /// <param name="parameters">parameters containing the user acx system to validate for</param>
        /// <returns>true indicates that credentials were acknowledged</returns>
        [OperationContract(Action = "http://videoos.net/2/EventServerAccessControlCommandToken/IAccessControlCommandToken/ValidateUserCredentials", ReplyAction = "http://videoos.net/2/EventServerAccessControlCommandToken/IAccessControlCommandToken/ValidateUserCredentialsResponse")]
        Task<ValidateUserCredentialsResp> ValidateUserCredentialsAsync(string token, ValidateUserCredentialsParams parameters);
        #endregion

        #region Events

        /// <summary>
        /// Gets all access control events on one or more access controls within a specified time interval
        /// </summary>
        /// <param name="parameters">access control id, date and time to fetch events from, number of events to fetch, and direction</param>
        /// <returns>response containing sought information</returns>
        [FaultContract(typeof(AccessControlServiceFault), Action = "http://videoos.net/2/EventServerAccessControlCommandToken/IAccessControlCommandToken/GetAccessControlEventsAccessControlServiceFaultFault", Name = "AccessControlServiceFault", Namespace = "http://videoos.net/2/EventServerAccessControlCommand")]
        [OperationContract(Action = "http://videoos.net/2/EventServerAccessControlCommandToken/IAccessControlCommandToken/GetAccessControlEvents", ReplyAction = "http://videoos.net/2/EventServerAccessControlCommandToken/IAccessControlCommandToken/GetAccessControlEventsResponse")]
        GetAccessControlEventsResp GetAccessControlEvents(string token, GetAccessControlEventsParams parameters);

        /// <summary>
        /// Gets all access control events on one or more access controls within a specified time interval
        /// </summary>
        /// <param name="parameters">access control id, date and time to fetch events from, number of events to fetch, and direction</param>
        /// <returns>response containing sought information</returns>
        [OperationContract(Action = "http://videoos.net/2/EventServerAccessControlCommandToken/IAccessControlCommandToken/GetAccessControlEvents", ReplyAction = "http://videoos.net/2/EventServerAccessControlCommandToken/IAccessControlCommandToken/GetAccessControlEventsResponse")]
        Task<GetAccessControlEventsResp> GetAccessControlEventsAsync(string token, GetAccessControlEventsParams parameters);

        /// <summary>
        /// Gets all access control events and downtime-events on one or more access controls within a specified time interval.
        /// Downtime events are events that tell about when it has not been possible to collect events due
        /// to connectivity or service down events so that there is a time interval with missing events.
        /// </summary>
        /// <param name="parameters">access control id, date and time to fetch events from, number of events to fetch, and direction</param>
        /// <returns>response containing sought information</returns>
        [OperationContract(Action = "http://videoos.net/2/EventServerAccessControlCommandToken/IAccessControlCommandToken/GetAccessControlEventsWithDowntimes", ReplyAction = "http://videoos.net/2/EventServerAccessControlCommandToken/IAccessControlCommandToken/GetAccessControlEventsWithDowntimesResponse")]
        [FaultContract(typeof(AccessControlServiceFault), Action = "http://videoos.net/2/EventServerAccessControlCommandToken/IAccessControlCommandToken/GetAccessControlEventsWithDowntimesAccessControlServiceFaultFault", Name = "AccessControlServiceFault", Namespace = "http://videoos.net/2/EventServerAccessControlCommand")]
        GetAccessControlEventsWithDowntimesResp GetAccessControlEventsWithDowntimes(string token, GetAccessControlEventsWithDowntimesParams parameters);

        /// <summary>
        /// Gets all access control events and downtime-events on one or more access controls within a specified time interval.
        /// Downtime events are events that tell about when it has not been possible to collect events due
        /// to connectivity or service down events so that there is a time interval with missing events.
        /// </summary>
        /// <param name="parameters">access control id, date and time to fetch events from, number of events to fetch, and direction</param>
        /// <returns>response containing sought information</returns>
        [OperationContract(Action = "http://videoos.net/2/EventServerAccessControlCommandToken/IAccessControlCommandToken/GetAccessControlEventsWithDowntimes", ReplyAction = "http://videoos.net/2/EventServerAccessControlCommandToken/IAccessControlCommandToken/GetAccessControlEventsWithDowntimesResponse")]
        Task<GetAccessControlEventsWithDowntimesResp> GetAccessControlEventsWithDowntimesAsync(string token, GetAccessControlEventsWithDowntimesParams parameters);

        /// <summary>
        /// Gets all access control events on one or more access controls within a specified time interval and transferred as zipped XML document
        /// </summary>
        /// <param name="parameters">access control id, date and time to fetch events from, number of events to fetch, and direction</param>
        /// <returns>response containing filename and filesize of zipped files, and the first zipped XML document</returns>
        [FaultContract(typeof(AccessControlServiceFault), Action = "http://videoos.net/2/EventServerAccessControlCommandToken/IAccessControlCommandToken/GetAccessControlEventPageAccessControlServiceFaultFault", Name = "AccessControlServiceFault", Namespace = "http://videoos.net/2/EventServerAccessControlCommand")]
        [OperationContract(Action = "http://videoos.net/2/EventServerAccessControlCommandToken/IAccessControlCommandToken/GetAccessControlEventPage", ReplyAction = "http://videoos.net/2/EventServerAccessControlCommandToken/IAccessControlCommandToken/GetAccessControlEventPageResponse")]
        GetAccessControlEventPageResp GetAccessControlEventPage(string token, GetAccessControlEventPageParams parameters);

        /// <summary>
        /// Gets all access control events on one or more access controls within a specified time interval and transferred as zipped XML document
        /// </summary>
        /// <param name="parameters">access control id, date and time to fetch events from, number of events to fetch, and direction</param>
        /// <returns>response containing filename and filesize of zipped files, and the first zipped XML document</returns>
        [OperationContract(Action = "http://videoos.net/2/EventServerAccessControlCommandToken/IAccessControlCommandToken/GetAccessControlEventPage", ReplyAction = "http://videoos.net/2/EventServerAccessControlCommandToken/IAccessControlCommandToken/GetAccessControlEventPageResponse")]
        Task<GetAccessControlEventPageResp> GetAccessControlEventPageAsync(string token, GetAccessControlEventPageParams parameters);

        /// <summary>
        /// Gets all access control events and downtime-events on one or more access controls within a specified time interval and transferred as zipped XML document
        /// Downtime events are events that tell about when it has not been possible to collect events due
        /// to connectivity or service down events so that there is a time interval with missing events.
        /// </summary>
        /// <param name="parameters">access control id, date and time to fetch events from, number of events to fetch, and direction</param>
        /// <returns>response containing filename and filesize of zipped files, and the first zipped XML document</returns>
        [OperationContract(Action = "http://videoos.net/2/EventServerAccessControlCommandToken/IAccessControlCommandToken/GetAccessControlEventPageWithDowntimes", ReplyAction = "http://videoos.net/2/EventServerAccessControlCommandToken/IAccessControlCommandToken/GetAccessControlEventPageWithDowntimesResponse")]
        [FaultContract(typeof(AccessControlServiceFault), Action = "http://videoos.net/2/EventServerAccessControlCommandToken/IAccessControlCommandToken/GetAccessControlEventPageWithDowntimesAccessControlServiceFaultFault", Name = "AccessControlServiceFault", Namespace = "http://videoos.net/2/EventServerAccessControlCommand")]
        GetAccessControlEventPageWithDowntimesResp GetAccessControlEventPageWithDowntimes(string token, GetAccessControlEventPageWithDowntimesParams parameters);

        /// <summary>
        /// Gets all access control events and downtime-events on one or more access controls within a specified time interval and transferred as zipped XML document
        /// Downtime events are events that tell about when it has not been possible to collect events due
        /// to connectivity or service down events so that there is a time interval with missing events.
        /// </summary>
        /// <param name="parameters">access control id, date and time to fetch events from, number of events to fetch, and direction</param>
        /// <returns>response containing filename and filesize of zipped files, and the first zipped XML document</returns>
        [OperationContract(Action = "http://videoos.net/2/EventServerAccessControlCommandToken/IAccessControlCommandToken/GetAccessControlEventPageWithDowntimes", ReplyAction = "http://videoos.net/2/EventServerAccessControlCommandToken/IAccessControlCommandToken/GetAccessControlEventPageWithDowntimesResponse")]
        Task<GetAccessControlEventPageWithDowntimesResp> GetAccessControlEventPageWithDowntimesAsync(string token, GetAccessControlEventPageWithDowntimesParams parameters);

        /// <summary>
        /// Gets number of access control events within a specified time interval
        /// </summary>
        /// <param name="parameters">access control id, date and time to fetch events from, number of events to fetch, and direction</param>
        /// <returns>response containing number of events within the interval, and whether more events are present</returns>
        [FaultContract(typeof(AccessControlServiceFault), Action = "http://videoos.net/2/EventServerAccessControlCommandToken/IAccessControlCommandToken/GetAccessControlEventCountAccessControlServiceFaultFault", Name = "AccessControlServiceFault", Namespace = "http://videoos.net/2/EventServerAccessControlCommand")]
        [OperationContract(Action = "http://videoos.net/2/EventServerAccessControlCommandToken/IAccessControlCommandToken/GetAccessControlEventCount", ReplyAction = "http://videoos.net/2/EventServerAccessControlCommandToken/IAccessControlCommandToken/GetAccessControlEventCountResponse")]
        GetAccessControlEventCountResp GetAccessControlEventCount(string token, GetAccessControlEventCountParams parameters);

        /// <summary>
        /// Gets number of access control events within a specified time interval
        /// </summary>
        /// <param name="parameters">access control id, date and time to fetch events from, number of events to fetch, and direction</param>
        /// <returns>response containing number of events within the interval, and whether more events are present</returns>
        [OperationContract(Action = "http://videoos.net/2/EventServerAccessControlCommandToken/IAccessControlCommandToken/GetAccessControlEventCount", ReplyAction = "http://videoos.net/2/EventServerAccessControlCommandToken/IAccessControlCommandToken/GetAccessControlEventCountResponse")]
        Task<GetAccessControlEventCountResp> GetAccessControlEventCountAsync(string token, GetAccessControlEventCountParams parameters);

        /// <summary>
        /// Gets downtime events for a time interval
        /// </summary>
        /// <param name="parameters">downtime group id, required parameters about what to fetch</param>
        /// <returns>response containing downtime group information</returns>
        [FaultContract(typeof(AccessControlServiceFault), Action = "http://videoos.net/2/EventServerAccessControlCommandToken/IAccessControlCommandToken/GetDowntimesAccessControlServiceFaultFault", Name = "AccessControlServiceFault", Namespace = "http://videoos.net/2/EventServerAccessControlCommand")]
        [OperationContract(Action = "http://videoos.net/2/EventServerAccessControlCommandToken/IAccessControlCommandToken/GetDowntimes", ReplyAction = "http://videoos.net/2/EventServerAccessControlCommandToken/IAccessControlCommandToken/GetDowntimesResponse")]
        GetDowntimesResp GetDowntimes(string token, GetDowntimesParams parameters);

        /// <summary>
        /// Gets downtime events for a time interval
        /// </summary>
        /// <param name="parameters">downtime group id, required parameters about what to fetch</param>
        /// <returns>response containing downtime group information</returns>
        [OperationContract(Action = "http://videoos.net/2/EventServerAccessControlCommandToken/IAccessControlCommandToken/GetDowntimes", ReplyAction = "http://videoos.net/2/EventServerAccessControlCommandToken/IAccessControlCommandToken/GetDowntimesResponse")]
        Task<GetDowntimesResp> GetDowntimesAsync(string token, GetDowntimesParams parameters);

        /// <summary>
        /// Stores the position of an access control unit (its place on the map)
        /// </summary>
        [OperationContract(Action = "http://videoos.net/2/EventServerAccessControlCommandToken/IAccessControlCommandToken/SetAccessControlUnitPosition", ReplyAction = "http://videoos.net/2/EventServerAccessControlCommandToken/IAccessControlCommandToken/SetAccessControlUnitPositionResponse")]
        Task<SetAccessControlUnitPositionResp> SetAccessControlUnitPositionAsync(string token, SetAccessControlUnitPositionParams parameters);
        #endregion
    }
}
