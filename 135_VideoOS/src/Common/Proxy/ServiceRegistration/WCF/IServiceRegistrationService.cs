#pragma warning disable 1591

namespace VideoOS.Common.Proxy.ServiceRegistration.WCF
{
    using VideoOS.Shared.ServerAPI.Interface.ServerAPI;

    // The management server's service registration contract (WCF), with the asynchronous pair of
    // each operation that ServiceRegistrationServiceClient calls, and the data it carries.

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(Namespace="http://schemas.videoos/ServiceRegistrationService/2008/06/Vmo/01", ConfigurationName="VideoOS.Common.Proxy.ServiceRegistration.WCF.IServiceRegistrationService")]
    public interface IServiceRegistrationService
    {
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/ServiceRegistrationService/2008/06/Vmo/01/IServiceRegistrationService/RegisterService", ReplyAction="http://schemas.videoos/ServiceRegistrationService/2008/06/Vmo/01/IServiceRegistrationService/RegisterServiceResponse")]
        bool RegisterService(System.Guid type, System.Guid instance, string[] uri, string name, string description, string customData);

        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://schemas.videoos/ServiceRegistrationService/2008/06/Vmo/01/IServiceRegistrationService/RegisterService", ReplyAction="http://schemas.videoos/ServiceRegistrationService/2008/06/Vmo/01/IServiceRegistrationService/RegisterServiceResponse")]
        System.IAsyncResult BeginRegisterService(System.Guid type, System.Guid instance, string[] uri, string name, string description, string customData, System.AsyncCallback callback, object asyncState);

        bool EndRegisterService(System.IAsyncResult result);

        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/ServiceRegistrationService/2008/06/Vmo/01/IServiceRegistrationService/RegisterServiceWithEndpoints", ReplyAction="http://schemas.videoos/ServiceRegistrationService/2008/06/Vmo/01/IServiceRegistrationService/RegisterServiceWithEndpointsResponse")]
        bool RegisterServiceWithEndpoints(System.Guid type, System.Guid instance, string[] uri, string name, string description, string customData, string endpointDefinition);

        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://schemas.videoos/ServiceRegistrationService/2008/06/Vmo/01/IServiceRegistrationService/RegisterServiceWithEndpoints", ReplyAction="http://schemas.videoos/ServiceRegistrationService/2008/06/Vmo/01/IServiceRegistrationService/RegisterServiceWithEndpointsResponse")]
        System.IAsyncResult BeginRegisterServiceWithEndpoints(System.Guid type, System.Guid instance, string[] uri, string name, string description, string customData, string endpointDefinition, System.AsyncCallback callback, object asyncState);

        bool EndRegisterServiceWithEndpoints(System.IAsyncResult result);

        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/ServiceRegistrationService/2008/06/Vmo/01/IServiceRegistrationService/UnregisterService", ReplyAction="http://schemas.videoos/ServiceRegistrationService/2008/06/Vmo/01/IServiceRegistrationService/UnregisterServiceResponse")]
        void UnregisterService(System.Guid instance);

        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://schemas.videoos/ServiceRegistrationService/2008/06/Vmo/01/IServiceRegistrationService/UnregisterService", ReplyAction="http://schemas.videoos/ServiceRegistrationService/2008/06/Vmo/01/IServiceRegistrationService/UnregisterServiceResponse")]
        System.IAsyncResult BeginUnregisterService(System.Guid instance, System.AsyncCallback callback, object asyncState);

        void EndUnregisterService(System.IAsyncResult result);

        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/ServiceRegistrationService/2008/06/Vmo/01/IServiceRegistrationService/EnableService", ReplyAction="http://schemas.videoos/ServiceRegistrationService/2008/06/Vmo/01/IServiceRegistrationService/EnableServiceResponse")]
        void EnableService(System.Guid instance, bool enabled);

        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://schemas.videoos/ServiceRegistrationService/2008/06/Vmo/01/IServiceRegistrationService/EnableService", ReplyAction="http://schemas.videoos/ServiceRegistrationService/2008/06/Vmo/01/IServiceRegistrationService/EnableServiceResponse")]
        System.IAsyncResult BeginEnableService(System.Guid instance, bool enabled, System.AsyncCallback callback, object asyncState);

        void EndEnableService(System.IAsyncResult result);

        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/ServiceRegistrationService/2008/06/Vmo/01/IServiceRegistrationService/GetServices", ReplyAction="http://schemas.videoos/ServiceRegistrationService/2008/06/Vmo/01/IServiceRegistrationService/GetServicesResponse")]
        ServiceInfo[] GetServices();

        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://schemas.videoos/ServiceRegistrationService/2008/06/Vmo/01/IServiceRegistrationService/GetServices", ReplyAction="http://schemas.videoos/ServiceRegistrationService/2008/06/Vmo/01/IServiceRegistrationService/GetServicesResponse")]
        System.IAsyncResult BeginGetServices(System.AsyncCallback callback, object asyncState);

        ServiceInfo[] EndGetServices(System.IAsyncResult result);

        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/ServiceRegistrationService/2008/06/Vmo/01/IServiceRegistrationService/GetServicesIncludingDisabled", ReplyAction="http://schemas.videoos/ServiceRegistrationService/2008/06/Vmo/01/IServiceRegistrationService/GetServicesIncludingDisabledResponse")]
        ServiceInfo[] GetServicesIncludingDisabled();

        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://schemas.videoos/ServiceRegistrationService/2008/06/Vmo/01/IServiceRegistrationService/GetServicesIncludingDisabled", ReplyAction="http://schemas.videoos/ServiceRegistrationService/2008/06/Vmo/01/IServiceRegistrationService/GetServicesIncludingDisabledResponse")]
        System.IAsyncResult BeginGetServicesIncludingDisabled(System.AsyncCallback callback, object asyncState);

        ServiceInfo[] EndGetServicesIncludingDisabled(System.IAsyncResult result);

        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/ServiceRegistrationService/2008/06/Vmo/01/IServiceRegistrationService/SetServiceData", ReplyAction="http://schemas.videoos/ServiceRegistrationService/2008/06/Vmo/01/IServiceRegistrationService/SetServiceDataResponse")]
        bool SetServiceData(System.Guid instance, string customData);

        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://schemas.videoos/ServiceRegistrationService/2008/06/Vmo/01/IServiceRegistrationService/SetServiceData", ReplyAction="http://schemas.videoos/ServiceRegistrationService/2008/06/Vmo/01/IServiceRegistrationService/SetServiceDataResponse")]
        System.IAsyncResult BeginSetServiceData(System.Guid instance, string customData, System.AsyncCallback callback, object asyncState);

        bool EndSetServiceData(System.IAsyncResult result);

        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/ServiceRegistrationService/2008/06/Vmo/01/IServiceRegistrationService/GetServiceData", ReplyAction="http://schemas.videoos/ServiceRegistrationService/2008/06/Vmo/01/IServiceRegistrationService/GetServiceDataResponse")]
        string GetServiceData(System.Guid instance);

        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://schemas.videoos/ServiceRegistrationService/2008/06/Vmo/01/IServiceRegistrationService/GetServiceData", ReplyAction="http://schemas.videoos/ServiceRegistrationService/2008/06/Vmo/01/IServiceRegistrationService/GetServiceDataResponse")]
        System.IAsyncResult BeginGetServiceData(System.Guid instance, System.AsyncCallback callback, object asyncState);

        string EndGetServiceData(System.IAsyncResult result);
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="ServiceInfo", Namespace="http://videoos.net/2/MeltaLioCSServiceRegistration")]
    public partial class ServiceInfo : object, System.Runtime.Serialization.IExtensibleDataObject, IServiceInfo
    {
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Guid type { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Guid instance { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public string[] uri { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public string name { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public string description { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool trusted { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool enabled { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public ServiceEndpoint[] endpoints { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public string endpointdefinition { get; set; }

        IServiceEndpoint[] IServiceInfo.endpoints
        {
            get { return this.endpoints; }
            set { this.endpoints = value == null ? null : System.Array.ConvertAll(value, v => (ServiceEndpoint)v); }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="ServiceEndpoint", Namespace="http://videoos.net/2/MeltaLioCSServiceRegistration")]
    public partial class ServiceEndpoint : object, System.Runtime.Serialization.IExtensibleDataObject, IServiceEndpoint
    {
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public string uri { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public string authentication { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public string name { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public string description { get; set; }
    }
}

#pragma warning restore 1591
