namespace VideoOS.LogServer.Communication.LogConfigurationServiceReference {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(ConfigurationName="LogConfigurationServiceReference.ILogConfigurationTokenService")]
    public interface ILogConfigurationTokenService {
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ILogConfigurationTokenService/GetLogRetentionsToken", ReplyAction="http://tempuri.org/ILogConfigurationTokenService/GetLogRetentionsTokenResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.LogServer.Communication.LogConfigurationServiceReference.UserValidationFault), Action="http://tempuri.org/ILogConfigurationTokenService/GetLogRetentionsTokenUserValidationFaul" +
            "tFault", Name="UserValidationFault", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.LogServer.WebService.DataContracts" )]
        VideoOS.LogServer.Communication.LogConfigurationServiceReference.GetLogRetentionsResp GetLogRetentionsToken(string token);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ILogConfigurationTokenService/GetLogRetentionsToken", ReplyAction="http://tempuri.org/ILogConfigurationTokenService/GetLogRetentionsTokenResponse")]
        System.Threading.Tasks.Task<VideoOS.LogServer.Communication.LogConfigurationServiceReference.GetLogRetentionsResp> GetLogRetentionsTokenAsync(string token);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ILogConfigurationTokenService/GetAnonymousLoggingToken", ReplyAction="http://tempuri.org/ILogConfigurationTokenService/GetAnonymousLoggingTokenResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.LogServer.Communication.LogConfigurationServiceReference.UserValidationFault), Action="http://tempuri.org/ILogConfigurationTokenService/GetAnonymousLoggingTokenUserValidatio" +
            "nFaultFault", Name="UserValidationFault", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.LogServer.WebService.DataContracts" )]
        VideoOS.LogServer.Communication.LogConfigurationServiceReference.GetAnonymousLoggingResp GetAnonymousLoggingToken(string token);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ILogConfigurationTokenService/GetAnonymousLoggingToken", ReplyAction="http://tempuri.org/ILogConfigurationTokenService/GetAnonymousLoggingTokenResponse")]
        System.Threading.Tasks.Task<VideoOS.LogServer.Communication.LogConfigurationServiceReference.GetAnonymousLoggingResp> GetAnonymousLoggingTokenAsync(string token);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ILogConfigurationTokenService/UpdateLogRetentionsToken", ReplyAction="http://tempuri.org/ILogConfigurationTokenService/UpdateLogRetentionsTokenResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.LogServer.Communication.LogConfigurationServiceReference.UserValidationFault), Action="http://tempuri.org/ILogConfigurationTokenService/UpdateLogRetentionsTokenUserValidatio" +
            "nFaultFault", Name="UserValidationFault", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.LogServer.WebService.DataContracts" )]
        VideoOS.LogServer.Communication.LogConfigurationServiceReference.UpdateLogRetentionsResp UpdateLogRetentionsToken(VideoOS.LogServer.Communication.LogConfigurationServiceReference.UpdateLogRetentionsParams parameters, string token);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ILogConfigurationTokenService/UpdateLogRetentionsToken", ReplyAction="http://tempuri.org/ILogConfigurationTokenService/UpdateLogRetentionsTokenResponse")]
        System.Threading.Tasks.Task<VideoOS.LogServer.Communication.LogConfigurationServiceReference.UpdateLogRetentionsResp> UpdateLogRetentionsTokenAsync(VideoOS.LogServer.Communication.LogConfigurationServiceReference.UpdateLogRetentionsParams parameters, string token);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ILogConfigurationTokenService/UpdateAnonymousLoggingToken", ReplyAction="http://tempuri.org/ILogConfigurationTokenService/UpdateAnonymousLoggingTokenResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.LogServer.Communication.LogConfigurationServiceReference.UserValidationFault), Action="http://tempuri.org/ILogConfigurationTokenService/UpdateAnonymousLoggingTokenUserValidati" +
            "onFaultFault", Name="UserValidationFault", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.LogServer.WebService.DataContracts" )]
        VideoOS.LogServer.Communication.LogConfigurationServiceReference.UpdateAnonymousLoggingResp UpdateAnonymousLoggingToken(VideoOS.LogServer.Communication.LogConfigurationServiceReference.UpdateAnonymousLoggingParams parameters, string token);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ILogConfigurationTokenService/UpdateAnonymousLoggingToken", ReplyAction="http://tempuri.org/ILogConfigurationTokenService/UpdateAnonymousLoggingTokenResponse")]
        System.Threading.Tasks.Task<VideoOS.LogServer.Communication.LogConfigurationServiceReference.UpdateAnonymousLoggingResp> UpdateAnonymousLoggingTokenAsync(VideoOS.LogServer.Communication.LogConfigurationServiceReference.UpdateAnonymousLoggingParams parameters, string token);
    }
}
