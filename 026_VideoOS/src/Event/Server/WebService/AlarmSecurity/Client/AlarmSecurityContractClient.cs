namespace VideoOS.Event.Server.WebService.AlarmSecurity.Client {
    using System.Runtime.Serialization;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="AlarmSecurityFaultType", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Platform.Proxy.Alarm")]
    public enum AlarmSecurityFaultType : int
    {
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Unknown = 0,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        InvalidAuthentication = 1,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        EndpointNotFound = 2,
    }
}

namespace VideoOS.Event.Server.WebService.AlarmSecurity.Client
{
    using System.Runtime.Serialization;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(Namespace="http://videoos.net/2/CentralServerAlarmSecurity", ConfigurationName="VideoOS.Event.Server.WebService.AlarmSecurity.Client.IAlarmSecurity", SessionMode=System.ServiceModel.SessionMode.NotAllowed)]
    public interface IAlarmSecurity
    {
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/CentralServerAlarmSecurity/IAlarmSecurity/GetUsersPermittedByObje" +
            "ct", ReplyAction="http://videoos.net/2/CentralServerAlarmSecurity/IAlarmSecurity/GetUsersPermittedByObje" +
            "ctResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.Event.Server.WebService.AlarmSecurity.Client.AlarmSecurityServiceFault), Action="http://videoos.net/2/CentralServerAlarmSecurity/IAlarmSecurity/GetUsersPermittedByObje" +
            "ctAlarmSecurityServiceFaultFault", Name="AlarmSecurityServiceFault", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Platform.Proxy.Alarm")]
        VideoOS.Management.Common.Identity[] GetUsersPermittedByObject(string objectId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/CentralServerAlarmSecurity/IAlarmSecurity/GetAllUsers", ReplyAction="http://videoos.net/2/CentralServerAlarmSecurity/IAlarmSecurity/GetAllUsersRes" +
            "ponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.Event.Server.WebService.AlarmSecurity.Client.AlarmSecurityServiceFault), Action="http://videoos.net/2/CentralServerAlarmSecurity/IAlarmSecurity/GetAllUsersAlarmSec" +
            "urityServiceFaultFault", Name="AlarmSecurityServiceFault", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Platform.Proxy.Alarm")]
        VideoOS.Management.Common.Identity[] GetAllUsers();
    }
    
    /// <summary>
    /// IAlarmSecurity security interface using token instead of Windows authentication
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(Namespace="http://videoos.net/2/CentralServerAlarmSecurityToken", ConfigurationName="VideoOS.Event.Server.WebService.AlarmSecurity.Client.IAlarmSecurityToken", SessionMode=System.ServiceModel.SessionMode.NotAllowed)]
    public interface IAlarmSecurityToken
    {
        /// <summary>
        /// Retreive users permitted by object
        /// </summary>
        /// <param name="token">Authentication token</param>
        /// <param name="objectId">Object id to get users for</param>
        /// <returns>Identities</returns>
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/CentralServerAlarmSecurityToken/IAlarmSecurityToken/GetUsersPe" +
            "rmittedByObject", ReplyAction="http://videoos.net/2/CentralServerAlarmSecurityToken/IAlarmSecurityToken/GetUsersPe" +
            "rmittedByObjectResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.Event.Server.WebService.AlarmSecurity.Client.AlarmSecurityServiceFault), Action="http://videoos.net/2/CentralServerAlarmSecurityToken/IAlarmSecurityToken/GetUsersPe" +
            "rmittedByObjectAlarmSecurityServiceFaultFault", Name="AlarmSecurityServiceFault", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Platform.Proxy.Alarm")]
        VideoOS.Management.Common.Identity[] GetUsersPermittedByObject(string token, string objectId);
        
        /// <summary>
        /// GetAllUsers
        /// </summary>
        /// <param name="token">Authentication token</param>
        /// <returns>Identities</returns>
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/CentralServerAlarmSecurityToken/IAlarmSecurityToken/GetAllUse" +
            "rs", ReplyAction="http://videoos.net/2/CentralServerAlarmSecurityToken/IAlarmSecurityToken/GetAllUse" +
            "rsResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.Event.Server.WebService.AlarmSecurity.Client.AlarmSecurityServiceFault), Action="http://videoos.net/2/CentralServerAlarmSecurityToken/IAlarmSecurityToken/GetAllUse" +
            "rsAlarmSecurityServiceFaultFault", Name="AlarmSecurityServiceFault", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Platform.Proxy.Alarm")]
        VideoOS.Management.Common.Identity[] GetAllUsers(string token);
    }
}
