namespace VideoOS.Platform.Util.Svc
{
    /// <summary>
    /// The service registration service of the management server, where services register the
    /// addresses that clients find them at.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(Namespace="http://schemas.videoos/ServiceRegistrationService/2008/06/Vmo/01", ConfigurationName="VideoOS.Platform.Util.Svc.IServiceRegistrationService")]
    public interface IServiceRegistrationService
    {
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/ServiceRegistrationService/2008/06/Vmo/01/IServiceRegistrationService/RegisterService", ReplyAction="http://schemas.videoos/ServiceRegistrationService/2008/06/Vmo/01/IServiceRegistrationService/RegisterServiceResponse")]
        bool RegisterService(System.Guid type, System.Guid instance, string[] uri, string name, string description, string customData);

        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/ServiceRegistrationService/2008/06/Vmo/01/IServiceRegistrationService/RegisterServiceWithEndpoints", ReplyAction="http://schemas.videoos/ServiceRegistrationService/2008/06/Vmo/01/IServiceRegistrationService/RegisterServiceWithEndpointsResponse")]
        bool RegisterServiceWithEndpoints(System.Guid type, System.Guid instance, string[] uri, string name, string description, string customData, string endpointDefinition);

        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/ServiceRegistrationService/2008/06/Vmo/01/IServiceRegistrationService/UnregisterService", ReplyAction="http://schemas.videoos/ServiceRegistrationService/2008/06/Vmo/01/IServiceRegistrationService/UnregisterServiceResponse")]
        void UnregisterService(System.Guid instance);

        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/ServiceRegistrationService/2008/06/Vmo/01/IServiceRegistrationService/EnableService", ReplyAction="http://schemas.videoos/ServiceRegistrationService/2008/06/Vmo/01/IServiceRegistrationService/EnableServiceResponse")]
        void EnableService(System.Guid instance, bool enabled);

        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/ServiceRegistrationService/2008/06/Vmo/01/IServiceRegistrationService/GetServices", ReplyAction="http://schemas.videoos/ServiceRegistrationService/2008/06/Vmo/01/IServiceRegistrationService/GetServicesResponse")]
        VideoOS.Platform.Util.Svc.ServiceInfo[] GetServices();

        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/ServiceRegistrationService/2008/06/Vmo/01/IServiceRegistrationService/GetServicesIncludingDisabled", ReplyAction="http://schemas.videoos/ServiceRegistrationService/2008/06/Vmo/01/IServiceRegistrationService/GetServicesIncludingDisabledResponse")]
        VideoOS.Platform.Util.Svc.ServiceInfo[] GetServicesIncludingDisabled();

        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/ServiceRegistrationService/2008/06/Vmo/01/IServiceRegistrationService/SetServiceData", ReplyAction="http://schemas.videoos/ServiceRegistrationService/2008/06/Vmo/01/IServiceRegistrationService/SetServiceDataResponse")]
        bool SetServiceData(System.Guid instance, string customData);

        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/ServiceRegistrationService/2008/06/Vmo/01/IServiceRegistrationService/GetServiceData", ReplyAction="http://schemas.videoos/ServiceRegistrationService/2008/06/Vmo/01/IServiceRegistrationService/GetServiceDataResponse")]
        string GetServiceData(System.Guid instance);

    }
}
