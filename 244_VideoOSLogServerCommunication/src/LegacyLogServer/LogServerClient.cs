#pragma warning disable 1591

namespace VideoOS.LogServer.Communication.LegacyLogServer {

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3056.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://videoos.net/2/MeltaLioLogService")]
    public enum Status {
        
        /// <remarks/>
        StatusQuo,
        
        /// <remarks/>
        Success,
        
        /// <remarks/>
        Failure,
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3056.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://videoos.net/2/MeltaLioLogService")]
    public enum ClearType {
        
        /// <remarks/>
        Time,
        
        /// <remarks/>
        Count,
        
        /// <remarks/>
        Both,
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3056.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://videoos.net/2/MeltaLioLogService")]
    public enum Severity {
        
        /// <remarks/>
        Error,
        
        /// <remarks/>
        Warning,
        
        /// <remarks/>
        Info,
        
        /// <remarks/>
        Debug,
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3056.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://videoos.net/2/MeltaLioLogService")]
    public enum ColumnType {
        
        /// <remarks/>
        String,
        
        /// <remarks/>
        Date,
        
        /// <remarks/>
        Integer,
        
        /// <remarks/>
        Real,
    }
}

#pragma warning restore 1591

namespace VideoOS.LogServer.Communication.LogConfigurationServiceReference {
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(ConfigurationName="LogConfigurationServiceReference.ILogConfigurationService")]
    public interface ILogConfigurationService {
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ILogConfigurationService/GetLogRetentions", ReplyAction="http://tempuri.org/ILogConfigurationService/GetLogRetentionsResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(UserValidationFault), Action="http://tempuri.org/ILogConfigurationService/GetLogRetentionsUserValidationFaultFault" +
            "", Name="UserValidationFault", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.LogServer.WebService.DataContracts")]
        VideoOS.LogServer.Communication.LogConfigurationServiceReference.GetLogRetentionsResp GetLogRetentions();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ILogConfigurationService/GetLogRetentions", ReplyAction="http://tempuri.org/ILogConfigurationService/GetLogRetentionsResponse")]
        System.Threading.Tasks.Task<VideoOS.LogServer.Communication.LogConfigurationServiceReference.GetLogRetentionsResp> GetLogRetentionsAsync();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ILogConfigurationService/GetAnonymousLogging", ReplyAction="http://tempuri.org/ILogConfigurationService/GetAnonymousLoggingResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(UserValidationFault), Action="http://tempuri.org/ILogConfigurationService/GetAnonymousLoggingUserValidationFa" +
            "ultFault", Name="UserValidationFault", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.LogServer.WebService.DataContracts")]
        VideoOS.LogServer.Communication.LogConfigurationServiceReference.GetAnonymousLoggingResp GetAnonymousLogging();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ILogConfigurationService/GetAnonymousLogging", ReplyAction="http://tempuri.org/ILogConfigurationService/GetAnonymousLoggingResponse")]
        System.Threading.Tasks.Task<VideoOS.LogServer.Communication.LogConfigurationServiceReference.GetAnonymousLoggingResp> GetAnonymousLoggingAsync();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ILogConfigurationService/UpdateLogRetentions", ReplyAction="http://tempuri.org/ILogConfigurationService/UpdateLogRetentionsResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(UserValidationFault), Action="http://tempuri.org/ILogConfigurationService/UpdateLogRetentionsUserValidationF" +
            "aultFault", Name="UserValidationFault", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.LogServer.WebService.DataContracts")]
        VideoOS.LogServer.Communication.LogConfigurationServiceReference.UpdateLogRetentionsResp UpdateLogRetentions(VideoOS.LogServer.Communication.LogConfigurationServiceReference.UpdateLogRetentionsParams parameters);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ILogConfigurationService/UpdateLogRetentions", ReplyAction="http://tempuri.org/ILogConfigurationService/UpdateLogRetentionsResponse")]
        System.Threading.Tasks.Task<VideoOS.LogServer.Communication.LogConfigurationServiceReference.UpdateLogRetentionsResp> UpdateLogRetentionsAsync(VideoOS.LogServer.Communication.LogConfigurationServiceReference.UpdateLogRetentionsParams parameters);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ILogConfigurationService/UpdateAnonymousLogging", ReplyAction="http://tempuri.org/ILogConfigurationService/UpdateAnonymousLoggingResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(UserValidationFault), Action="http://tempuri.org/ILogConfigurationService/UpdateAnonymousLoggingUserValid" +
            "ationFaultFault", Name="UserValidationFault", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.LogServer.WebService.DataContracts" +
            "")]
        VideoOS.LogServer.Communication.LogConfigurationServiceReference.UpdateAnonymousLoggingResp UpdateAnonymousLogging(VideoOS.LogServer.Communication.LogConfigurationServiceReference.UpdateAnonymousLoggingParams parameters);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ILogConfigurationService/UpdateAnonymousLogging", ReplyAction="http://tempuri.org/ILogConfigurationService/UpdateAnonymousLoggingResponse")]
        System.Threading.Tasks.Task<VideoOS.LogServer.Communication.LogConfigurationServiceReference.UpdateAnonymousLoggingResp> UpdateAnonymousLoggingAsync(VideoOS.LogServer.Communication.LogConfigurationServiceReference.UpdateAnonymousLoggingParams parameters);
    }
}
