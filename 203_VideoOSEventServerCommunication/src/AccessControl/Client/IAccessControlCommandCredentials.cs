namespace VideoOS.EventServer.Communication.AccessControl.Client
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(Namespace="http://videoos.example/2/EventServerAccessControlCommandCredentials", ConfigurationName="VideoOS.EventServer.Communication.AccessControl.Client.IAccessControlCommandCredentials" +
        "", SessionMode=System.ServiceModel.SessionMode.NotAllowed)]
    public interface IAccessControlCommandCredentials
    {
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.example/2/EventServerAccessControlCommandCredentials/IAccessControlCommandC" +
            "redentials/GetAccessControlPlugins", ReplyAction="http://videoos.example/2/EventServerAccessControlCommandCredentials/IAccessControlCommandC" +
            "redentials/GetAccessControlPluginsResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(AccessControlServiceFault), Action="http://videoos.example/2/EventServerAccessControlCommandCredentials/IAccessControlCommandC" +
            "redentials/GetAccessControlPluginsAccessControlServiceFaultFault", Name="AccessControlServiceFault", Namespace="http://videoos.example/2/EventServerAccessControlCommand")]
        VideoOS.Platform.AccessControl.Internal.Data.GetAccessControlPluginsResp GetAccessControlPlugins(VideoOS.Platform.AccessControl.Internal.Data.GetAccessControlPluginsParams parameters);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.example/2/EventServerAccessControlCommandCredentials/IAccessControlCommandC" +
            "redentials/GetAccessControlPlugins", ReplyAction="http://videoos.example/2/EventServerAccessControlCommandCredentials/IAccessControlCommandC" +
            "redentials/GetAccessControlPluginsResponse")]
        System.Threading.Tasks.Task<VideoOS.Platform.AccessControl.Internal.Data.GetAccessControlPluginsResp> GetAccessControlPluginsAsync(VideoOS.Platform.AccessControl.Internal.Data.GetAccessControlPluginsParams parameters);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.example/2/EventServerAccessControlCommandCredentials/IAccessControlCommandC" +
            "redentials/GetAccessControlPluginIcons", ReplyAction="http://videoos.example/2/EventServerAccessControlCommandCredentials/IAccessControlCommandC" +
            "redentials/GetAccessControlPluginIconsResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(AccessControlServiceFault), Action="http://videoos.example/2/EventServerAccessControlCommandCredentials/IAccessControlCommandC" +
            "redentials/GetAccessControlPluginIconsAccessControlServiceFaultFault", Name="AccessControlServiceFault", Namespace="http://videoos.example/2/EventServerAccessControlCommand")]
        VideoOS.Platform.AccessControl.Internal.Data.GetAccessControlPluginIconsResp GetAccessControlPluginIcons(VideoOS.Platform.AccessControl.Internal.Data.GetAccessControlPluginIconsParams parameters);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.example/2/EventServerAccessControlCommandCredentials/IAccessControlCommandC" +
            "redentials/GetAccessControlPluginIcons", ReplyAction="http://videoos.example/2/EventServerAccessControlCommandCredentials/IAccessControlCommandC" +
            "redentials/GetAccessControlPluginIconsResponse")]
        System.Threading.Tasks.Task<VideoOS.Platform.AccessControl.Internal.Data.GetAccessControlPluginIconsResp> GetAccessControlPluginIconsAsync(VideoOS.Platform.AccessControl.Internal.Data.GetAccessControlPluginIconsParams parameters);

        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.example/2/EventServerAccessControlCommandCredentials/IAccessControlCommandC" +
            "redentials/GetAccessControlPluginCategories", ReplyAction="http://videoos.example/2/EventServerAccessControlCommandCredentials/IAccessControlCommandC" +
            "redentials/GetAccessControlPluginCategoriesResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(AccessControlServiceFault), Action="http://videoos.example/2/EventServerAccessControlCommandCredentials/IAccessControlCommandC" +
            "redentials/GetAccessControlPluginCategoriesAccessControlServiceFaultFault", Name="AccessControlServiceFault", Namespace="http://videoos.example/2/EventServerAccessControlCommand")]
        VideoOS.Platform.AccessControl.Internal.Data.GetAccessControlPluginCategoriesResp GetAccessControlPluginCategories(VideoOS.Platform.AccessControl.Internal.Data.GetAccessControlPluginCategoriesParams parameters);

        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.example/2/EventServerAccessControlCommandCredentials/IAccessControlCommandC" +
            "redentials/GetAccessControlPluginCategories", ReplyAction="http://videoos.example/2/EventServerAccessControlCommandCredentials/IAccessControlCommandC" +
            "redentials/GetAccessControlPluginCategoriesResponse")]
        System.Threading.Tasks.Task<VideoOS.Platform.AccessControl.Internal.Data.GetAccessControlPluginCategoriesResp> GetAccessControlPluginCategoriesAsync(VideoOS.Platform.AccessControl.Internal.Data.GetAccessControlPluginCategoriesParams parameters);

        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.example/2/EventServerAccessControlCommandCredentials/IAccessControlCommandC" +
            "redentials/GetAccessControlSystems", ReplyAction="http://videoos.example/2/EventServerAccessControlCommandCredentials/IAccessControlCommandC" +
            "redentials/GetAccessControlSystemsResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(AccessControlServiceFault), Action="http://videoos.example/2/EventServerAccessControlCommandCredentials/IAccessControlCommandC" +
            "redentials/GetAccessControlSystemsAccessControlServiceFaultFault", Name="AccessControlServiceFault", Namespace="http://videoos.example/2/EventServerAccessControlCommand")]
        VideoOS.Platform.AccessControl.Internal.Data.GetAccessControlSystemsResp GetAccessControlSystems(VideoOS.Platform.AccessControl.Internal.Data.GetAccessControlSystemsParams parameters);

        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.example/2/EventServerAccessControlCommandCredentials/IAccessControlCommandC" +
            "redentials/GetAccessControlSystems", ReplyAction="http://videoos.example/2/EventServerAccessControlCommandCredentials/IAccessControlCommandC" +
            "redentials/GetAccessControlSystemsResponse")]
        System.Threading.Tasks.Task<VideoOS.Platform.AccessControl.Internal.Data.GetAccessControlSystemsResp> GetAccessControlSystemsAsync(VideoOS.Platform.AccessControl.Internal.Data.GetAccessControlSystemsParams parameters);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.example/2/EventServerAccessControlCommandCredentials/IAccessControlCommandC" +
            "redentials/ValidateAccessControlSystemProperties", ReplyAction="http://videoos.example/2/EventServerAccessControlCommandCredentials/IAccessControlCommandC" +
            "redentials/ValidateAccessControlSystemPropertiesResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(AccessControlServiceFault), Action="http://videoos.example/2/EventServerAccessControlCommandCredentials/IAccessControlCommandC" +
            "redentials/ValidateAccessControlSystemPropertiesAccessControlServiceFaultFault", Name="AccessControlServiceFault", Namespace="http://videoos.example/2/EventServerAccessControlCommand")]
        VideoOS.Platform.AccessControl.Internal.Data.ValidateAccessControlSystemPropertiesResp ValidateAccessControlSystemProperties(VideoOS.Platform.AccessControl.Internal.Data.ValidateAccessControlSystemPropertiesParams parameters);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.example/2/EventServerAccessControlCommandCredentials/IAccessControlCommandC" +
            "redentials/ValidateAccessControlSystemProperties", ReplyAction="http://videoos.example/2/EventServerAccessControlCommandCredentials/IAccessControlCommandC" +
            "redentials/ValidateAccessControlSystemPropertiesResponse")]
        System.Threading.Tasks.Task<VideoOS.Platform.AccessControl.Internal.Data.ValidateAccessControlSystemPropertiesResp> ValidateAccessControlSystemPropertiesAsync(VideoOS.Platform.AccessControl.Internal.Data.ValidateAccessControlSystemPropertiesParams parameters);

        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.example/2/EventServerAccessControlCommandCredentials/IAccessControlCommandC" +
            "redentials/CreateAccessControlSystem", ReplyAction="http://videoos.example/2/EventServerAccessControlCommandCredentials/IAccessControlCommandC" +
            "redentials/CreateAccessControlSystemResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(AccessControlServiceFault), Action="http://videoos.example/2/EventServerAccessControlCommandCredentials/IAccessControlCommandC" +
            "redentials/CreateAccessControlSystemAccessControlServiceFaultFault", Name="AccessControlServiceFault", Namespace="http://videoos.example/2/EventServerAccessControlCommand")]
        VideoOS.Platform.AccessControl.Internal.Data.CreateAccessControlSystemResp CreateAccessControlSystem(VideoOS.Platform.AccessControl.Internal.Data.CreateAccessControlSystemParams parameters);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.example/2/EventServerAccessControlCommandCredentials/IAccessControlCommandC" +
            "redentials/CreateAccessControlSystem", ReplyAction="http://videoos.example/2/EventServerAccessControlCommandCredentials/IAccessControlCommandC" +
            "redentials/CreateAccessControlSystemResponse")]
        System.Threading.Tasks.Task<VideoOS.Platform.AccessControl.Internal.Data.CreateAccessControlSystemResp> CreateAccessControlSystemAsync(VideoOS.Platform.AccessControl.Internal.Data.CreateAccessControlSystemParams parameters);

        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.example/2/EventServerAccessControlCommandCredentials/IAccessControlCommandC" +
            "redentials/DeleteAccessControlSystem", ReplyAction="http://videoos.example/2/EventServerAccessControlCommandCredentials/IAccessControlCommandC" +
            "redentials/DeleteAccessControlSystemResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(AccessControlServiceFault), Action="http://videoos.example/2/EventServerAccessControlCommandCredentials/IAccessControlCommandC" +
            "redentials/DeleteAccessControlSystemAccessControlServiceFaultFault", Name="AccessControlServiceFault", Namespace="http://videoos.example/2/EventServerAccessControlCommand")]
        VideoOS.Platform.AccessControl.Internal.Data.DeleteAccessControlSystemResp DeleteAccessControlSystem(VideoOS.Platform.AccessControl.Internal.Data.DeleteAccessControlSystemParams parameters);

        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.example/2/EventServerAccessControlCommandCredentials/IAccessControlCommandC" +
            "redentials/DeleteAccessControlSystem", ReplyAction="http://videoos.example/2/EventServerAccessControlCommandCredentials/IAccessControlCommandC" +
            "redentials/DeleteAccessControlSystemResponse")]
        System.Threading.Tasks.Task<VideoOS.Platform.AccessControl.Internal.Data.DeleteAccessControlSystemResp> DeleteAccessControlSystemAsync(VideoOS.Platform.AccessControl.Internal.Data.DeleteAccessControlSystemParams parameters);

        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.example/2/EventServerAccessControlCommandCredentials/IAccessControlCommandC" +
            "redentials/GetAccessControlSystemConfiguration", ReplyAction="http://videoos.example/2/EventServerAccessControlCommandCredentials/IAccessControlCommandC" +
            "redentials/GetAccessControlSystemConfigurationResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(AccessControlServiceFault), Action="http://videoos.example/2/EventServerAccessControlCommandCredentials/IAccessControlCommandC" +
            "redentials/GetAccessControlSystemConfigurationAccessControlServiceFaultFault", Name="AccessControlServiceFault", Namespace="http://videoos.example/2/EventServerAccessControlCommand")]
        VideoOS.Platform.AccessControl.Internal.Data.GetAccessControlSystemConfigurationResp GetAccessControlSystemConfiguration(VideoOS.Platform.AccessControl.Internal.Data.GetAccessControlSystemConfigurationParams parameters);

        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.example/2/EventServerAccessControlCommandCredentials/IAccessControlCommandC" +
            "redentials/GetAccessControlSystemConfiguration", ReplyAction="http://videoos.example/2/EventServerAccessControlCommandCredentials/IAccessControlCommandC" +
            "redentials/GetAccessControlSystemConfigurationResponse")]
        System.Threading.Tasks.Task<VideoOS.Platform.AccessControl.Internal.Data.GetAccessControlSystemConfigurationResp> GetAccessControlSystemConfigurationAsync(VideoOS.Platform.AccessControl.Internal.Data.GetAccessControlSystemConfigurationParams parameters);

        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.example/2/EventServerAccessControlCommandCredentials/IAccessControlCommandC" +
            "redentials/SetAccessControlSystemConfiguration", ReplyAction="http://videoos.example/2/EventServerAccessControlCommandCredentials/IAccessControlCommandC" +
            "redentials/SetAccessControlSystemConfigurationResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(AccessControlServiceFault), Action="http://videoos.example/2/EventServerAccessControlCommandCredentials/IAccessControlCommandC" +
            "redentials/SetAccessControlSystemConfigurationAccessControlServiceFaultFault", Name="AccessControlServiceFault", Namespace="http://videoos.example/2/EventServerAccessControlCommand")]
        VideoOS.Platform.AccessControl.Internal.Data.SetAccessControlSystemConfigurationResp SetAccessControlSystemConfiguration(VideoOS.Platform.AccessControl.Internal.Data.SetAccessControlSystemConfigurationParams parameters);

        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.example/2/EventServerAccessControlCommandCredentials/IAccessControlCommandC" +
            "redentials/SetAccessControlSystemConfiguration", ReplyAction="http://videoos.example/2/EventServerAccessControlCommandCredentials/IAccessControlCommandC" +
            "redentials/SetAccessControlSystemConfigurationResponse")]
        System.Threading.Tasks.Task<VideoOS.Platform.AccessControl.Internal.Data.SetAccessControlSystemConfigurationResp> SetAccessControlSystemConfigurationAsync(VideoOS.Platform.AccessControl.Internal.Data.SetAccessControlSystemConfigurationParams parameters);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.example/2/EventServerAccessControlCommandCredentials/IAccessControlCommandC" +
            "redentials/StartFetchAccessControlSystemConfiguration", ReplyAction="http://videoos.example/2/EventServerAccessControlCommandCredentials/IAccessControlCommandC" +
            "redentials/StartFetchAccessControlSystemConfigurationResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(AccessControlServiceFault), Action="http://videoos.example/2/EventServerAccessControlCommandCredentials/IAccessControlCommandC" +
            "redentials/StartFetchAccessControlSystemConfigurationAccessControlServiceFaultFault", Name="AccessControlServiceFault", Namespace="http://videoos.example/2/EventServerAccessControlCommand")]
        VideoOS.Platform.AccessControl.Internal.Data.StartFetchAccessControlSystemConfigurationResp StartFetchAccessControlSystemConfiguration(VideoOS.Platform.AccessControl.Internal.Data.StartFetchAccessControlSystemConfigurationParams parameters);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.example/2/EventServerAccessControlCommandCredentials/IAccessControlCommandC" +
            "redentials/StartFetchAccessControlSystemConfiguration", ReplyAction="http://videoos.example/2/EventServerAccessControlCommandCredentials/IAccessControlCommandC" +
            "redentials/StartFetchAccessControlSystemConfigurationResponse")]
        System.Threading.Tasks.Task<VideoOS.Platform.AccessControl.Internal.Data.StartFetchAccessControlSystemConfigurationResp> StartFetchAccessControlSystemConfigurationAsync(VideoOS.Platform.AccessControl.Internal.Data.StartFetchAccessControlSystemConfigurationParams parameters);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.example/2/EventServerAccessControlCommandCredentials/IAccessControlCommandC" +
            "redentials/CancelFetchAccessControlSystemConfiguration", ReplyAction="http://videoos.example/2/EventServerAccessControlCommandCredentials/IAccessControlCommandC" +
            "redentials/CancelFetchAccessControlSystemConfigurationResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(AccessControlServiceFault), Action="http://videoos.example/2/EventServerAccessControlCommandCredentials/IAccessControlCommandC" +
            "redentials/CancelFetchAccessControlSystemConfigurationAccessControlServiceFaultFault", Name="AccessControlServiceFault", Namespace="http://videoos.example/2/EventServerAccessControlCommand")]
        VideoOS.Platform.AccessControl.Internal.Data.CancelFetchAccessControlSystemConfigurationResp CancelFetchAccessControlSystemConfiguration(VideoOS.Platform.AccessControl.Internal.Data.CancelFetchAccessControlSystemConfigurationParams parameters);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.example/2/EventServerAccessControlCommandCredentials/IAccessControlCommandC" +
            "redentials/CancelFetchAccessControlSystemConfiguration", ReplyAction="http://videoos.example/2/EventServerAccessControlCommandCredentials/IAccessControlCommandC" +
            "redentials/CancelFetchAccessControlSystemConfigurationResponse")]
        System.Threading.Tasks.Task<VideoOS.Platform.AccessControl.Internal.Data.CancelFetchAccessControlSystemConfigurationResp> CancelFetchAccessControlSystemConfigurationAsync(VideoOS.Platform.AccessControl.Internal.Data.CancelFetchAccessControlSystemConfigurationParams parameters);

        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.example/2/EventServerAccessControlCommandCredentials/IAccessControlCommandC" +
            "redentials/GetCredentialHolders", ReplyAction="http://videoos.example/2/EventServerAccessControlCommandCredentials/IAccessControlCommandC" +
            "redentials/GetCredentialHoldersResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(AccessControlServiceFault), Action="http://videoos.example/2/EventServerAccessControlCommandCredentials/IAccessControlCommandC" +
            "redentials/GetCredentialHoldersAccessControlServiceFaultFault", Name="AccessControlServiceFault", Namespace="http://videoos.example/2/EventServerAccessControlCommand")]
        VideoOS.Platform.AccessControl.Internal.Data.GetCredentialHoldersResp GetCredentialHolders(VideoOS.Platform.AccessControl.Internal.Data.GetCredentialHoldersParams parameters);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.example/2/EventServerAccessControlCommandCredentials/IAccessControlCommandC" +
            "redentials/GetCredentialHolders", ReplyAction="http://videoos.example/2/EventServerAccessControlCommandCredentials/IAccessControlCommandC" +
            "redentials/GetCredentialHoldersResponse")]
        System.Threading.Tasks.Task<VideoOS.Platform.AccessControl.Internal.Data.GetCredentialHoldersResp> GetCredentialHoldersAsync(VideoOS.Platform.AccessControl.Internal.Data.GetCredentialHoldersParams parameters);

        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.example/2/EventServerAccessControlCommandCredentials/IAccessControlCommandC" +
            "redentials/SetCredentialHolderImage", ReplyAction="http://videoos.example/2/EventServerAccessControlCommandCredentials/IAccessControlCommandC" +
            "redentials/SetCredentialHolderImageResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(AccessControlServiceFault), Action="http://videoos.example/2/EventServerAccessControlCommandCredentials/IAccessControlCommandC" +
            "redentials/SetCredentialHolderImageAccessControlServiceFaultFault", Name="AccessControlServiceFault", Namespace="http://videoos.example/2/EventServerAccessControlCommand")]
        VideoOS.Platform.AccessControl.Internal.Data.SetCredentialHolderImageResp SetCredentialHolderImage(VideoOS.Platform.AccessControl.Internal.Data.SetCredentialHolderImageParams parameters);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.example/2/EventServerAccessControlCommandCredentials/IAccessControlCommandC" +
            "redentials/SetCredentialHolderImage", ReplyAction="http://videoos.example/2/EventServerAccessControlCommandCredentials/IAccessControlCommandC" +
            "redentials/SetCredentialHolderImageResponse")]
        System.Threading.Tasks.Task<VideoOS.Platform.AccessControl.Internal.Data.SetCredentialHolderImageResp> SetCredentialHolderImageAsync(VideoOS.Platform.AccessControl.Internal.Data.SetCredentialHolderImageParams parameters);

        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.example/2/EventServerAccessControlCommandCredentials/IAccessControlCommandC" +
            "redentials/SearchCredentialHolders", ReplyAction="http://videoos.example/2/EventServerAccessControlCommandCredentials/IAccessControlCommandC" +
            "redentials/SearchCredentialHoldersResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(AccessControlServiceFault), Action="http://videoos.example/2/EventServerAccessControlCommandCredentials/IAccessControlCommandC" +
            "redentials/SearchCredentialHoldersAccessControlServiceFaultFault", Name="AccessControlServiceFault", Namespace="http://videoos.example/2/EventServerAccessControlCommand")]
        VideoOS.Platform.AccessControl.Internal.Data.SearchCredentialHoldersResp SearchCredentialHolders(VideoOS.Platform.AccessControl.Internal.Data.SearchCredentialHoldersParams parameters);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.example/2/EventServerAccessControlCommandCredentials/IAccessControlCommandC" +
            "redentials/SearchCredentialHolders", ReplyAction="http://videoos.example/2/EventServerAccessControlCommandCredentials/IAccessControlCommandC" +
            "redentials/SearchCredentialHoldersResponse")]
        System.Threading.Tasks.Task<VideoOS.Platform.AccessControl.Internal.Data.SearchCredentialHoldersResp> SearchCredentialHoldersAsync(VideoOS.Platform.AccessControl.Internal.Data.SearchCredentialHoldersParams parameters);

        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.example/2/EventServerAccessControlCommandCredentials/IAccessControlCommandC" +
            "redentials/GetStates", ReplyAction="http://videoos.example/2/EventServerAccessControlCommandCredentials/IAccessControlCommandC" +
            "redentials/GetStatesResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(AccessControlServiceFault), Action="http://videoos.example/2/EventServerAccessControlCommandCredentials/IAccessControlCommandC" +
            "redentials/GetStatesAccessControlServiceFaultFault", Name="AccessControlServiceFault", Namespace="http://videoos.example/2/EventServerAccessControlCommand")]
        VideoOS.Platform.AccessControl.Internal.Data.GetStatesResp GetStates(VideoOS.Platform.AccessControl.Internal.Data.GetStatesParams parameters);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.example/2/EventServerAccessControlCommandCredentials/IAccessControlCommandC" +
            "redentials/GetStates", ReplyAction="http://videoos.example/2/EventServerAccessControlCommandCredentials/IAccessControlCommandC" +
            "redentials/GetStatesResponse")]
        System.Threading.Tasks.Task<VideoOS.Platform.AccessControl.Internal.Data.GetStatesResp> GetStatesAsync(VideoOS.Platform.AccessControl.Internal.Data.GetStatesParams parameters);

        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.example/2/EventServerAccessControlCommandCredentials/IAccessControlCommandC" +
            "redentials/ExecuteCommand", ReplyAction="http://videoos.example/2/EventServerAccessControlCommandCredentials/IAccessControlCommandC" +
            "redentials/ExecuteCommandResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(AccessControlServiceFault), Action="http://videoos.example/2/EventServerAccessControlCommandCredentials/IAccessControlCommandC" +
            "redentials/ExecuteCommandAccessControlServiceFaultFault", Name="AccessControlServiceFault", Namespace="http://videoos.example/2/EventServerAccessControlCommand")]
        VideoOS.Platform.AccessControl.Internal.Data.ExecuteCommandResp ExecuteCommand(VideoOS.Platform.AccessControl.Internal.Data.ExecuteCommandParams parameters);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.example/2/EventServerAccessControlCommandCredentials/IAccessControlCommandC" +
            "redentials/ExecuteCommand", ReplyAction="http://videoos.example/2/EventServerAccessControlCommandCredentials/IAccessControlCommandC" +
            "redentials/ExecuteCommandResponse")]
        System.Threading.Tasks.Task<VideoOS.Platform.AccessControl.Internal.Data.ExecuteCommandResp> ExecuteCommandAsync(VideoOS.Platform.AccessControl.Internal.Data.ExecuteCommandParams parameters);

        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.example/2/EventServerAccessControlCommandCredentials/IAccessControlCommandC" +
            "redentials/GetGlobalSettings", ReplyAction="http://videoos.example/2/EventServerAccessControlCommandCredentials/IAccessControlCommandC" +
            "redentials/GetGlobalSettingsResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(AccessControlServiceFault), Action="http://videoos.example/2/EventServerAccessControlCommandCredentials/IAccessControlCommandC" +
            "redentials/GetGlobalSettingsAccessControlServiceFaultFault", Name="AccessControlServiceFault", Namespace="http://videoos.example/2/EventServerAccessControlCommand")]
        VideoOS.Platform.AccessControl.Internal.Data.GetGlobalSettingsResp GetGlobalSettings(VideoOS.Platform.AccessControl.Internal.Data.GetGlobalSettingsParams parameters);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.example/2/EventServerAccessControlCommandCredentials/IAccessControlCommandC" +
            "redentials/GetGlobalSettings", ReplyAction="http://videoos.example/2/EventServerAccessControlCommandCredentials/IAccessControlCommandC" +
            "redentials/GetGlobalSettingsResponse")]
        System.Threading.Tasks.Task<VideoOS.Platform.AccessControl.Internal.Data.GetGlobalSettingsResp> GetGlobalSettingsAsync(VideoOS.Platform.AccessControl.Internal.Data.GetGlobalSettingsParams parameters);

        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.example/2/EventServerAccessControlCommandCredentials/IAccessControlCommandC" +
            "redentials/SetGlobalSettings", ReplyAction="http://videoos.example/2/EventServerAccessControlCommandCredentials/IAccessControlCommandC" +
            "redentials/SetGlobalSettingsResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(AccessControlServiceFault), Action="http://videoos.example/2/EventServerAccessControlCommandCredentials/IAccessControlCommandC" +
            "redentials/SetGlobalSettingsAccessControlServiceFaultFault", Name="AccessControlServiceFault", Namespace="http://videoos.example/2/EventServerAccessControlCommand")]
        VideoOS.Platform.AccessControl.Internal.Data.SetGlobalSettingsResp SetGlobalSettings(VideoOS.Platform.AccessControl.Internal.Data.SetGlobalSettingsParams parameters);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.example/2/EventServerAccessControlCommandCredentials/IAccessControlCommandC" +
            "redentials/SetGlobalSettings", ReplyAction="http://videoos.example/2/EventServerAccessControlCommandCredentials/IAccessControlCommandC" +
            "redentials/SetGlobalSettingsResponse")]
        System.Threading.Tasks.Task<VideoOS.Platform.AccessControl.Internal.Data.SetGlobalSettingsResp> SetGlobalSettingsAsync(VideoOS.Platform.AccessControl.Internal.Data.SetGlobalSettingsParams parameters);

        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.example/2/EventServerAccessControlCommandCredentials/IAccessControlCommandC" +
            "redentials/GetUserDefinedCategories", ReplyAction="http://videoos.example/2/EventServerAccessControlCommandCredentials/IAccessControlCommandC" +
            "redentials/GetUserDefinedCategoriesResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(AccessControlServiceFault), Action="http://videoos.example/2/EventServerAccessControlCommandCredentials/IAccessControlCommandC" +
            "redentials/GetUserDefinedCategoriesAccessControlServiceFaultFault", Name="AccessControlServiceFault", Namespace="http://videoos.example/2/EventServerAccessControlCommand")]
        VideoOS.Platform.AccessControl.Internal.Data.GetUserDefinedCategoriesResp GetUserDefinedCategories(VideoOS.Platform.AccessControl.Internal.Data.GetUserDefinedCategoriesParams parameters);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.example/2/EventServerAccessControlCommandCredentials/IAccessControlCommandC" +
            "redentials/GetUserDefinedCategories", ReplyAction="http://videoos.example/2/EventServerAccessControlCommandCredentials/IAccessControlCommandC" +
            "redentials/GetUserDefinedCategoriesResponse")]
        System.Threading.Tasks.Task<VideoOS.Platform.AccessControl.Internal.Data.GetUserDefinedCategoriesResp> GetUserDefinedCategoriesAsync(VideoOS.Platform.AccessControl.Internal.Data.GetUserDefinedCategoriesParams parameters);

        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.example/2/EventServerAccessControlCommandCredentials/IAccessControlCommandC" +
            "redentials/SetUserDefinedCategories", ReplyAction="http://videoos.example/2/EventServerAccessControlCommandCredentials/IAccessControlCommandC" +
            "redentials/SetUserDefinedCategoriesResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(AccessControlServiceFault), Action="http://videoos.example/2/EventServerAccessControlCommandCredentials/IAccessControlCommandC" +
            "redentials/SetUserDefinedCategoriesAccessControlServiceFaultFault", Name="AccessControlServiceFault", Namespace="http://videoos.example/2/EventServerAccessControlCommand")]
        VideoOS.Platform.AccessControl.Internal.Data.SetUserDefinedCategoriesResp SetUserDefinedCategories(VideoOS.Platform.AccessControl.Internal.Data.SetUserDefinedCategoriesParams parameters);

        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.example/2/EventServerAccessControlCommandCredentials/IAccessControlCommandC" +
            "redentials/SetUserDefinedCategories", ReplyAction="http://videoos.example/2/EventServerAccessControlCommandCredentials/IAccessControlCommandC" +
            "redentials/SetUserDefinedCategoriesResponse")]
        System.Threading.Tasks.Task<VideoOS.Platform.AccessControl.Internal.Data.SetUserDefinedCategoriesResp> SetUserDefinedCategoriesAsync(VideoOS.Platform.AccessControl.Internal.Data.SetUserDefinedCategoriesParams parameters);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.example/2/EventServerAccessControlCommandCredentials/IAccessControlCommandC" +
            "redentials/ValidateUserCredentials", ReplyAction="http://videoos.example/2/EventServerAccessControlCommandCredentials/IAccessControlCommandC" +
            "redentials/ValidateUserCredentialsResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(AccessControlServiceFault), Action="http://videoos.example/2/EventServerAccessControlCommandCredentials/IAccessControlCommandC" +
            "redentials/ValidateUserCredentialsAccessControlServiceFaultFault", Name="AccessControlServiceFault", Namespace="http://videoos.example/2/EventServerAccessControlCommand")]
        VideoOS.Platform.AccessControl.Internal.Data.ValidateUserCredentialsResp ValidateUserCredentials(VideoOS.Platform.AccessControl.Internal.Data.ValidateUserCredentialsParams parameters);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.example/2/EventServerAccessControlCommandCredentials/IAccessControlCommandC" +
            "redentials/ValidateUserCredentials", ReplyAction="http://videoos.example/2/EventServerAccessControlCommandCredentials/IAccessControlCommandC" +
            "redentials/ValidateUserCredentialsResponse")]
        System.Threading.Tasks.Task<VideoOS.Platform.AccessControl.Internal.Data.ValidateUserCredentialsResp> ValidateUserCredentialsAsync(VideoOS.Platform.AccessControl.Internal.Data.ValidateUserCredentialsParams parameters);

        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.example/2/EventServerAccessControlCommandCredentials/IAccessControlCommandC" +
            "redentials/GetAccessControlEvents", ReplyAction="http://videoos.example/2/EventServerAccessControlCommandCredentials/IAccessControlCommandC" +
            "redentials/GetAccessControlEventsResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(AccessControlServiceFault), Action="http://videoos.example/2/EventServerAccessControlCommandCredentials/IAccessControlCommandC" +
            "redentials/GetAccessControlEventsAccessControlServiceFaultFault", Name="AccessControlServiceFault", Namespace="http://videoos.example/2/EventServerAccessControlCommand")]
        GetAccessControlEventsResp GetAccessControlEvents(GetAccessControlEventsParams parameters);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.example/2/EventServerAccessControlCommandCredentials/IAccessControlCommandC" +
            "redentials/GetAccessControlEvents", ReplyAction="http://videoos.example/2/EventServerAccessControlCommandCredentials/IAccessControlCommandC" +
            "redentials/GetAccessControlEventsResponse")]
        System.Threading.Tasks.Task<GetAccessControlEventsResp> GetAccessControlEventsAsync(GetAccessControlEventsParams parameters);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.example/2/EventServerAccessControlCommandCredentials/IAccessControlCommandC" +
            "redentials/GetAccessControlEventsWithDowntimes", ReplyAction="http://videoos.example/2/EventServerAccessControlCommandCredentials/IAccessControlCommandC" +
            "redentials/GetAccessControlEventsWithDowntimesResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(AccessControlServiceFault), Action="http://videoos.example/2/EventServerAccessControlCommandCredentials/IAccessControlCommandC" +
            "redentials/GetAccessControlEventsWithDowntimesAccessControlServiceFaultFault", Name="AccessControlServiceFault", Namespace="http://videoos.example/2/EventServerAccessControlCommand")]
        GetAccessControlEventsWithDowntimesResp GetAccessControlEventsWithDowntimes(GetAccessControlEventsWithDowntimesParams parameters);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.example/2/EventServerAccessControlCommandCredentials/IAccessControlCommandC" +
            "redentials/GetAccessControlEventsWithDowntimes", ReplyAction="http://videoos.example/2/EventServerAccessControlCommandCredentials/IAccessControlCommandC" +
            "redentials/GetAccessControlEventsWithDowntimesResponse")]
        System.Threading.Tasks.Task<GetAccessControlEventsWithDowntimesResp> GetAccessControlEventsWithDowntimesAsync(GetAccessControlEventsWithDowntimesParams parameters);

        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.example/2/EventServerAccessControlCommandCredentials/IAccessControlCommandC" +
            "redentials/GetAccessControlEventPage", ReplyAction="http://videoos.example/2/EventServerAccessControlCommandCredentials/IAccessControlCommandC" +
            "redentials/GetAccessControlEventPageResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(AccessControlServiceFault), Action="http://videoos.example/2/EventServerAccessControlCommandCredentials/IAccessControlCommandC" +
            "redentials/GetAccessControlEventPageAccessControlServiceFaultFault", Name="AccessControlServiceFault", Namespace="http://videoos.example/2/EventServerAccessControlCommand")]
        GetAccessControlEventPageResp GetAccessControlEventPage(GetAccessControlEventPageParams parameters);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.example/2/EventServerAccessControlCommandCredentials/IAccessControlCommandC" +
            "redentials/GetAccessControlEventPage", ReplyAction="http://videoos.example/2/EventServerAccessControlCommandCredentials/IAccessControlCommandC" +
            "redentials/GetAccessControlEventPageResponse")]
        System.Threading.Tasks.Task<GetAccessControlEventPageResp> GetAccessControlEventPageAsync(GetAccessControlEventPageParams parameters);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.example/2/EventServerAccessControlCommandCredentials/IAccessControlCommandC" +
            "redentials/GetAccessControlEventPageWithDowntimes", ReplyAction="http://videoos.example/2/EventServerAccessControlCommandCredentials/IAccessControlCommandC" +
            "redentials/GetAccessControlEventPageWithDowntimesResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(AccessControlServiceFault), Action="http://videoos.example/2/EventServerAccessControlCommandCredentials/IAccessControlCommandC" +
            "redentials/GetAccessControlEventPageWithDowntimesAccessControlServiceFaultFault", Name="AccessControlServiceFault", Namespace="http://videoos.example/2/EventServerAccessControlCommand")]
        GetAccessControlEventPageWithDowntimesResp GetAccessControlEventPageWithDowntimes(GetAccessControlEventPageWithDowntimesParams parameters);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.example/2/EventServerAccessControlCommandCredentials/IAccessControlCommandC" +
            "redentials/GetAccessControlEventPageWithDowntimes", ReplyAction="http://videoos.example/2/EventServerAccessControlCommandCredentials/IAccessControlCommandC" +
            "redentials/GetAccessControlEventPageWithDowntimesResponse")]
        System.Threading.Tasks.Task<GetAccessControlEventPageWithDowntimesResp> GetAccessControlEventPageWithDowntimesAsync(GetAccessControlEventPageWithDowntimesParams parameters);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.example/2/EventServerAccessControlCommandCredentials/IAccessControlCommandC" +
            "redentials/GetAccessControlEventCount", ReplyAction="http://videoos.example/2/EventServerAccessControlCommandCredentials/IAccessControlCommandC" +
            "redentials/GetAccessControlEventCountResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(AccessControlServiceFault), Action="http://videoos.example/2/EventServerAccessControlCommandCredentials/IAccessControlCommandC" +
            "redentials/GetAccessControlEventCountAccessControlServiceFaultFault", Name="AccessControlServiceFault", Namespace="http://videoos.example/2/EventServerAccessControlCommand")]
        GetAccessControlEventCountResp GetAccessControlEventCount(GetAccessControlEventCountParams parameters);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.example/2/EventServerAccessControlCommandCredentials/IAccessControlCommandC" +
            "redentials/GetAccessControlEventCount", ReplyAction="http://videoos.example/2/EventServerAccessControlCommandCredentials/IAccessControlCommandC" +
            "redentials/GetAccessControlEventCountResponse")]
        System.Threading.Tasks.Task<GetAccessControlEventCountResp> GetAccessControlEventCountAsync(GetAccessControlEventCountParams parameters);

        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.example/2/EventServerAccessControlCommandCredentials/IAccessControlCommandC" +
            "redentials/GetDowntimes", ReplyAction="http://videoos.example/2/EventServerAccessControlCommandCredentials/IAccessControlCommandC" +
            "redentials/GetDowntimesResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(AccessControlServiceFault), Action="http://videoos.example/2/EventServerAccessControlCommandCredentials/IAccessControlCommandC" +
            "redentials/GetDowntimesAccessControlServiceFaultFault", Name="AccessControlServiceFault", Namespace="http://videoos.example/2/EventServerAccessControlCommand")]
        VideoOS.Platform.AccessControl.Internal.Data.GetDowntimesResp GetDowntimes(VideoOS.Platform.AccessControl.Internal.Data.GetDowntimesParams parameters);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.example/2/EventServerAccessControlCommandCredentials/IAccessControlCommandC" +
            "redentials/GetDowntimes", ReplyAction="http://videoos.example/2/EventServerAccessControlCommandCredentials/IAccessControlCommandC" +
            "redentials/GetDowntimesResponse")]
        System.Threading.Tasks.Task<VideoOS.Platform.AccessControl.Internal.Data.GetDowntimesResp> GetDowntimesAsync(VideoOS.Platform.AccessControl.Internal.Data.GetDowntimesParams parameters);

        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.example/2/EventServerAccessControlCommandCredentials/IAccessControlCommandC" +
            "redentials/SetAccessControlUnitPosition", ReplyAction="http://videoos.example/2/EventServerAccessControlCommandCredentials/IAccessControlCommandC" +
            "redentials/SetAccessControlUnitPositionResponse")]
        System.Threading.Tasks.Task<VideoOS.Platform.AccessControl.Internal.Data.SetAccessControlUnitPositionResp> SetAccessControlUnitPositionAsync(VideoOS.Platform.AccessControl.Internal.Data.SetAccessControlUnitPositionParams parameters);
    }
}
