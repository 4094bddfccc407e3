using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Runtime.Serialization;
using System.ServiceModel;

namespace VideoOS.ConfigurationApi.ClientService
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="EnableFilter", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.ConfigurationAPI")]
    public enum EnableFilter : int
    {
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        All = 0,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Enabled = 1,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Disabled = 2,
    }
}

[System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
[System.ServiceModel.ServiceContractAttribute(ConfigurationName="ICommunicationService")]
public interface ICommunicationService
{
    
    [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ICommunicationService/RegisterCommunicationFilter", ReplyAction="http://tempuri.org/ICommunicationService/RegisterCommunicationFilterRespon" +
        "se")]
    void RegisterCommunicationFilter(string token, VideoOS.Platform.Messaging.Internal.CommunicationFilter communicationFilter);
    
    [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ICommunicationService/UnRegisterCommunicationFilter", ReplyAction="http://tempuri.org/ICommunicationService/UnRegisterCommunicationFilterRespo" +
        "nse")]
    void UnRegisterCommunicationFilter(string token, VideoOS.Platform.FQID clientEndPoint, System.Guid id);
    
    [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ICommunicationService/TransmitMessage", ReplyAction="http://tempuri.org/ICommunicationService/TransmitMessageResponse")]
    void TransmitMessage(string token, VideoOS.Platform.FQID clientEndPoint, VideoOS.Platform.Messaging.ExternalMessage message);
    
    [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ICommunicationService/Receive", ReplyAction="http://tempuri.org/ICommunicationService/ReceiveResponse")]
    [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.Platform.MessageFilterNotRegisteredDRARIVELException))]
    [System.ServiceModel.ServiceKnownTypeAttribute(typeof(System.Guid))]
    [System.ServiceModel.ServiceKnownTypeAttribute(typeof(VideoOS.Platform.Messaging.ExternalMessage))]
    [System.ServiceModel.ServiceKnownTypeAttribute(typeof(VideoOS.Platform.Messaging.Internal.CommunicationFilter))]
    object[] Receive(string token, VideoOS.Platform.FQID clientEndPoint, int timeoutMilliSeconds);
}

[System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
[System.ServiceModel.ServiceContractAttribute(ConfigurationName="ILicenseService")]
public interface ILicenseService
{
    
    [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ILicenseService/RegisterConcurrentUse", ReplyAction="http://tempuri.org/ILicenseService/RegisterConcurrentUseResponse")]
    System.Guid RegisterConcurrentUse(VideoOS.Platform.License.ConcurrentLicenseUsed concurrentLicenseUsed);
    
    [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ILicenseService/ReRegisterConcurrentUse", ReplyAction="http://tempuri.org/ILicenseService/ReRegisterConcurrentUseResponse")]
    void ReRegisterConcurrentUse(System.Guid registerId);
    
    [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ILicenseService/UnRegisterConcurrentUse", ReplyAction="http://tempuri.org/ILicenseService/UnRegisterConcurrentUseResponse")]
    void UnRegisterConcurrentUse(System.Guid registerId);
    
    [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ILicenseService/GetConcurrentLicenses", ReplyAction="http://tempuri.org/ILicenseService/GetConcurrentLicensesResponse")]
    VideoOS.Platform.License.ConcurrentLicenseUsed[] GetConcurrentLicenses(System.Guid pluginId, string licenseType);
}
