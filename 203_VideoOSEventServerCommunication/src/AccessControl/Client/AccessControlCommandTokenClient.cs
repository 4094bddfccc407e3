namespace VideoOS.EventServer.Communication.AccessControl.Client {
    [System.Diagnostics.DebuggerStepThrough()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public class AccessControlCommandTokenClient : System.ServiceModel.ClientBase<IAccessControlCommandToken>, IAccessControlCommandToken {
        public AccessControlCommandTokenClient() {
        }

        public AccessControlCommandTokenClient(string endpointConfigurationName) :
                base(endpointConfigurationName) {
        }

        public AccessControlCommandTokenClient(string endpointConfigurationName, string remoteAddress) :
                base(endpointConfigurationName, remoteAddress) {
        }

        public AccessControlCommandTokenClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) :
                base(endpointConfigurationName, remoteAddress) {
        }

        public AccessControlCommandTokenClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) :
                base(binding, remoteAddress) {
        }
        
        public global::VideoOS.Platform.AccessControl.Internal.Data.GetAccessControlPluginsResp GetAccessControlPlugins(string token, global::VideoOS.Platform.AccessControl.Internal.Data.GetAccessControlPluginsParams parameters) {
            return base.Channel.GetAccessControlPlugins(token, parameters);
        }
        
        public System.Threading.Tasks.Task<global::VideoOS.Platform.AccessControl.Internal.Data.GetAccessControlPluginsResp> GetAccessControlPluginsAsync(string token, global::VideoOS.Platform.AccessControl.Internal.Data.GetAccessControlPluginsParams parameters) {
            return base.Channel.GetAccessControlPluginsAsync(token, parameters);
        }
        
        public global::VideoOS.Platform.AccessControl.Internal.Data.GetAccessControlPluginIconsResp GetAccessControlPluginIcons(string token, global::VideoOS.Platform.AccessControl.Internal.Data.GetAccessControlPluginIconsParams parameters) {
            return base.Channel.GetAccessControlPluginIcons(token, parameters);
        }
        
        public System.Threading.Tasks.Task<global::VideoOS.Platform.AccessControl.Internal.Data.GetAccessControlPluginIconsResp> GetAccessControlPluginIconsAsync(string token, global::VideoOS.Platform.AccessControl.Internal.Data.GetAccessControlPluginIconsParams parameters) {
            return base.Channel.GetAccessControlPluginIconsAsync(token, parameters);
        }
        
        public global::VideoOS.Platform.AccessControl.Internal.Data.GetAccessControlPluginCategoriesResp GetAccessControlPluginCategories(string token, global::VideoOS.Platform.AccessControl.Internal.Data.GetAccessControlPluginCategoriesParams parameters) {
            return base.Channel.GetAccessControlPluginCategories(token, parameters);
        }
        
        public System.Threading.Tasks.Task<global::VideoOS.Platform.AccessControl.Internal.Data.GetAccessControlPluginCategoriesResp> GetAccessControlPluginCategoriesAsync(string token, global::VideoOS.Platform.AccessControl.Internal.Data.GetAccessControlPluginCategoriesParams parameters) {
            return base.Channel.GetAccessControlPluginCategoriesAsync(token, parameters);
        }
        
        public global::VideoOS.Platform.AccessControl.Internal.Data.GetAccessControlSystemsResp GetAccessControlSystems(string token, global::VideoOS.Platform.AccessControl.Internal.Data.GetAccessControlSystemsParams parameters) {
            return base.Channel.GetAccessControlSystems(token, parameters);
        }
        
        public System.Threading.Tasks.Task<global::VideoOS.Platform.AccessControl.Internal.Data.GetAccessControlSystemsResp> GetAccessControlSystemsAsync(string token, global::VideoOS.Platform.AccessControl.Internal.Data.GetAccessControlSystemsParams parameters) {
            return base.Channel.GetAccessControlSystemsAsync(token, parameters);
        }
        
        public global::VideoOS.Platform.AccessControl.Internal.Data.ValidateAccessControlSystemPropertiesResp ValidateAccessControlSystemProperties(string token, global::VideoOS.Platform.AccessControl.Internal.Data.ValidateAccessControlSystemPropertiesParams parameters) {
            return base.Channel.ValidateAccessControlSystemProperties(token, parameters);
        }
        
        public System.Threading.Tasks.Task<global::VideoOS.Platform.AccessControl.Internal.Data.ValidateAccessControlSystemPropertiesResp> ValidateAccessControlSystemPropertiesAsync(string token, global::VideoOS.Platform.AccessControl.Internal.Data.ValidateAccessControlSystemPropertiesParams parameters) {
            return base.Channel.ValidateAccessControlSystemPropertiesAsync(token, parameters);
        }
        
        public global::VideoOS.Platform.AccessControl.Internal.Data.CreateAccessControlSystemResp CreateAccessControlSystem(string token, global::VideoOS.Platform.AccessControl.Internal.Data.CreateAccessControlSystemParams parameters) {
            return base.Channel.CreateAccessControlSystem(token, parameters);
        }
        
        public System.Threading.Tasks.Task<global::VideoOS.Platform.AccessControl.Internal.Data.CreateAccessControlSystemResp> CreateAccessControlSystemAsync(string token, global::VideoOS.Platform.AccessControl.Internal.Data.CreateAccessControlSystemParams parameters) {
            return base.Channel.CreateAccessControlSystemAsync(token, parameters);
        }
        
        public global::VideoOS.Platform.AccessControl.Internal.Data.DeleteAccessControlSystemResp DeleteAccessControlSystem(string token, global::VideoOS.Platform.AccessControl.Internal.Data.DeleteAccessControlSystemParams parameters) {
            return base.Channel.DeleteAccessControlSystem(token, parameters);
        }
        
        public System.Threading.Tasks.Task<global::VideoOS.Platform.AccessControl.Internal.Data.DeleteAccessControlSystemResp> DeleteAccessControlSystemAsync(string token, global::VideoOS.Platform.AccessControl.Internal.Data.DeleteAccessControlSystemParams parameters) {
            return base.Channel.DeleteAccessControlSystemAsync(token, parameters);
        }
        
        public global::VideoOS.Platform.AccessControl.Internal.Data.GetAccessControlSystemConfigurationResp GetAccessControlSystemConfiguration(string token, global::VideoOS.Platform.AccessControl.Internal.Data.GetAccessControlSystemConfigurationParams parameters) {
            return base.Channel.GetAccessControlSystemConfiguration(token, parameters);
        }
        
        public System.Threading.Tasks.Task<global::VideoOS.Platform.AccessControl.Internal.Data.GetAccessControlSystemConfigurationResp> GetAccessControlSystemConfigurationAsync(string token, global::VideoOS.Platform.AccessControl.Internal.Data.GetAccessControlSystemConfigurationParams parameters) {
            return base.Channel.GetAccessControlSystemConfigurationAsync(token, parameters);
        }
        
        public global::VideoOS.Platform.AccessControl.Internal.Data.SetAccessControlSystemConfigurationResp SetAccessControlSystemConfiguration(string token, global::VideoOS.Platform.AccessControl.Internal.Data.SetAccessControlSystemConfigurationParams parameters) {
            return base.Channel.SetAccessControlSystemConfiguration(token, parameters);
        }
        
        public System.Threading.Tasks.Task<global::VideoOS.Platform.AccessControl.Internal.Data.SetAccessControlSystemConfigurationResp> SetAccessControlSystemConfigurationAsync(string token, global::VideoOS.Platform.AccessControl.Internal.Data.SetAccessControlSystemConfigurationParams parameters) {
            return base.Channel.SetAccessControlSystemConfigurationAsync(token, parameters);
        }
        
        public global::VideoOS.Platform.AccessControl.Internal.Data.StartFetchAccessControlSystemConfigurationResp StartFetchAccessControlSystemConfiguration(string token, global::VideoOS.Platform.AccessControl.Internal.Data.StartFetchAccessControlSystemConfigurationParams parameters) {
            return base.Channel.StartFetchAccessControlSystemConfiguration(token, parameters);
        }
        
        public System.Threading.Tasks.Task<global::VideoOS.Platform.AccessControl.Internal.Data.StartFetchAccessControlSystemConfigurationResp> StartFetchAccessControlSystemConfigurationAsync(string token, global::VideoOS.Platform.AccessControl.Internal.Data.StartFetchAccessControlSystemConfigurationParams parameters) {
            return base.Channel.StartFetchAccessControlSystemConfigurationAsync(token, parameters);
        }
        
        public global::VideoOS.Platform.AccessControl.Internal.Data.CancelFetchAccessControlSystemConfigurationResp CancelFetchAccessControlSystemConfiguration(string token, global::VideoOS.Platform.AccessControl.Internal.Data.CancelFetchAccessControlSystemConfigurationParams parameters) {
            return base.Channel.CancelFetchAccessControlSystemConfiguration(token, parameters);
        }
        
        public System.Threading.Tasks.Task<global::VideoOS.Platform.AccessControl.Internal.Data.CancelFetchAccessControlSystemConfigurationResp> CancelFetchAccessControlSystemConfigurationAsync(string token, global::VideoOS.Platform.AccessControl.Internal.Data.CancelFetchAccessControlSystemConfigurationParams parameters) {
            return base.Channel.CancelFetchAccessControlSystemConfigurationAsync(token, parameters);
        }
        
        public global::VideoOS.Platform.AccessControl.Internal.Data.GetCredentialHoldersResp GetCredentialHolders(string token, global::VideoOS.Platform.AccessControl.Internal.Data.GetCredentialHoldersParams parameters) {
            return base.Channel.GetCredentialHolders(token, parameters);
        }
        
        public System.Threading.Tasks.Task<global::VideoOS.Platform.AccessControl.Internal.Data.GetCredentialHoldersResp> GetCredentialHoldersAsync(string token, global::VideoOS.Platform.AccessControl.Internal.Data.GetCredentialHoldersParams parameters) {
            return base.Channel.GetCredentialHoldersAsync(token, parameters);
        }
        
        public global::VideoOS.Platform.AccessControl.Internal.Data.SetCredentialHolderImageResp SetCredentialHolderImage(string token, global::VideoOS.Platform.AccessControl.Internal.Data.SetCredentialHolderImageParams parameters) {
            return base.Channel.SetCredentialHolderImage(token, parameters);
        }
        
        public System.Threading.Tasks.Task<global::VideoOS.Platform.AccessControl.Internal.Data.SetCredentialHolderImageResp> SetCredentialHolderImageAsync(string token, global::VideoOS.Platform.AccessControl.Internal.Data.SetCredentialHolderImageParams parameters) {
            return base.Channel.SetCredentialHolderImageAsync(token, parameters);
        }
        
        public global::VideoOS.Platform.AccessControl.Internal.Data.SearchCredentialHoldersResp SearchCredentialHolders(string token, global::VideoOS.Platform.AccessControl.Internal.Data.SearchCredentialHoldersParams parameters) {
            return base.Channel.SearchCredentialHolders(token, parameters);
        }
        
        public System.Threading.Tasks.Task<global::VideoOS.Platform.AccessControl.Internal.Data.SearchCredentialHoldersResp> SearchCredentialHoldersAsync(string token, global::VideoOS.Platform.AccessControl.Internal.Data.SearchCredentialHoldersParams parameters) {
            return base.Channel.SearchCredentialHoldersAsync(token, parameters);
        }
        
        public global::VideoOS.Platform.AccessControl.Internal.Data.GetStatesResp GetStates(string token, global::VideoOS.Platform.AccessControl.Internal.Data.GetStatesParams parameters) {
            return base.Channel.GetStates(token, parameters);
        }
        
        public System.Threading.Tasks.Task<global::VideoOS.Platform.AccessControl.Internal.Data.GetStatesResp> GetStatesAsync(string token, global::VideoOS.Platform.AccessControl.Internal.Data.GetStatesParams parameters) {
            return base.Channel.GetStatesAsync(token, parameters);
        }
        
        public global::VideoOS.Platform.AccessControl.Internal.Data.ExecuteCommandResp ExecuteCommand(string token, global::VideoOS.Platform.AccessControl.Internal.Data.ExecuteCommandParams parameters) {
            return base.Channel.ExecuteCommand(token, parameters);
        }
        
        public System.Threading.Tasks.Task<global::VideoOS.Platform.AccessControl.Internal.Data.ExecuteCommandResp> ExecuteCommandAsync(string token, global::VideoOS.Platform.AccessControl.Internal.Data.ExecuteCommandParams parameters) {
            return base.Channel.ExecuteCommandAsync(token, parameters);
        }
        
        public global::VideoOS.Platform.AccessControl.Internal.Data.GetGlobalSettingsResp GetGlobalSettings(string token, global::VideoOS.Platform.AccessControl.Internal.Data.GetGlobalSettingsParams parameters) {
            return base.Channel.GetGlobalSettings(token, parameters);
        }
        
        public System.Threading.Tasks.Task<global::VideoOS.Platform.AccessControl.Internal.Data.GetGlobalSettingsResp> GetGlobalSettingsAsync(string token, global::VideoOS.Platform.AccessControl.Internal.Data.GetGlobalSettingsParams parameters) {
            return base.Channel.GetGlobalSettingsAsync(token, parameters);
        }
        
        public global::VideoOS.Platform.AccessControl.Internal.Data.SetGlobalSettingsResp SetGlobalSettings(string token, global::VideoOS.Platform.AccessControl.Internal.Data.SetGlobalSettingsParams parameters) {
            return base.Channel.SetGlobalSettings(token, parameters);
        }
        
        public System.Threading.Tasks.Task<global::VideoOS.Platform.AccessControl.Internal.Data.SetGlobalSettingsResp> SetGlobalSettingsAsync(string token, global::VideoOS.Platform.AccessControl.Internal.Data.SetGlobalSettingsParams parameters) {
            return base.Channel.SetGlobalSettingsAsync(token, parameters);
        }
        
        public global::VideoOS.Platform.AccessControl.Internal.Data.GetUserDefinedCategoriesResp GetUserDefinedCategories(string token, global::VideoOS.Platform.AccessControl.Internal.Data.GetUserDefinedCategoriesParams parameters) {
            return base.Channel.GetUserDefinedCategories(token, parameters);
        }
        
        public System.Threading.Tasks.Task<global::VideoOS.Platform.AccessControl.Internal.Data.GetUserDefinedCategoriesResp> GetUserDefinedCategoriesAsync(string token, global::VideoOS.Platform.AccessControl.Internal.Data.GetUserDefinedCategoriesParams parameters) {
            return base.Channel.GetUserDefinedCategoriesAsync(token, parameters);
        }
        
        public global::VideoOS.Platform.AccessControl.Internal.Data.SetUserDefinedCategoriesResp SetUserDefinedCategories(string token, global::VideoOS.Platform.AccessControl.Internal.Data.SetUserDefinedCategoriesParams parameters) {
            return base.Channel.SetUserDefinedCategories(token, parameters);
        }
        
        public System.Threading.Tasks.Task<global::VideoOS.Platform.AccessControl.Internal.Data.SetUserDefinedCategoriesResp> SetUserDefinedCategoriesAsync(string token, global::VideoOS.Platform.AccessControl.Internal.Data.SetUserDefinedCategoriesParams parameters) {
            return base.Channel.SetUserDefinedCategoriesAsync(token, parameters);
        }
        
        public global::VideoOS.Platform.AccessControl.Internal.Data.ValidateUserCredentialsResp ValidateUserCredentials(string token, global::VideoOS.Platform.AccessControl.Internal.Data.ValidateUserCredentialsParams parameters) {
            return base.Channel.ValidateUserCredentials(token, parameters);
        }
        
        public System.Threading.Tasks.Task<global::VideoOS.Platform.AccessControl.Internal.Data.ValidateUserCredentialsResp> ValidateUserCredentialsAsync(string token, global::VideoOS.Platform.AccessControl.Internal.Data.ValidateUserCredentialsParams parameters) {
            return base.Channel.ValidateUserCredentialsAsync(token, parameters);
        }
        
        public GetAccessControlEventsResp GetAccessControlEvents(string token, GetAccessControlEventsParams parameters) {
            return base.Channel.GetAccessControlEvents(token, parameters);
        }
        
        public System.Threading.Tasks.Task<GetAccessControlEventsResp> GetAccessControlEventsAsync(string token, GetAccessControlEventsParams parameters) {
            return base.Channel.GetAccessControlEventsAsync(token, parameters);
        }
        
        public GetAccessControlEventsWithDowntimesResp GetAccessControlEventsWithDowntimes(string token, GetAccessControlEventsWithDowntimesParams parameters) {
            return base.Channel.GetAccessControlEventsWithDowntimes(token, parameters);
        }
        
        public System.Threading.Tasks.Task<GetAccessControlEventsWithDowntimesResp> GetAccessControlEventsWithDowntimesAsync(string token, GetAccessControlEventsWithDowntimesParams parameters) {
            return base.Channel.GetAccessControlEventsWithDowntimesAsync(token, parameters);
        }
        
        public GetAccessControlEventPageResp GetAccessControlEventPage(string token, GetAccessControlEventPageParams parameters) {
            return base.Channel.GetAccessControlEventPage(token, parameters);
        }
        
        public System.Threading.Tasks.Task<GetAccessControlEventPageResp> GetAccessControlEventPageAsync(string token, GetAccessControlEventPageParams parameters) {
            return base.Channel.GetAccessControlEventPageAsync(token, parameters);
        }
        
        public GetAccessControlEventPageWithDowntimesResp GetAccessControlEventPageWithDowntimes(string token, GetAccessControlEventPageWithDowntimesParams parameters) {
            return base.Channel.GetAccessControlEventPageWithDowntimes(token, parameters);
        }
        
        public System.Threading.Tasks.Task<GetAccessControlEventPageWithDowntimesResp> GetAccessControlEventPageWithDowntimesAsync(string token, GetAccessControlEventPageWithDowntimesParams parameters) {
            return base.Channel.GetAccessControlEventPageWithDowntimesAsync(token, parameters);
        }
        
        public GetAccessControlEventCountResp GetAccessControlEventCount(string token, GetAccessControlEventCountParams parameters) {
            return base.Channel.GetAccessControlEventCount(token, parameters);
        }
        
        public System.Threading.Tasks.Task<GetAccessControlEventCountResp> GetAccessControlEventCountAsync(string token, GetAccessControlEventCountParams parameters) {
            return base.Channel.GetAccessControlEventCountAsync(token, parameters);
        }
        
        public global::VideoOS.Platform.AccessControl.Internal.Data.GetDowntimesResp GetDowntimes(string token, global::VideoOS.Platform.AccessControl.Internal.Data.GetDowntimesParams parameters) {
            return base.Channel.GetDowntimes(token, parameters);
        }
        
        public System.Threading.Tasks.Task<global::VideoOS.Platform.AccessControl.Internal.Data.GetDowntimesResp> GetDowntimesAsync(string token, global::VideoOS.Platform.AccessControl.Internal.Data.GetDowntimesParams parameters) {
            return base.Channel.GetDowntimesAsync(token, parameters);
        }

        public System.Threading.Tasks.Task<global::VideoOS.Platform.AccessControl.Internal.Data.SetAccessControlUnitPositionResp> SetAccessControlUnitPositionAsync(string token, global::VideoOS.Platform.AccessControl.Internal.Data.SetAccessControlUnitPositionParams parameters) {
            return base.Channel.SetAccessControlUnitPositionAsync(token, parameters);
        }
    }
}
