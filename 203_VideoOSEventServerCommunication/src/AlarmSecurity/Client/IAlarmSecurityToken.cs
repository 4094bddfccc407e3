namespace VideoOS.EventServer.Communication.AlarmSecurity.Client
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(Namespace="http://videoos.net/2/CentralServerAlarmSecurityToken", ConfigurationName="VideoOS.EventServer.Communication.AlarmSecurity.Client.IAlarmSecurityToken", SessionMode=System.ServiceModel.SessionMode.NotAllowed)]
    public interface IAlarmSecurityToken
    {
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/CentralServerAlarmSecurityToken/IAlarmSecurityToken/GetUse" +
            "rsPermittedByObject", ReplyAction="http://videoos.net/2/CentralServerAlarmSecurityToken/IAlarmSecurityToken/GetUse" +
            "rsPermittedByObjectResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(AlarmSecurityServiceFault), Action="http://videoos.net/2/CentralServerAlarmSecurityToken/IAlarmSecurityToken/GetUse" +
            "rsPermittedByObjectAlarmSecurityServiceFaultFault", Name="AlarmSecurityServiceFault", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Platform.Proxy.Alarm")]
        VideoOS.Management.Common.Identity[] GetUsersPermittedByObject(string token, string objectId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/CentralServerAlarmSecurityToken/IAlarmSecurityToken/GetUse" +
            "rsPermittedByObjectList", ReplyAction="http://videoos.net/2/CentralServerAlarmSecurityToken/IAlarmSecurityToken/GetUse" +
            "rsPermittedByObjectListResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(AlarmSecurityServiceFault), Action="http://videoos.net/2/CentralServerAlarmSecurityToken/IAlarmSecurityToken/GetUse" +
            "rsPermittedByObjectListAlarmSecurityServiceFaultFault", Name="AlarmSecurityServiceFault", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Platform.Proxy.Alarm")]
        VideoOS.Management.Common.Identity[] GetUsersPermittedByObjectList(string token, string[] objectIdList);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/CentralServerAlarmSecurityToken/IAlarmSecurityToken/GetUse" +
            "rsPermittedByKind", ReplyAction="http://videoos.net/2/CentralServerAlarmSecurityToken/IAlarmSecurityToken/GetUse" +
            "rsPermittedByKindResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(AlarmSecurityServiceFault), Action="http://videoos.net/2/CentralServerAlarmSecurityToken/IAlarmSecurityToken/GetUse" +
            "rsPermittedByKindAlarmSecurityServiceFaultFault", Name="AlarmSecurityServiceFault", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Platform.Proxy.Alarm")]
        VideoOS.Management.Common.Identity[] GetUsersPermittedByKind(string token, System.Guid type);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/CentralServerAlarmSecurityToken/IAlarmSecurityToken/GetUse" +
            "rsPermittedByKindOnServer", ReplyAction="http://videoos.net/2/CentralServerAlarmSecurityToken/IAlarmSecurityToken/GetUse" +
            "rsPermittedByKindOnServerResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(AlarmSecurityServiceFault), Action="http://videoos.net/2/CentralServerAlarmSecurityToken/IAlarmSecurityToken/GetUse" +
            "rsPermittedByKindOnServerAlarmSecurityServiceFaultFault", Name="AlarmSecurityServiceFault", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Platform.Proxy.Alarm")]
        VideoOS.Management.Common.Identity[] GetUsersPermittedByKindOnServer(string token, System.Guid type, string[] serverIds);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/CentralServerAlarmSecurityToken/IAlarmSecurityToken/GetAll" +
            "Users", ReplyAction="http://videoos.net/2/CentralServerAlarmSecurityToken/IAlarmSecurityToken/GetAll" +
            "UsersResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(AlarmSecurityServiceFault), Action="http://videoos.net/2/CentralServerAlarmSecurityToken/IAlarmSecurityToken/GetAll" +
            "UsersAlarmSecurityServiceFaultFault", Name="AlarmSecurityServiceFault", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Platform.Proxy.Alarm")]
        VideoOS.Management.Common.Identity[] GetAllUsers(string token);
    }
}
