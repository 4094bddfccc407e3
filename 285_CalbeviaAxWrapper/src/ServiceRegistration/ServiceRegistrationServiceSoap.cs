#pragma warning disable 1591

namespace Calbevia.AxWrapper.ServiceRegistration {
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(Namespace="http://videoos.net/2/MeltaLioCSServiceRegistration", ConfigurationName="ServiceRegistration.ServiceRegistrationServiceSoap")]
    internal interface ServiceRegistrationServiceSoap {
        
        // CODEGEN: Generating message contract since element name RegisterServiceRequest from namespace http://videoos.net/2/MeltaLioCSServiceRegistration is not marked nillable
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSServiceRegistration/RegisterService", ReplyAction="*")]
        RegisterServiceResponse RegisterService(RegisterServiceRequest request);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://videoos.net/2/MeltaLioCSServiceRegistration/RegisterService", ReplyAction="*")]
        System.IAsyncResult BeginRegisterService(RegisterServiceRequest request, System.AsyncCallback callback, object asyncState);
        
        RegisterServiceResponse EndRegisterService(System.IAsyncResult result);
        
        // CODEGEN: Generating message contract since element name UnregisterServiceRequest from namespace http://videoos.net/2/MeltaLioCSServiceRegistration is not marked nillable
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSServiceRegistration/UnregisterService", ReplyAction="*")]
        UnregisterServiceResponse UnregisterService(UnregisterServiceRequest request);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://videoos.net/2/MeltaLioCSServiceRegistration/UnregisterService", ReplyAction="*")]
        System.IAsyncResult BeginUnregisterService(UnregisterServiceRequest request, System.AsyncCallback callback, object asyncState);
        
        UnregisterServiceResponse EndUnregisterService(System.IAsyncResult result);
        
        // CODEGEN: Generating message contract since element name EnableServiceRequest from namespace http://videoos.net/2/MeltaLioCSServiceRegistration is not marked nillable
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSServiceRegistration/EnableService", ReplyAction="*")]
        EnableServiceResponse EnableService(EnableServiceRequest request);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://videoos.net/2/MeltaLioCSServiceRegistration/EnableService", ReplyAction="*")]
        System.IAsyncResult BeginEnableService(EnableServiceRequest request, System.AsyncCallback callback, object asyncState);
        
        EnableServiceResponse EndEnableService(System.IAsyncResult result);
        
        // CODEGEN: Generating message contract since element name GetServicesRequest from namespace http://videoos.net/2/MeltaLioCSServiceRegistration is not marked nillable
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSServiceRegistration/GetServices", ReplyAction="*")]
        GetServicesResponse GetServices(GetServicesRequest request);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://videoos.net/2/MeltaLioCSServiceRegistration/GetServices", ReplyAction="*")]
        System.IAsyncResult BeginGetServices(GetServicesRequest request, System.AsyncCallback callback, object asyncState);
        
        GetServicesResponse EndGetServices(System.IAsyncResult result);
        
        // CODEGEN: Generating message contract since element name GetServicesIncludingDisabledRequest from namespace http://videoos.net/2/MeltaLioCSServiceRegistration is not marked nillable
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSServiceRegistration/GetServicesIncludingDisabled", ReplyAction="*")]
        GetServicesIncludingDisabledResponse GetServicesIncludingDisabled(GetServicesIncludingDisabledRequest request);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://videoos.net/2/MeltaLioCSServiceRegistration/GetServicesIncludingDisabled", ReplyAction="*")]
        System.IAsyncResult BeginGetServicesIncludingDisabled(GetServicesIncludingDisabledRequest request, System.AsyncCallback callback, object asyncState);
        
        GetServicesIncludingDisabledResponse EndGetServicesIncludingDisabled(System.IAsyncResult result);
        
        // CODEGEN: Generating message contract since element name SetServiceDataRequest from namespace http://videoos.net/2/MeltaLioCSServiceRegistration is not marked nillable
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSServiceRegistration/SetServiceData", ReplyAction="*")]
        SetServiceDataResponse SetServiceData(SetServiceDataRequest request);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://videoos.net/2/MeltaLioCSServiceRegistration/SetServiceData", ReplyAction="*")]
        System.IAsyncResult BeginSetServiceData(SetServiceDataRequest request, System.AsyncCallback callback, object asyncState);
        
        SetServiceDataResponse EndSetServiceData(System.IAsyncResult result);
        
        // CODEGEN: Generating message contract since element name GetServiceDataRequest from namespace http://videoos.net/2/MeltaLioCSServiceRegistration is not marked nillable
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSServiceRegistration/GetServiceData", ReplyAction="*")]
        GetServiceDataResponse GetServiceData(GetServiceDataRequest request);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://videoos.net/2/MeltaLioCSServiceRegistration/GetServiceData", ReplyAction="*")]
        System.IAsyncResult BeginGetServiceData(GetServiceDataRequest request, System.AsyncCallback callback, object asyncState);
        
        GetServiceDataResponse EndGetServiceData(System.IAsyncResult result);
    }
}

#pragma warning restore 1591
