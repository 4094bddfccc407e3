namespace VideoOS.EventServer.Communication.Corporate
{
    using System.CodeDom.Compiler;
    using System.Diagnostics;
    using System.Runtime.Serialization;
    using System.ServiceModel;

    // The request and response message contracts of RecorderStatusService2Soap (the recording
    // server's status service, document/literal wrapped), which RecorderStatusService2CentralProxy
    // builds and reads: one request and one response a operation, each with the body members that
    // the proxy sets and reads.

    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [DebuggerStepThroughAttribute()]
    [MessageContractAttribute(IsWrapped=false)]
    public class StartStatusSessionRequest
    {
        [MessageBodyMemberAttribute(Name="StartStatusSession", Namespace="http://videoos.net/2/MeltaLioCSRecorderStatus2", Order=0)]
        public StartStatusSessionRequestBody Body;
    }

    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [DebuggerStepThroughAttribute()]
    [DataContractAttribute(Namespace="http://videoos.net/2/MeltaLioCSRecorderStatus2")]
    public class StartStatusSessionRequestBody
    {
        [DataMemberAttribute(EmitDefaultValue=false, Order=0)]
        public string token;
    }

    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [DebuggerStepThroughAttribute()]
    [MessageContractAttribute(IsWrapped=false)]
    public class StartStatusSessionResponse
    {
        [MessageBodyMemberAttribute(Name="StartStatusSessionResponse", Namespace="http://videoos.net/2/MeltaLioCSRecorderStatus2", Order=0)]
        public StartStatusSessionResponseBody Body;
    }

    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [DebuggerStepThroughAttribute()]
    [DataContractAttribute(Namespace="http://videoos.net/2/MeltaLioCSRecorderStatus2")]
    public class StartStatusSessionResponseBody
    {
        [DataMemberAttribute(Order=0)]
        public System.Guid StartStatusSessionResult;
    }

    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [DebuggerStepThroughAttribute()]
    [MessageContractAttribute(IsWrapped=false)]
    public class StopStatusSessionRequest
    {
        [MessageBodyMemberAttribute(Name="StopStatusSession", Namespace="http://videoos.net/2/MeltaLioCSRecorderStatus2", Order=0)]
        public StopStatusSessionRequestBody Body;
    }

    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [DebuggerStepThroughAttribute()]
    [DataContractAttribute(Namespace="http://videoos.net/2/MeltaLioCSRecorderStatus2")]
    public class StopStatusSessionRequestBody
    {
        [DataMemberAttribute(EmitDefaultValue=false, Order=0)]
        public string token;
        [DataMemberAttribute(Order=1)]
        public System.Guid statusSessionId;
    }

    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [DebuggerStepThroughAttribute()]
    [MessageContractAttribute(IsWrapped=false)]
    public class StopStatusSessionResponse
    {
        [MessageBodyMemberAttribute(Name="StopStatusSessionResponse", Namespace="http://videoos.net/2/MeltaLioCSRecorderStatus2", Order=0)]
        public StopStatusSessionResponseBody Body;
    }

    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [DebuggerStepThroughAttribute()]
    [DataContractAttribute(Namespace="http://videoos.net/2/MeltaLioCSRecorderStatus2")]
    public class StopStatusSessionResponseBody
    {
    }

    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [DebuggerStepThroughAttribute()]
    [MessageContractAttribute(IsWrapped=false)]
    public class SubscribeEventStatusRequest
    {
        [MessageBodyMemberAttribute(Name="SubscribeEventStatus", Namespace="http://videoos.net/2/MeltaLioCSRecorderStatus2", Order=0)]
        public SubscribeEventStatusRequestBody Body;
    }

    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [DebuggerStepThroughAttribute()]
    [DataContractAttribute(Namespace="http://videoos.net/2/MeltaLioCSRecorderStatus2")]
    public class SubscribeEventStatusRequestBody
    {
        [DataMemberAttribute(EmitDefaultValue=false, Order=0)]
        public string token;
        [DataMemberAttribute(Order=1)]
        public System.Guid statusSessionId;
        [DataMemberAttribute(EmitDefaultValue=false, Order=2)]
        public ArrayOfGuid eventIds;
    }

    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [DebuggerStepThroughAttribute()]
    [MessageContractAttribute(IsWrapped=false)]
    public class SubscribeEventStatusResponse
    {
        [MessageBodyMemberAttribute(Name="SubscribeEventStatusResponse", Namespace="http://videoos.net/2/MeltaLioCSRecorderStatus2", Order=0)]
        public SubscribeEventStatusResponseBody Body;
    }

    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [DebuggerStepThroughAttribute()]
    [DataContractAttribute(Namespace="http://videoos.net/2/MeltaLioCSRecorderStatus2")]
    public class SubscribeEventStatusResponseBody
    {
    }

    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [DebuggerStepThroughAttribute()]
    [MessageContractAttribute(IsWrapped=false)]
    public class SubscribeDeviceStatusRequest
    {
        [MessageBodyMemberAttribute(Name="SubscribeDeviceStatus", Namespace="http://videoos.net/2/MeltaLioCSRecorderStatus2", Order=0)]
        public SubscribeDeviceStatusRequestBody Body;
    }

    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [DebuggerStepThroughAttribute()]
    [DataContractAttribute(Namespace="http://videoos.net/2/MeltaLioCSRecorderStatus2")]
    public class SubscribeDeviceStatusRequestBody
    {
        [DataMemberAttribute(EmitDefaultValue=false, Order=0)]
        public string token;
        [DataMemberAttribute(Order=1)]
        public System.Guid statusSessionId;
        [DataMemberAttribute(EmitDefaultValue=false, Order=2)]
        public ArrayOfGuid deviceIds;
    }

    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [DebuggerStepThroughAttribute()]
    [MessageContractAttribute(IsWrapped=false)]
    public class SubscribeDeviceStatusResponse
    {
        [MessageBodyMemberAttribute(Name="SubscribeDeviceStatusResponse", Namespace="http://videoos.net/2/MeltaLioCSRecorderStatus2", Order=0)]
        public SubscribeDeviceStatusResponseBody Body;
    }

    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [DebuggerStepThroughAttribute()]
    [DataContractAttribute(Namespace="http://videoos.net/2/MeltaLioCSRecorderStatus2")]
    public class SubscribeDeviceStatusResponseBody
    {
    }

    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [DebuggerStepThroughAttribute()]
    [MessageContractAttribute(IsWrapped=false)]
    public class SubscribeHardwareStatusRequest
    {
        [MessageBodyMemberAttribute(Name="SubscribeHardwareStatus", Namespace="http://videoos.net/2/MeltaLioCSRecorderStatus2", Order=0)]
        public SubscribeHardwareStatusRequestBody Body;
    }

    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [DebuggerStepThroughAttribute()]
    [DataContractAttribute(Namespace="http://videoos.net/2/MeltaLioCSRecorderStatus2")]
    public class SubscribeHardwareStatusRequestBody
    {
        [DataMemberAttribute(EmitDefaultValue=false, Order=0)]
        public string token;
        [DataMemberAttribute(Order=1)]
        public System.Guid statusSessionId;
        [DataMemberAttribute(EmitDefaultValue=false, Order=2)]
        public ArrayOfGuid hardwareIds;
    }

    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [DebuggerStepThroughAttribute()]
    [MessageContractAttribute(IsWrapped=false)]
    public class SubscribeHardwareStatusResponse
    {
        [MessageBodyMemberAttribute(Name="SubscribeHardwareStatusResponse", Namespace="http://videoos.net/2/MeltaLioCSRecorderStatus2", Order=0)]
        public SubscribeHardwareStatusResponseBody Body;
    }

    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [DebuggerStepThroughAttribute()]
    [DataContractAttribute(Namespace="http://videoos.net/2/MeltaLioCSRecorderStatus2")]
    public class SubscribeHardwareStatusResponseBody
    {
    }

    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [DebuggerStepThroughAttribute()]
    [MessageContractAttribute(IsWrapped=false)]
    public class SubscribeConfigurationStatusRequest
    {
        [MessageBodyMemberAttribute(Name="SubscribeConfigurationStatus", Namespace="http://videoos.net/2/MeltaLioCSRecorderStatus2", Order=0)]
        public SubscribeConfigurationStatusRequestBody Body;
    }

    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [DebuggerStepThroughAttribute()]
    [DataContractAttribute(Namespace="http://videoos.net/2/MeltaLioCSRecorderStatus2")]
    public class SubscribeConfigurationStatusRequestBody
    {
        [DataMemberAttribute(EmitDefaultValue=false, Order=0)]
        public string token;
        [DataMemberAttribute(Order=1)]
        public System.Guid statusSessionId;
        [DataMemberAttribute(Order=2)]
        public bool subscribe;
    }

    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [DebuggerStepThroughAttribute()]
    [MessageContractAttribute(IsWrapped=false)]
    public class SubscribeConfigurationStatusResponse
    {
        [MessageBodyMemberAttribute(Name="SubscribeConfigurationStatusResponse", Namespace="http://videoos.net/2/MeltaLioCSRecorderStatus2", Order=0)]
        public SubscribeConfigurationStatusResponseBody Body;
    }

    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [DebuggerStepThroughAttribute()]
    [DataContractAttribute(Namespace="http://videoos.net/2/MeltaLioCSRecorderStatus2")]
    public class SubscribeConfigurationStatusResponseBody
    {
    }

    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [DebuggerStepThroughAttribute()]
    [MessageContractAttribute(IsWrapped=false)]
    public class GetStatusRequest
    {
        [MessageBodyMemberAttribute(Name="GetStatus", Namespace="http://videoos.net/2/MeltaLioCSRecorderStatus2", Order=0)]
        public GetStatusRequestBody Body;
    }

    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [DebuggerStepThroughAttribute()]
    [DataContractAttribute(Namespace="http://videoos.net/2/MeltaLioCSRecorderStatus2")]
    public class GetStatusRequestBody
    {
        [DataMemberAttribute(EmitDefaultValue=false, Order=0)]
        public string token;
        [DataMemberAttribute(Order=1)]
        public System.Guid statusSessionId;
        [DataMemberAttribute(Order=2)]
        public int millisecondsTimeout;
    }

    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [DebuggerStepThroughAttribute()]
    [MessageContractAttribute(IsWrapped=false)]
    public class GetStatusResponse
    {
        [MessageBodyMemberAttribute(Name="GetStatusResponse", Namespace="http://videoos.net/2/MeltaLioCSRecorderStatus2", Order=0)]
        public GetStatusResponseBody Body;
    }

    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [DebuggerStepThroughAttribute()]
    [DataContractAttribute(Namespace="http://videoos.net/2/MeltaLioCSRecorderStatus2")]
    public class GetStatusResponseBody
    {
        [DataMemberAttribute(EmitDefaultValue=false, Order=0)]
        public Status GetStatusResult;
    }

    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [DebuggerStepThroughAttribute()]
    [MessageContractAttribute(IsWrapped=false)]
    public class GetCurrentDeviceStatusRequest
    {
        [MessageBodyMemberAttribute(Name="GetCurrentDeviceStatus", Namespace="http://videoos.net/2/MeltaLioCSRecorderStatus2", Order=0)]
        public GetCurrentDeviceStatusRequestBody Body;
    }

    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [DebuggerStepThroughAttribute()]
    [DataContractAttribute(Namespace="http://videoos.net/2/MeltaLioCSRecorderStatus2")]
    public class GetCurrentDeviceStatusRequestBody
    {
        [DataMemberAttribute(EmitDefaultValue=false, Order=0)]
        public string token;
        [DataMemberAttribute(EmitDefaultValue=false, Order=1)]
        public ArrayOfGuid deviceIds;
    }

    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [DebuggerStepThroughAttribute()]
    [MessageContractAttribute(IsWrapped=false)]
    public class GetCurrentDeviceStatusResponse
    {
        [MessageBodyMemberAttribute(Name="GetCurrentDeviceStatusResponse", Namespace="http://videoos.net/2/MeltaLioCSRecorderStatus2", Order=0)]
        public GetCurrentDeviceStatusResponseBody Body;
    }

    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [DebuggerStepThroughAttribute()]
    [DataContractAttribute(Namespace="http://videoos.net/2/MeltaLioCSRecorderStatus2")]
    public class GetCurrentDeviceStatusResponseBody
    {
        [DataMemberAttribute(EmitDefaultValue=false, Order=0)]
        public Status GetCurrentDeviceStatusResult;
    }

    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [DebuggerStepThroughAttribute()]
    [MessageContractAttribute(IsWrapped=false)]
    public class GetCurrentHardwareStatusRequest
    {
        [MessageBodyMemberAttribute(Name="GetCurrentHardwareStatus", Namespace="http://videoos.net/2/MeltaLioCSRecorderStatus2", Order=0)]
        public GetCurrentHardwareStatusRequestBody Body;
    }

    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [DebuggerStepThroughAttribute()]
    [DataContractAttribute(Namespace="http://videoos.net/2/MeltaLioCSRecorderStatus2")]
    public class GetCurrentHardwareStatusRequestBody
    {
        [DataMemberAttribute(EmitDefaultValue=false, Order=0)]
        public string token;
        [DataMemberAttribute(EmitDefaultValue=false, Order=1)]
        public ArrayOfGuid hardwareIds;
    }

    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [DebuggerStepThroughAttribute()]
    [MessageContractAttribute(IsWrapped=false)]
    public class GetCurrentHardwareStatusResponse
    {
        [MessageBodyMemberAttribute(Name="GetCurrentHardwareStatusResponse", Namespace="http://videoos.net/2/MeltaLioCSRecorderStatus2", Order=0)]
        public GetCurrentHardwareStatusResponseBody Body;
    }

    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [DebuggerStepThroughAttribute()]
    [DataContractAttribute(Namespace="http://videoos.net/2/MeltaLioCSRecorderStatus2")]
    public class GetCurrentHardwareStatusResponseBody
    {
        [DataMemberAttribute(EmitDefaultValue=false, Order=0)]
        public Status GetCurrentHardwareStatusResult;
    }

    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [DebuggerStepThroughAttribute()]
    [MessageContractAttribute(IsWrapped=false)]
    public class GetRecorderStatusRequest
    {
        [MessageBodyMemberAttribute(Name="GetRecorderStatus", Namespace="http://videoos.net/2/MeltaLioCSRecorderStatus2", Order=0)]
        public GetRecorderStatusRequestBody Body;
    }

    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [DebuggerStepThroughAttribute()]
    [DataContractAttribute(Namespace="http://videoos.net/2/MeltaLioCSRecorderStatus2")]
    public class GetRecorderStatusRequestBody
    {
        [DataMemberAttribute(EmitDefaultValue=false, Order=0)]
        public string token;
    }

    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [DebuggerStepThroughAttribute()]
    [MessageContractAttribute(IsWrapped=false)]
    public class GetRecorderStatusResponse
    {
        [MessageBodyMemberAttribute(Name="GetRecorderStatusResponse", Namespace="http://videoos.net/2/MeltaLioCSRecorderStatus2", Order=0)]
        public GetRecorderStatusResponseBody Body;
    }

    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [DebuggerStepThroughAttribute()]
    [DataContractAttribute(Namespace="http://videoos.net/2/MeltaLioCSRecorderStatus2")]
    public class GetRecorderStatusResponseBody
    {
        [DataMemberAttribute(EmitDefaultValue=false, Order=0)]
        public AttachAndConnectionState GetRecorderStatusResult;
    }

    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [DebuggerStepThroughAttribute()]
    [MessageContractAttribute(IsWrapped=false)]
    public class GetRecordingStorageStatusRequest
    {
        [MessageBodyMemberAttribute(Name="GetRecordingStorageStatus", Namespace="http://videoos.net/2/MeltaLioCSRecorderStatus2", Order=0)]
        public GetRecordingStorageStatusRequestBody Body;
    }

    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [DebuggerStepThroughAttribute()]
    [DataContractAttribute(Namespace="http://videoos.net/2/MeltaLioCSRecorderStatus2")]
    public class GetRecordingStorageStatusRequestBody
    {
        [DataMemberAttribute(EmitDefaultValue=false, Order=0)]
        public string token;
    }

    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [DebuggerStepThroughAttribute()]
    [MessageContractAttribute(IsWrapped=false)]
    public class GetRecordingStorageStatusResponse
    {
        [MessageBodyMemberAttribute(Name="GetRecordingStorageStatusResponse", Namespace="http://videoos.net/2/MeltaLioCSRecorderStatus2", Order=0)]
        public GetRecordingStorageStatusResponseBody Body;
    }

    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [DebuggerStepThroughAttribute()]
    [DataContractAttribute(Namespace="http://videoos.net/2/MeltaLioCSRecorderStatus2")]
    public class GetRecordingStorageStatusResponseBody
    {
        [DataMemberAttribute(EmitDefaultValue=false, Order=0)]
        public StorageStatus[] GetRecordingStorageStatusResult;
    }

    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [DebuggerStepThroughAttribute()]
    [MessageContractAttribute(IsWrapped=false)]
    public class GetArchiveStorageStatusRequest
    {
        [MessageBodyMemberAttribute(Name="GetArchiveStorageStatus", Namespace="http://videoos.net/2/MeltaLioCSRecorderStatus2", Order=0)]
        public GetArchiveStorageStatusRequestBody Body;
    }

    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [DebuggerStepThroughAttribute()]
    [DataContractAttribute(Namespace="http://videoos.net/2/MeltaLioCSRecorderStatus2")]
    public class GetArchiveStorageStatusRequestBody
    {
        [DataMemberAttribute(EmitDefaultValue=false, Order=0)]
        public string token;
    }

    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [DebuggerStepThroughAttribute()]
    [MessageContractAttribute(IsWrapped=false)]
    public class GetArchiveStorageStatusResponse
    {
        [MessageBodyMemberAttribute(Name="GetArchiveStorageStatusResponse", Namespace="http://videoos.net/2/MeltaLioCSRecorderStatus2", Order=0)]
        public GetArchiveStorageStatusResponseBody Body;
    }

    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [DebuggerStepThroughAttribute()]
    [DataContractAttribute(Namespace="http://videoos.net/2/MeltaLioCSRecorderStatus2")]
    public class GetArchiveStorageStatusResponseBody
    {
        [DataMemberAttribute(EmitDefaultValue=false, Order=0)]
        public StorageStatus[] GetArchiveStorageStatusResult;
    }

    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [DebuggerStepThroughAttribute()]
    [MessageContractAttribute(IsWrapped=false)]
    public class GetVideoDeviceStatisticsRequest
    {
        [MessageBodyMemberAttribute(Name="GetVideoDeviceStatistics", Namespace="http://videoos.net/2/MeltaLioCSRecorderStatus2", Order=0)]
        public GetVideoDeviceStatisticsRequestBody Body;
    }

    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [DebuggerStepThroughAttribute()]
    [DataContractAttribute(Namespace="http://videoos.net/2/MeltaLioCSRecorderStatus2")]
    public class GetVideoDeviceStatisticsRequestBody
    {
        [DataMemberAttribute(EmitDefaultValue=false, Order=0)]
        public string token;
        [DataMemberAttribute(EmitDefaultValue=false, Order=1)]
        public ArrayOfGuid deviceIds;
    }

    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [DebuggerStepThroughAttribute()]
    [MessageContractAttribute(IsWrapped=false)]
    public class GetVideoDeviceStatisticsResponse
    {
        [MessageBodyMemberAttribute(Name="GetVideoDeviceStatisticsResponse", Namespace="http://videoos.net/2/MeltaLioCSRecorderStatus2", Order=0)]
        public GetVideoDeviceStatisticsResponseBody Body;
    }

    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [DebuggerStepThroughAttribute()]
    [DataContractAttribute(Namespace="http://videoos.net/2/MeltaLioCSRecorderStatus2")]
    public class GetVideoDeviceStatisticsResponseBody
    {
        [DataMemberAttribute(EmitDefaultValue=false, Order=0)]
        public VideoDeviceStatistics[] GetVideoDeviceStatisticsResult;
    }

    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [DebuggerStepThroughAttribute()]
    [MessageContractAttribute(IsWrapped=false)]
    public class GetAudioDeviceStatisticsRequest
    {
        [MessageBodyMemberAttribute(Name="GetAudioDeviceStatistics", Namespace="http://videoos.net/2/MeltaLioCSRecorderStatus2", Order=0)]
        public GetAudioDeviceStatisticsRequestBody Body;
    }

    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [DebuggerStepThroughAttribute()]
    [DataContractAttribute(Namespace="http://videoos.net/2/MeltaLioCSRecorderStatus2")]
    public class GetAudioDeviceStatisticsRequestBody
    {
        [DataMemberAttribute(EmitDefaultValue=false, Order=0)]
        public string token;
        [DataMemberAttribute(EmitDefaultValue=false, Order=1)]
        public ArrayOfGuid deviceIds;
    }

    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [DebuggerStepThroughAttribute()]
    [MessageContractAttribute(IsWrapped=false)]
    public class GetAudioDeviceStatisticsResponse
    {
        [MessageBodyMemberAttribute(Name="GetAudioDeviceStatisticsResponse", Namespace="http://videoos.net/2/MeltaLioCSRecorderStatus2", Order=0)]
        public GetAudioDeviceStatisticsResponseBody Body;
    }

    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [DebuggerStepThroughAttribute()]
    [DataContractAttribute(Namespace="http://videoos.net/2/MeltaLioCSRecorderStatus2")]
    public class GetAudioDeviceStatisticsResponseBody
    {
        [DataMemberAttribute(EmitDefaultValue=false, Order=0)]
        public AudioDeviceStatistics[] GetAudioDeviceStatisticsResult;
    }

    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [DebuggerStepThroughAttribute()]
    [MessageContractAttribute(IsWrapped=false)]
    public class GetMetadataDeviceStatisticsRequest
    {
        [MessageBodyMemberAttribute(Name="GetMetadataDeviceStatistics", Namespace="http://videoos.net/2/MeltaLioCSRecorderStatus2", Order=0)]
        public GetMetadataDeviceStatisticsRequestBody Body;
    }

    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [DebuggerStepThroughAttribute()]
    [DataContractAttribute(Namespace="http://videoos.net/2/MeltaLioCSRecorderStatus2")]
    public class GetMetadataDeviceStatisticsRequestBody
    {
        [DataMemberAttribute(EmitDefaultValue=false, Order=0)]
        public string token;
        [DataMemberAttribute(EmitDefaultValue=false, Order=1)]
        public ArrayOfGuid deviceIds;
    }

    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [DebuggerStepThroughAttribute()]
    [MessageContractAttribute(IsWrapped=false)]
    public class GetMetadataDeviceStatisticsResponse
    {
        [MessageBodyMemberAttribute(Name="GetMetadataDeviceStatisticsResponse", Namespace="http://videoos.net/2/MeltaLioCSRecorderStatus2", Order=0)]
        public GetMetadataDeviceStatisticsResponseBody Body;
    }

    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [DebuggerStepThroughAttribute()]
    [DataContractAttribute(Namespace="http://videoos.net/2/MeltaLioCSRecorderStatus2")]
    public class GetMetadataDeviceStatisticsResponseBody
    {
        [DataMemberAttribute(EmitDefaultValue=false, Order=0)]
        public MetadataDeviceStatistics[] GetMetadataDeviceStatisticsResult;
    }
}
