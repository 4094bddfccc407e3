namespace VideoOS.Installer.LogServerWarningPlugin.SReg {
    using System;

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public class ServiceRegistrationServiceClient : System.ServiceModel.ClientBase<IServiceRegistrationService>, IServiceRegistrationService {

        public ServiceRegistrationServiceClient() {
        }

        public ServiceRegistrationServiceClient(string endpointConfigurationName) : 
                base(endpointConfigurationName) {
        }

        public ServiceRegistrationServiceClient(string endpointConfigurationName, string remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }

        public ServiceRegistrationServiceClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }

        public ServiceRegistrationServiceClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress) {
        }

        public bool RegisterService(System.Guid type, System.Guid instance, string[] uri, string name, string description, string customData) {
            return base.Channel.RegisterService(type, instance, uri, name, description, customData);
        }

        public System.Threading.Tasks.Task<bool> RegisterServiceAsync(System.Guid type, System.Guid instance, string[] uri, string name, string description, string customData) {
            return base.Channel.RegisterServiceAsync(type, instance, uri, name, description, customData);
        }

        public bool RegisterServiceWithEndpoints(System.Guid type, System.Guid instance, string[] uri, string name, string description, string customData, string endpointDefinition) {
            return base.Channel.RegisterServiceWithEndpoints(type, instance, uri, name, description, customData, endpointDefinition);
        }

        public System.Threading.Tasks.Task<bool> RegisterServiceWithEndpointsAsync(System.Guid type, System.Guid instance, string[] uri, string name, string description, string customData, string endpointDefinition) {
            return base.Channel.RegisterServiceWithEndpointsAsync(type, instance, uri, name, description, customData, endpointDefinition);
        }

        public void UnregisterService(System.Guid instance) {
            base.Channel.UnregisterService(instance);
        }

        public System.Threading.Tasks.Task UnregisterServiceAsync(System.Guid instance) {
            return base.Channel.UnregisterServiceAsync(instance);
        }

        public void EnableService(System.Guid instance, bool enabled) {
            base.Channel.EnableService(instance, enabled);
        }

        public System.Threading.Tasks.Task EnableServiceAsync(System.Guid instance, bool enabled) {
            return base.Channel.EnableServiceAsync(instance, enabled);
        }

        public ServiceInfo[] GetServices() {
            return base.Channel.GetServices();
        }

        public System.Threading.Tasks.Task<ServiceInfo[]> GetServicesAsync() {
            return base.Channel.GetServicesAsync();
        }

        public ServiceInfo[] GetServicesIncludingDisabled() {
            return base.Channel.GetServicesIncludingDisabled();
        }

        public System.Threading.Tasks.Task<ServiceInfo[]> GetServicesIncludingDisabledAsync() {
            return base.Channel.GetServicesIncludingDisabledAsync();
        }

        public bool SetServiceData(System.Guid instance, string customData) {
            return base.Channel.SetServiceData(instance, customData);
        }

        public System.Threading.Tasks.Task<bool> SetServiceDataAsync(System.Guid instance, string customData) {
            return base.Channel.SetServiceDataAsync(instance, customData);
        }

        public string GetServiceData(System.Guid instance) {
            return base.Channel.GetServiceData(instance);
        }

        public System.Threading.Tasks.Task<string> GetServiceDataAsync(System.Guid instance) {
            return base.Channel.GetServiceDataAsync(instance);
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(Namespace="http://schemas.videoos/ServiceRegistrationService/2008/06/Vmo/01", ConfigurationName="SReg.IServiceRegistrationService")]
    public interface IServiceRegistrationService {

        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/ServiceRegistrationService/2008/06/Vmo/01/IServiceRegistrationSer" +
            "vice/RegisterService", ReplyAction="http://schemas.videoos/ServiceRegistrationService/2008/06/Vmo/01/IServiceRegistrationSer" +
            "vice/RegisterServiceResponse")]
        bool RegisterService(System.Guid type, System.Guid instance, string[] uri, string name, string description, string customData);

        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/ServiceRegistrationService/2008/06/Vmo/01/IServiceRegistrationSer" +
            "vice/RegisterService", ReplyAction="http://schemas.videoos/ServiceRegistrationService/2008/06/Vmo/01/IServiceRegistrationSer" +
            "vice/RegisterServiceResponse")]
        System.Threading.Tasks.Task<bool> RegisterServiceAsync(System.Guid type, System.Guid instance, string[] uri, string name, string description, string customData);

        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/ServiceRegistrationService/2008/06/Vmo/01/IServiceRegistrationSer" +
            "vice/RegisterServiceWithEndpoints", ReplyAction="http://schemas.videoos/ServiceRegistrationService/2008/06/Vmo/01/IServiceRegistrationSer" +
            "vice/RegisterServiceWithEndpointsResponse")]
        bool RegisterServiceWithEndpoints(System.Guid type, System.Guid instance, string[] uri, string name, string description, string customData, string endpointDefinition);

        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/ServiceRegistrationService/2008/06/Vmo/01/IServiceRegistrationSer" +
            "vice/RegisterServiceWithEndpoints", ReplyAction="http://schemas.videoos/ServiceRegistrationService/2008/06/Vmo/01/IServiceRegistrationSer" +
            "vice/RegisterServiceWithEndpointsResponse")]
        System.Threading.Tasks.Task<bool> RegisterServiceWithEndpointsAsync(System.Guid type, System.Guid instance, string[] uri, string name, string description, string customData, string endpointDefinition);

        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/ServiceRegistrationService/2008/06/Vmo/01/IServiceRegistrationSer" +
            "vice/UnregisterService", ReplyAction="http://schemas.videoos/ServiceRegistrationService/2008/06/Vmo/01/IServiceRegistrationSer" +
            "vice/UnregisterServiceResponse")]
        void UnregisterService(System.Guid instance);

        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/ServiceRegistrationService/2008/06/Vmo/01/IServiceRegistrationSer" +
            "vice/UnregisterService", ReplyAction="http://schemas.videoos/ServiceRegistrationService/2008/06/Vmo/01/IServiceRegistrationSer" +
            "vice/UnregisterServiceResponse")]
        System.Threading.Tasks.Task UnregisterServiceAsync(System.Guid instance);

        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/ServiceRegistrationService/2008/06/Vmo/01/IServiceRegistrationSer" +
            "vice/EnableService", ReplyAction="http://schemas.videoos/ServiceRegistrationService/2008/06/Vmo/01/IServiceRegistrationSer" +
            "vice/EnableServiceResponse")]
        void EnableService(System.Guid instance, bool enabled);

        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/ServiceRegistrationService/2008/06/Vmo/01/IServiceRegistrationSer" +
            "vice/EnableService", ReplyAction="http://schemas.videoos/ServiceRegistrationService/2008/06/Vmo/01/IServiceRegistrationSer" +
            "vice/EnableServiceResponse")]
        System.Threading.Tasks.Task EnableServiceAsync(System.Guid instance, bool enabled);

        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/ServiceRegistrationService/2008/06/Vmo/01/IServiceRegistrationSer" +
            "vice/GetServices", ReplyAction="http://schemas.videoos/ServiceRegistrationService/2008/06/Vmo/01/IServiceRegistrationSer" +
            "vice/GetServicesResponse")]
        ServiceInfo[] GetServices();

        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/ServiceRegistrationService/2008/06/Vmo/01/IServiceRegistrationSer" +
            "vice/GetServices", ReplyAction="http://schemas.videoos/ServiceRegistrationService/2008/06/Vmo/01/IServiceRegistrationSer" +
            "vice/GetServicesResponse")]
        System.Threading.Tasks.Task<ServiceInfo[]> GetServicesAsync();

        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/ServiceRegistrationService/2008/06/Vmo/01/IServiceRegistrationSer" +
            "vice/GetServicesIncludingDisabled", ReplyAction="http://schemas.videoos/ServiceRegistrationService/2008/06/Vmo/01/IServiceRegistrationSer" +
            "vice/GetServicesIncludingDisabledResponse")]
        ServiceInfo[] GetServicesIncludingDisabled();

        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/ServiceRegistrationService/2008/06/Vmo/01/IServiceRegistrationSer" +
            "vice/GetServicesIncludingDisabled", ReplyAction="http://schemas.videoos/ServiceRegistrationService/2008/06/Vmo/01/IServiceRegistrationSer" +
            "vice/GetServicesIncludingDisabledResponse")]
        System.Threading.Tasks.Task<ServiceInfo[]> GetServicesIncludingDisabledAsync();

        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/ServiceRegistrationService/2008/06/Vmo/01/IServiceRegistrationSer" +
            "vice/SetServiceData", ReplyAction="http://schemas.videoos/ServiceRegistrationService/2008/06/Vmo/01/IServiceRegistrationSer" +
            "vice/SetServiceDataResponse")]
        bool SetServiceData(System.Guid instance, string customData);

        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/ServiceRegistrationService/2008/06/Vmo/01/IServiceRegistrationSer" +
            "vice/SetServiceData", ReplyAction="http://schemas.videoos/ServiceRegistrationService/2008/06/Vmo/01/IServiceRegistrationSer" +
            "vice/SetServiceDataResponse")]
        System.Threading.Tasks.Task<bool> SetServiceDataAsync(System.Guid instance, string customData);

        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/ServiceRegistrationService/2008/06/Vmo/01/IServiceRegistrationSer" +
            "vice/GetServiceData", ReplyAction="http://schemas.videoos/ServiceRegistrationService/2008/06/Vmo/01/IServiceRegistrationSer" +
            "vice/GetServiceDataResponse")]
        string GetServiceData(System.Guid instance);

        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/ServiceRegistrationService/2008/06/Vmo/01/IServiceRegistrationSer" +
            "vice/GetServiceData", ReplyAction="http://schemas.videoos/ServiceRegistrationService/2008/06/Vmo/01/IServiceRegistrationSer" +
            "vice/GetServiceDataResponse")]
        System.Threading.Tasks.Task<string> GetServiceDataAsync(System.Guid instance);
    }
}
