namespace VideoOS.LogServer.Communication.LogWriterServiceReference {
    using System.Runtime.Serialization;
    using System.ServiceModel;
    using System;
    using System.Diagnostics;
    using System.Xml.Serialization;
    using System.Threading.Tasks;
    

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="LogLevel", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.LogServer.WebService.DataContracts")]
    public enum LogLevel : int {
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Error = 0,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Warning = 1,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Info = 2,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Debug = 3,
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="LogType", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.LogServer.WebService.DataContracts")]
    public enum LogType : int {
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Unknown = 0,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        System = 1,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Audit = 2,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Rule = 3,
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="PermissionType", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.LogServer.WebService.DataContracts")]
    public enum PermissionType : int {
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Granted = 0,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Denied = 1,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Default = 2,
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(ConfigurationName="LogWriterServiceReference.ILogWriterService")]
    public interface ILogWriterService {
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ILogWriterService/RegisterSourceType", ReplyAction="http://tempuri.org/ILogWriterService/RegisterSourceTypeResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(UserValidationFault), Action="http://tempuri.org/ILogWriterService/RegisterSourceTypeUserValidationFaultFault", Name="UserValidationFault", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.LogServer.WebService.DataContracts")]
        RegisterSourceTypeResp RegisterSourceType(RegisterSourceTypeParams parameters);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ILogWriterService/RegisterSourceType", ReplyAction="http://tempuri.org/ILogWriterService/RegisterSourceTypeResponse")]
        System.Threading.Tasks.Task<RegisterSourceTypeResp> RegisterSourceTypeAsync(RegisterSourceTypeParams parameters);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ILogWriterService/RegisterCategory", ReplyAction="http://tempuri.org/ILogWriterService/RegisterCategoryResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(UserValidationFault), Action="http://tempuri.org/ILogWriterService/RegisterCategoryUserValidationFaultFault", Name="UserValidationFault", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.LogServer.WebService.DataContracts")]
        RegisterCategoryResp RegisterCategory(RegisterCategoryParams parameters);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ILogWriterService/RegisterCategory", ReplyAction="http://tempuri.org/ILogWriterService/RegisterCategoryResponse")]
        System.Threading.Tasks.Task<RegisterCategoryResp> RegisterCategoryAsync(RegisterCategoryParams parameters);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ILogWriterService/RegisterLogMessages", ReplyAction="http://tempuri.org/ILogWriterService/RegisterLogMessagesResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(UserValidationFault), Action="http://tempuri.org/ILogWriterService/RegisterLogMessagesUserValidationFaultFault", Name="UserValidationFault", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.LogServer.WebService.DataContracts")]
        RegisterLogMessagesResp RegisterLogMessages(RegisterLogMessagesParams parameters);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ILogWriterService/RegisterLogMessages", ReplyAction="http://tempuri.org/ILogWriterService/RegisterLogMessagesResponse")]
        System.Threading.Tasks.Task<RegisterLogMessagesResp> RegisterLogMessagesAsync(RegisterLogMessagesParams parameters);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ILogWriterService/RegisterLegacyLogMessages", ReplyAction="http://tempuri.org/ILogWriterService/RegisterLegacyLogMessagesResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(UserValidationFault), Action="http://tempuri.org/ILogWriterService/RegisterLegacyLogMessagesUserValidationFaultFaul" +
            "t", Name="UserValidationFault", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.LogServer.WebService.DataContracts")]
        RegisterLogMessagesResp RegisterLegacyLogMessages(RegisterLegacyLogMessagesParams parameters);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ILogWriterService/RegisterLegacyLogMessages", ReplyAction="http://tempuri.org/ILogWriterService/RegisterLegacyLogMessagesResponse")]
        System.Threading.Tasks.Task<RegisterLogMessagesResp> RegisterLegacyLogMessagesAsync(RegisterLegacyLogMessagesParams parameters);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ILogWriterService/WriteLogline", ReplyAction="http://tempuri.org/ILogWriterService/WriteLoglineResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(UserValidationFault), Action="http://tempuri.org/ILogWriterService/WriteLoglineUserValidationFaultFault", Name="UserValidationFault", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.LogServer.WebService.DataContracts")]
        WriteLoglineResp WriteLogline(WriteLoglineParams parameters);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ILogWriterService/WriteLogline", ReplyAction="http://tempuri.org/ILogWriterService/WriteLoglineResponse")]
        System.Threading.Tasks.Task<WriteLoglineResp> WriteLoglineAsync(WriteLoglineParams parameters);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ILogWriterService/WriteLegacyLogline", ReplyAction="http://tempuri.org/ILogWriterService/WriteLegacyLoglineResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(UserValidationFault), Action="http://tempuri.org/ILogWriterService/WriteLegacyLoglineUserValidationFaultFault", Name="UserValidationFault", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.LogServer.WebService.DataContracts")]
        WriteLoglineResp WriteLegacyLogline(WriteLegacyLoglineParams parameters);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ILogWriterService/WriteLegacyLogline", ReplyAction="http://tempuri.org/ILogWriterService/WriteLegacyLoglineResponse")]
        System.Threading.Tasks.Task<WriteLoglineResp> WriteLegacyLoglineAsync(WriteLegacyLoglineParams parameters);
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(ConfigurationName="LogWriterServiceReference.ILogWriterTokenService")]
    public interface ILogWriterTokenService {
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ILogWriterTokenService/RegisterSourceTypeToken", ReplyAction="http://tempuri.org/ILogWriterTokenService/RegisterSourceTypeTokenResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(UserValidationFault), Action="http://tempuri.org/ILogWriterTokenService/RegisterSourceTypeTokenUserValidationFaultFau" +
            "lt", Name="UserValidationFault", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.LogServer.WebService.DataContracts")]
        RegisterSourceTypeResp RegisterSourceTypeToken(string token, RegisterSourceTypeParams parameters);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ILogWriterTokenService/RegisterSourceTypeToken", ReplyAction="http://tempuri.org/ILogWriterTokenService/RegisterSourceTypeTokenResponse")]
        System.Threading.Tasks.Task<RegisterSourceTypeResp> RegisterSourceTypeTokenAsync(string token, RegisterSourceTypeParams parameters);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ILogWriterTokenService/RegisterCategoryToken", ReplyAction="http://tempuri.org/ILogWriterTokenService/RegisterCategoryTokenResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(UserValidationFault), Action="http://tempuri.org/ILogWriterTokenService/RegisterCategoryTokenUserValidationFault" +
            "Fault", Name="UserValidationFault", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.LogServer.WebService.DataContracts")]
        RegisterCategoryResp RegisterCategoryToken(string token, RegisterCategoryParams parameters);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ILogWriterTokenService/RegisterCategoryToken", ReplyAction="http://tempuri.org/ILogWriterTokenService/RegisterCategoryTokenResponse")]
        System.Threading.Tasks.Task<RegisterCategoryResp> RegisterCategoryTokenAsync(string token, RegisterCategoryParams parameters);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ILogWriterTokenService/RegisterLogMessagesToken", ReplyAction="http://tempuri.org/ILogWriterTokenService/RegisterLogMessagesTokenResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(UserValidationFault), Action="http://tempuri.org/ILogWriterTokenService/RegisterLogMessagesTokenUserValida" +
            "tionFaultFault", Name="UserValidationFault", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.LogServer.WebService.DataContracts")]
        RegisterLogMessagesResp RegisterLogMessagesToken(string token, RegisterLogMessagesParams parameters);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ILogWriterTokenService/RegisterLogMessagesToken", ReplyAction="http://tempuri.org/ILogWriterTokenService/RegisterLogMessagesTokenResponse")]
        System.Threading.Tasks.Task<RegisterLogMessagesResp> RegisterLogMessagesTokenAsync(string token, RegisterLogMessagesParams parameters);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ILogWriterTokenService/RegisterLegacyLogMessagesToken", ReplyAction="http://tempuri.org/ILogWriterTokenService/RegisterLegacyLogMessagesTokenResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(UserValidationFault), Action="http://tempuri.org/ILogWriterTokenService/RegisterLegacyLogMessagesTokenUserV" +
            "alidationFaultFault", Name="UserValidationFault", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.LogServer.WebService.DataContracts")]
        RegisterLogMessagesResp RegisterLegacyLogMessagesToken(string token, RegisterLegacyLogMessagesParams parameters);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ILogWriterTokenService/RegisterLegacyLogMessagesToken", ReplyAction="http://tempuri.org/ILogWriterTokenService/RegisterLegacyLogMessagesTokenResponse")]
        System.Threading.Tasks.Task<RegisterLogMessagesResp> RegisterLegacyLogMessagesTokenAsync(string token, RegisterLegacyLogMessagesParams parameters);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ILogWriterTokenService/WriteLoglineToken", ReplyAction="http://tempuri.org/ILogWriterTokenService/WriteLoglineTokenResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(UserValidationFault), Action="http://tempuri.org/ILogWriterTokenService/WriteLoglineTokenUserValidationFaultFaul" +
            "t", Name="UserValidationFault", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.LogServer.WebService.DataContracts")]
        WriteLoglineResp WriteLoglineToken(string token, WriteLoglineParams parameters);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ILogWriterTokenService/WriteLoglineToken", ReplyAction="http://tempuri.org/ILogWriterTokenService/WriteLoglineTokenResponse")]
        System.Threading.Tasks.Task<WriteLoglineResp> WriteLoglineTokenAsync(string token, WriteLoglineParams parameters);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ILogWriterTokenService/WriteLegacyLoglineToken", ReplyAction="http://tempuri.org/ILogWriterTokenService/WriteLegacyLoglineTokenResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(UserValidationFault), Action="http://tempuri.org/ILogWriterTokenService/WriteLegacyLoglineTokenUserValidation" +
            "FaultFault", Name="UserValidationFault", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.LogServer.WebService.DataContracts")]
        WriteLoglineResp WriteLegacyLoglineToken(string token, WriteLegacyLoglineParams parameters);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ILogWriterTokenService/WriteLegacyLoglineToken", ReplyAction="http://tempuri.org/ILogWriterTokenService/WriteLegacyLoglineTokenResponse")]
        System.Threading.Tasks.Task<WriteLoglineResp> WriteLegacyLoglineTokenAsync(string token, WriteLegacyLoglineParams parameters);
    }
}
