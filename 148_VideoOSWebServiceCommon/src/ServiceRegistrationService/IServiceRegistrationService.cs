namespace VideoOS.WebService.Common.ServiceRegistrationService
{
    /// <summary>
    /// The management server's ServiceRegistrationService contract that
    /// ServiceRegistrationServiceClient calls; services register the addresses clients find them at.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(Namespace = "http://schemas.videoos/ServiceRegistrationService/2008/06/Vmo/01", ConfigurationName = "VideoOS.WebService.Common.ServiceRegistrationService.IServiceRegistrationService")]
    public interface IServiceRegistrationService
    {
        [System.ServiceModel.OperationContractAttribute(Action = "http://schemas.videoos/ServiceRegistrationService/2008/06/Vmo/01/IServiceRegistrationService/RegisterService", ReplyAction = "http://schemas.videoos/ServiceRegistrationService/2008/06/Vmo/01/IServiceRegistrationService/RegisterServiceResponse")]
        bool RegisterService(System.Guid type, System.Guid instance, string[] uri, string name, string description, string customData);

        [System.ServiceModel.OperationContractAttribute(Action = "http://schemas.videoos/ServiceRegistrationService/2008/06/Vmo/01/IServiceRegistrationService/RegisterServiceWithEndpoints", ReplyAction = "http://schemas.videoos/ServiceRegistrationService/2008/06/Vmo/01/IServiceRegistrationService/RegisterServiceWithEndpointsResponse")]
        bool RegisterServiceWithEndpoints(System.Guid type, System.Guid instance, string[] uri, string name, string description, string customData, string endpointDefinition);

        [System.ServiceModel.OperationContractAttribute(Action = "http://schemas.videoos/ServiceRegistrationService/2008/06/Vmo/01/IServiceRegistrationService/UnregisterService", ReplyAction = "http://schemas.videoos/ServiceRegistrationService/2008/06/Vmo/01/IServiceRegistrationService/UnregisterServiceResponse")]
        void UnregisterService(System.Guid instance);

        [System.ServiceModel.OperationContractAttribute(Action = "http://schemas.videoos/ServiceRegistrationService/2008/06/Vmo/01/IServiceRegistrationService/EnableService", ReplyAction = "http://schemas.videoos/ServiceRegistrationService/2008/06/Vmo/01/IServiceRegistrationService/EnableServiceResponse")]
        void EnableService(System.Guid instance, bool enabled);

        [System.ServiceModel.OperationContractAttribute(Action = "http://schemas.videoos/ServiceRegistrationService/2008/06/Vmo/01/IServiceRegistrationService/GetServices", ReplyAction = "http://schemas.videoos/ServiceRegistrationService/2008/06/Vmo/01/IServiceRegistrationService/GetServicesResponse")]
        ServiceInfo[] GetServices();

        [System.ServiceModel.OperationContractAttribute(Action = "http://schemas.videoos/ServiceRegistrationService/2008/06/Vmo/01/IServiceRegistrationService/GetServicesIncludingDisabled", ReplyAction = "http://schemas.videoos/ServiceRegistrationService/2008/06/Vmo/01/IServiceRegistrationService/GetServicesIncludingDisabledResponse")]
        ServiceInfo[] GetServicesIncludingDisabled();

        [System.ServiceModel.OperationContractAttribute(Action = "http://schemas.videoos/ServiceRegistrationService/2008/06/Vmo/01/IServiceRegistrationService/SetServiceData", ReplyAction = "http://schemas.videoos/ServiceRegistrationService/2008/06/Vmo/01/IServiceRegistrationService/SetServiceDataResponse")]
        bool SetServiceData(System.Guid instance, string customData);

        [System.ServiceModel.OperationContractAttribute(Action = "http://schemas.videoos/ServiceRegistrationService/2008/06/Vmo/01/IServiceRegistrationService/GetServiceData", ReplyAction = "http://schemas.videoos/ServiceRegistrationService/2008/06/Vmo/01/IServiceRegistrationService/GetServiceDataResponse")]
        string GetServiceData(System.Guid instance);
    }
}
