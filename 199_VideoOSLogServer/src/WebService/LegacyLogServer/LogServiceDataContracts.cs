using System;
using System.CodeDom.Compiler;
using System.Runtime.Caching;
using System.ServiceModel;
using System.Xml.Serialization;
using VideoOS.LogServer.Writers;

namespace VideoOS.LogServer.WebService.LegacyLogServer
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://logservice.example/2/MeltaLioLogService")]
    public enum Status {
        StatusQuo,
        Success,
        Failure,
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://logservice.example/2/MeltaLioLogService")]
    public enum Severity {
        Error,
        Warning,
        Info,
        Debug,
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://logservice.example/2/MeltaLioLogService")]
    public enum ClearType {
        Time,
        Count,
        Both
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://logservice.example/2/MeltaLioLogService")]
    public enum ColumnType {
        
        String,
        
        Date,
        
        Integer,
        
        Real
    }

    [ServiceContract(Namespace="http://logservice.example/2/MeltaLioLogService", ConfigurationName="LogServicePortType")]
    [XmlSerializerFormat]
    [GeneratedCode("System.ServiceModel", "4.0.0.0")]
    [DispatchServiceContract]
    public interface LogServicePortType
    {
    
        [OperationContractAttribute]
        [DispatchOperationContractAttribute("LogWrite", "http://logservice.example/2/MeltaLioLogService")]
        void LogWrite(LogWrite request);
    
        [OperationContractAttribute]
        [DispatchOperationContractAttribute("LogWrite2", "http://logservice.example/2/MeltaLioLogService")]
        LogWrite2Response1 LogWrite2Async(LogWrite2Request request);
    
        [OperationContractAttribute]
        [DispatchOperationContractAttribute("GetCultures", "http://logservice.example/2/MeltaLioLogService")]
        GetCulturesResponse GetCultures(GetCulturesRequest request);
    
        [OperationContractAttribute]
        [DispatchOperationContractAttribute("SetCulture", "http://logservice.example/2/MeltaLioLogService")]
        SetCultureResponse1 SetCulture(SetCultureRequest request);
    
        [OperationContractAttribute(IsOneWay=true)]
        void SetRetentionTime(SetRetentionTime1 request);
    
        [OperationContractAttribute]
        GetRetentionTimeResponse1 GetRetentionTime(GetRetentionTimeRequest request);
    
        [OperationContractAttribute]
        GetLogMessagesResponse GetLogMessages(GetLogMessagesRequest request);
    
        [OperationContractAttribute]
        GetLogMessageColumnsResponse GetLogMessageColumns(GetLogMessageColumnsRequest request);

        [OperationContractAttribute]
        GetLogMessagesResponse TranslateLogMessage(TranslateLogMessageRequest request);

        [OperationContractAttribute(Action="*", ReplyAction="*")]
        [DispatchOperationContractAttribute("Ping", "http://logservice.example/2/MeltaLioLogService")]
        PingResponse1 Ping(PingRequest request);
        
        [OperationContractAttribute]
        GetStatusResponse1 GetStatus(GetStatusRequest request);
    
        [OperationContractAttribute]
        [DispatchOperationContractAttribute("Clear", "http://logservice.example/2/MeltaLioLogService")]
        void Clear(Clear1 request);
    
        [OperationContractAttribute]
        GetColumnValuesResponse GetColumnValues(GetColumnValuesRequest request);

        [OperationContractAttribute]
        GetLogMessagesResponse GetColumnValuesEx(GetColumnValuesExRequest request);

        [OperationContractAttribute]
        GetServerVersionResponse GetServerVersion(GetServerVersionRequest request);
    }
}
