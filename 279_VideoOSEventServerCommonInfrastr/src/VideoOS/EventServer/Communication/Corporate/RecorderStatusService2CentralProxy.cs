namespace VideoOS.EventServer.Communication.Corporate
{
    using System.Diagnostics;
    using System.ServiceModel;
    using System.CodeDom.Compiler;
    using System.ComponentModel;

    /// <remarks/>
    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [DebuggerStepThroughAttribute()]
    public class RecorderStatusService2CentralProxy : ClientBase<RecorderStatusService2Soap>, RecorderStatusService2Soap
    {
        /// <remarks/>
        public RecorderStatusService2CentralProxy()
        {
        }

        /// <remarks/>
        public RecorderStatusService2CentralProxy(string endpointConfigurationName) :
                base(endpointConfigurationName)
        {
        }

        /// <remarks/>
        public RecorderStatusService2CentralProxy(string endpointConfigurationName, string remoteAddress) :
                base(endpointConfigurationName, remoteAddress)
        {
        }

        /// <remarks/>
        public RecorderStatusService2CentralProxy(string endpointConfigurationName, EndpointAddress remoteAddress) :
                base(endpointConfigurationName, remoteAddress)
        {
        }

        /// <remarks/>
        public RecorderStatusService2CentralProxy(System.ServiceModel.Channels.Binding binding, EndpointAddress remoteAddress) :
                base(binding, remoteAddress)
        {
        }

        /// <remarks/>
        public int GetVersion()
        {
            return Channel.GetVersion();
        }

        /// <remarks/>
        public System.Threading.Tasks.Task<int> GetVersionAsync()
        {
            return Channel.GetVersionAsync();
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
        StartStatusSessionResponse RecorderStatusService2Soap.StartStatusSession(StartStatusSessionRequest request)
        {
            return base.Channel.StartStatusSession(request);
        }

        /// <remarks/>
        public System.Guid StartStatusSession(string token)
        {
            StartStatusSessionRequest inValue = new StartStatusSessionRequest();
            inValue.Body = new StartStatusSessionRequestBody();
            inValue.Body.token = token;
            StartStatusSessionResponse retVal = ((RecorderStatusService2Soap)(this)).StartStatusSession(inValue);
            return retVal.Body.StartStatusSessionResult;
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<StartStatusSessionResponse> RecorderStatusService2Soap.StartStatusSessionAsync(StartStatusSessionRequest request)
        {
            return base.Channel.StartStatusSessionAsync(request);
        }

        /// <remarks/>
        public System.Threading.Tasks.Task<StartStatusSessionResponse> StartStatusSessionAsync(string token)
        {
            StartStatusSessionRequest inValue = new StartStatusSessionRequest();
            inValue.Body = new StartStatusSessionRequestBody();
            inValue.Body.token = token;
            return ((RecorderStatusService2Soap)(this)).StartStatusSessionAsync(inValue);
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
        StopStatusSessionResponse RecorderStatusService2Soap.StopStatusSession(StopStatusSessionRequest request)
        {
            return base.Channel.StopStatusSession(request);
        }

        /// <remarks/>
        public void StopStatusSession(string token, System.Guid statusSessionId)
        {
            StopStatusSessionRequest inValue = new StopStatusSessionRequest();
            inValue.Body = new StopStatusSessionRequestBody();
            inValue.Body.token = token;
            inValue.Body.statusSessionId = statusSessionId;
            ((RecorderStatusService2Soap)(this)).StopStatusSession(inValue);
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<StopStatusSessionResponse> RecorderStatusService2Soap.StopStatusSessionAsync(StopStatusSessionRequest request)
        {
            return base.Channel.StopStatusSessionAsync(request);
        }

        /// <remarks/>
        public System.Threading.Tasks.Task<StopStatusSessionResponse> StopStatusSessionAsync(string token, System.Guid statusSessionId)
        {
            StopStatusSessionRequest inValue = new StopStatusSessionRequest();
            inValue.Body = new StopStatusSessionRequestBody();
            inValue.Body.token = token;
            inValue.Body.statusSessionId = statusSessionId;
            return ((RecorderStatusService2Soap)(this)).StopStatusSessionAsync(inValue);
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
        SubscribeEventStatusResponse RecorderStatusService2Soap.SubscribeEventStatus(SubscribeEventStatusRequest request)
        {
            return base.Channel.SubscribeEventStatus(request);
        }

        /// <remarks/>
        public void SubscribeEventStatus(string token, System.Guid statusSessionId, ArrayOfGuid eventIds)
        {
            SubscribeEventStatusRequest inValue = new SubscribeEventStatusRequest();
            inValue.Body = new SubscribeEventStatusRequestBody();
            inValue.Body.token = token;
            inValue.Body.statusSessionId = statusSessionId;
            inValue.Body.eventIds = eventIds;
            ((RecorderStatusService2Soap)(this)).SubscribeEventStatus(inValue);
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<SubscribeEventStatusResponse> RecorderStatusService2Soap.SubscribeEventStatusAsync(SubscribeEventStatusRequest request)
        {
            return base.Channel.SubscribeEventStatusAsync(request);
        }

        /// <remarks/>
        public System.Threading.Tasks.Task<SubscribeEventStatusResponse> SubscribeEventStatusAsync(string token, System.Guid statusSessionId, ArrayOfGuid eventIds)
        {
            SubscribeEventStatusRequest inValue = new SubscribeEventStatusRequest();
            inValue.Body = new SubscribeEventStatusRequestBody();
            inValue.Body.token = token;
            inValue.Body.statusSessionId = statusSessionId;
            inValue.Body.eventIds = eventIds;
            return ((RecorderStatusService2Soap)(this)).SubscribeEventStatusAsync(inValue);
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
        SubscribeDeviceStatusResponse RecorderStatusService2Soap.SubscribeDeviceStatus(SubscribeDeviceStatusRequest request)
        {
            return base.Channel.SubscribeDeviceStatus(request);
        }

        /// <remarks/>
        public void SubscribeDeviceStatus(string token, System.Guid statusSessionId, ArrayOfGuid deviceIds)
        {
            SubscribeDeviceStatusRequest inValue = new SubscribeDeviceStatusRequest();
            inValue.Body = new SubscribeDeviceStatusRequestBody();
            inValue.Body.token = token;
            inValue.Body.statusSessionId = statusSessionId;
            inValue.Body.deviceIds = deviceIds;
            ((RecorderStatusService2Soap)(this)).SubscribeDeviceStatus(inValue);
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<SubscribeDeviceStatusResponse> RecorderStatusService2Soap.SubscribeDeviceStatusAsync(SubscribeDeviceStatusRequest request)
        {
            return base.Channel.SubscribeDeviceStatusAsync(request);
        }

        /// <remarks/>
        public System.Threading.Tasks.Task<SubscribeDeviceStatusResponse> SubscribeDeviceStatusAsync(string token, System.Guid statusSessionId, ArrayOfGuid deviceIds)
        {
            SubscribeDeviceStatusRequest inValue = new SubscribeDeviceStatusRequest();
            inValue.Body = new SubscribeDeviceStatusRequestBody();
            inValue.Body.token = token;
            inValue.Body.statusSessionId = statusSessionId;
            inValue.Body.deviceIds = deviceIds;
            return ((RecorderStatusService2Soap)(this)).SubscribeDeviceStatusAsync(inValue);
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
        SubscribeHardwareStatusResponse RecorderStatusService2Soap.SubscribeHardwareStatus(SubscribeHardwareStatusRequest request)
        {
            return base.Channel.SubscribeHardwareStatus(request);
        }

        /// <remarks/>
        public void SubscribeHardwareStatus(string token, System.Guid statusSessionId, ArrayOfGuid hardwareIds)
        {
            SubscribeHardwareStatusRequest inValue = new SubscribeHardwareStatusRequest();
            inValue.Body = new SubscribeHardwareStatusRequestBody();
            inValue.Body.token = token;
            inValue.Body.statusSessionId = statusSessionId;
            inValue.Body.hardwareIds = hardwareIds;
            ((RecorderStatusService2Soap)(this)).SubscribeHardwareStatus(inValue);
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<SubscribeHardwareStatusResponse> RecorderStatusService2Soap.SubscribeHardwareStatusAsync(SubscribeHardwareStatusRequest request)
        {
            return base.Channel.SubscribeHardwareStatusAsync(request);
        }

        /// <remarks/>
        public System.Threading.Tasks.Task<SubscribeHardwareStatusResponse> SubscribeHardwareStatusAsync(string token, System.Guid statusSessionId, ArrayOfGuid hardwareIds)
        {
            SubscribeHardwareStatusRequest inValue = new SubscribeHardwareStatusRequest();
            inValue.Body = new SubscribeHardwareStatusRequestBody();
            inValue.Body.token = token;
            inValue.Body.statusSessionId = statusSessionId;
            inValue.Body.hardwareIds = hardwareIds;
            return ((RecorderStatusService2Soap)(this)).SubscribeHardwareStatusAsync(inValue);
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
        SubscribeConfigurationStatusResponse RecorderStatusService2Soap.SubscribeConfigurationStatus(SubscribeConfigurationStatusRequest request)
        {
            return base.Channel.SubscribeConfigurationStatus(request);
        }

        /// <remarks/>
        public void SubscribeConfigurationStatus(string token, System.Guid statusSessionId, bool subscribe)
        {
            SubscribeConfigurationStatusRequest inValue = new SubscribeConfigurationStatusRequest();
            inValue.Body = new SubscribeConfigurationStatusRequestBody();
            inValue.Body.token = token;
            inValue.Body.statusSessionId = statusSessionId;
            inValue.Body.subscribe = subscribe;
            ((RecorderStatusService2Soap)(this)).SubscribeConfigurationStatus(inValue);
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<SubscribeConfigurationStatusResponse> RecorderStatusService2Soap.SubscribeConfigurationStatusAsync(SubscribeConfigurationStatusRequest request)
        {
            return base.Channel.SubscribeConfigurationStatusAsync(request);
        }

        /// <remarks/>
        public System.Threading.Tasks.Task<SubscribeConfigurationStatusResponse> SubscribeConfigurationStatusAsync(string token, System.Guid statusSessionId, bool subscribe)
        {
            SubscribeConfigurationStatusRequest inValue = new SubscribeConfigurationStatusRequest();
            inValue.Body = new SubscribeConfigurationStatusRequestBody();
            inValue.Body.token = token;
            inValue.Body.statusSessionId = statusSessionId;
            inValue.Body.subscribe = subscribe;
            return ((RecorderStatusService2Soap)(this)).SubscribeConfigurationStatusAsync(inValue);
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
        GetStatusResponse RecorderStatusService2Soap.GetStatus(GetStatusRequest request)
        {
            return base.Channel.GetStatus(request);
        }

        /// <remarks/>
        public Status GetStatus(string token, System.Guid statusSessionId, int millisecondsTimeout)
        {
            GetStatusRequest inValue = new GetStatusRequest();
            inValue.Body = new GetStatusRequestBody();
            inValue.Body.token = token;
            inValue.Body.statusSessionId = statusSessionId;
            inValue.Body.millisecondsTimeout = millisecondsTimeout;
            GetStatusResponse retVal = ((RecorderStatusService2Soap)(this)).GetStatus(inValue);
            return retVal.Body.GetStatusResult;
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<GetStatusResponse> RecorderStatusService2Soap.GetStatusAsync(GetStatusRequest request)
        {
            return base.Channel.GetStatusAsync(request);
        }

        /// <remarks/>
        public System.Threading.Tasks.Task<GetStatusResponse> GetStatusAsync(string token, System.Guid statusSessionId, int millisecondsTimeout)
        {
            GetStatusRequest inValue = new GetStatusRequest();
            inValue.Body = new GetStatusRequestBody();
            inValue.Body.token = token;
            inValue.Body.statusSessionId = statusSessionId;
            inValue.Body.millisecondsTimeout = millisecondsTimeout;
            return ((RecorderStatusService2Soap)(this)).GetStatusAsync(inValue);
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
        GetCurrentDeviceStatusResponse RecorderStatusService2Soap.GetCurrentDeviceStatus(GetCurrentDeviceStatusRequest request)
        {
            return base.Channel.GetCurrentDeviceStatus(request);
        }

        /// <remarks/>
        public Status GetCurrentDeviceStatus(string token, ArrayOfGuid deviceIds)
        {
            GetCurrentDeviceStatusRequest inValue = new GetCurrentDeviceStatusRequest();
            inValue.Body = new GetCurrentDeviceStatusRequestBody();
            inValue.Body.token = token;
            inValue.Body.deviceIds = deviceIds;
            GetCurrentDeviceStatusResponse retVal = ((RecorderStatusService2Soap)(this)).GetCurrentDeviceStatus(inValue);
            return retVal.Body.GetCurrentDeviceStatusResult;
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<GetCurrentDeviceStatusResponse> RecorderStatusService2Soap.GetCurrentDeviceStatusAsync(GetCurrentDeviceStatusRequest request)
        {
            return base.Channel.GetCurrentDeviceStatusAsync(request);
        }

        /// <remarks/>
        public System.Threading.Tasks.Task<GetCurrentDeviceStatusResponse> GetCurrentDeviceStatusAsync(string token, ArrayOfGuid deviceIds)
        {
            GetCurrentDeviceStatusRequest inValue = new GetCurrentDeviceStatusRequest();
            inValue.Body = new GetCurrentDeviceStatusRequestBody();
            inValue.Body.token = token;
            inValue.Body.deviceIds = deviceIds;
            return ((RecorderStatusService2Soap)(this)).GetCurrentDeviceStatusAsync(inValue);
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
        GetCurrentHardwareStatusResponse RecorderStatusService2Soap.GetCurrentHardwareStatus(GetCurrentHardwareStatusRequest request)
        {
            return base.Channel.GetCurrentHardwareStatus(request);
        }

        /// <remarks/>
        public Status GetCurrentHardwareStatus(string token, ArrayOfGuid hardwareIds)
        {
            GetCurrentHardwareStatusRequest inValue = new GetCurrentHardwareStatusRequest();
            inValue.Body = new GetCurrentHardwareStatusRequestBody();
            inValue.Body.token = token;
            inValue.Body.hardwareIds = hardwareIds;
            GetCurrentHardwareStatusResponse retVal = ((RecorderStatusService2Soap)(this)).GetCurrentHardwareStatus(inValue);
            return retVal.Body.GetCurrentHardwareStatusResult;
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<GetCurrentHardwareStatusResponse> RecorderStatusService2Soap.GetCurrentHardwareStatusAsync(GetCurrentHardwareStatusRequest request)
        {
            return base.Channel.GetCurrentHardwareStatusAsync(request);
        }

        /// <remarks/>
        public System.Threading.Tasks.Task<GetCurrentHardwareStatusResponse> GetCurrentHardwareStatusAsync(string token, ArrayOfGuid hardwareIds)
        {
            GetCurrentHardwareStatusRequest inValue = new GetCurrentHardwareStatusRequest();
            inValue.Body = new GetCurrentHardwareStatusRequestBody();
            inValue.Body.token = token;
            inValue.Body.hardwareIds = hardwareIds;
            return ((RecorderStatusService2Soap)(this)).GetCurrentHardwareStatusAsync(inValue);
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
        GetRecorderStatusResponse RecorderStatusService2Soap.GetRecorderStatus(GetRecorderStatusRequest request)
        {
            return base.Channel.GetRecorderStatus(request);
        }

        /// <remarks/>
        public AttachAndConnectionState GetRecorderStatus(string token)
        {
            GetRecorderStatusRequest inValue = new GetRecorderStatusRequest();
            inValue.Body = new GetRecorderStatusRequestBody();
            inValue.Body.token = token;
            GetRecorderStatusResponse retVal = ((RecorderStatusService2Soap)(this)).GetRecorderStatus(inValue);
            return retVal.Body.GetRecorderStatusResult;
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<GetRecorderStatusResponse> RecorderStatusService2Soap.GetRecorderStatusAsync(GetRecorderStatusRequest request)
        {
            return base.Channel.GetRecorderStatusAsync(request);
        }

        /// <remarks/>
        public System.Threading.Tasks.Task<GetRecorderStatusResponse> GetRecorderStatusAsync(string token)
        {
            GetRecorderStatusRequest inValue = new GetRecorderStatusRequest();
            inValue.Body = new GetRecorderStatusRequestBody();
            inValue.Body.token = token;
            return ((RecorderStatusService2Soap)(this)).GetRecorderStatusAsync(inValue);
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
        GetRecordingStorageStatusResponse RecorderStatusService2Soap.GetRecordingStorageStatus(GetRecordingStorageStatusRequest request)
        {
            return base.Channel.GetRecordingStorageStatus(request);
        }

        /// <remarks/>
        public StorageStatus[] GetRecordingStorageStatus(string token)
        {
            GetRecordingStorageStatusRequest inValue = new GetRecordingStorageStatusRequest();
            inValue.Body = new GetRecordingStorageStatusRequestBody();
            inValue.Body.token = token;
            GetRecordingStorageStatusResponse retVal = ((RecorderStatusService2Soap)(this)).GetRecordingStorageStatus(inValue);
            return retVal.Body.GetRecordingStorageStatusResult;
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<GetRecordingStorageStatusResponse> RecorderStatusService2Soap.GetRecordingStorageStatusAsync(GetRecordingStorageStatusRequest request)
        {
            return base.Channel.GetRecordingStorageStatusAsync(request);
        }

        /// <remarks/>
        public System.Threading.Tasks.Task<GetRecordingStorageStatusResponse> GetRecordingStorageStatusAsync(string token)
        {
            GetRecordingStorageStatusRequest inValue = new GetRecordingStorageStatusRequest();
            inValue.Body = new GetRecordingStorageStatusRequestBody();
            inValue.Body.token = token;
            return ((RecorderStatusService2Soap)(this)).GetRecordingStorageStatusAsync(inValue);
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
        GetArchiveStorageStatusResponse RecorderStatusService2Soap.GetArchiveStorageStatus(GetArchiveStorageStatusRequest request)
        {
            return base.Channel.GetArchiveStorageStatus(request);
        }

        /// <remarks/>
        public StorageStatus[] GetArchiveStorageStatus(string token)
        {
            GetArchiveStorageStatusRequest inValue = new GetArchiveStorageStatusRequest();
            inValue.Body = new GetArchiveStorageStatusRequestBody();
            inValue.Body.token = token;
            GetArchiveStorageStatusResponse retVal = ((RecorderStatusService2Soap)(this)).GetArchiveStorageStatus(inValue);
            return retVal.Body.GetArchiveStorageStatusResult;
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<GetArchiveStorageStatusResponse> RecorderStatusService2Soap.GetArchiveStorageStatusAsync(GetArchiveStorageStatusRequest request)
        {
            return base.Channel.GetArchiveStorageStatusAsync(request);
        }

        /// <remarks/>
        public System.Threading.Tasks.Task<GetArchiveStorageStatusResponse> GetArchiveStorageStatusAsync(string token)
        {
            GetArchiveStorageStatusRequest inValue = new GetArchiveStorageStatusRequest();
            inValue.Body = new GetArchiveStorageStatusRequestBody();
            inValue.Body.token = token;
            return ((RecorderStatusService2Soap)(this)).GetArchiveStorageStatusAsync(inValue);
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
        GetVideoDeviceStatisticsResponse RecorderStatusService2Soap.GetVideoDeviceStatistics(GetVideoDeviceStatisticsRequest request)
        {
            return base.Channel.GetVideoDeviceStatistics(request);
        }

        /// <remarks/>
        public VideoDeviceStatistics[] GetVideoDeviceStatistics(string token, ArrayOfGuid deviceIds)
        {
            GetVideoDeviceStatisticsRequest inValue = new GetVideoDeviceStatisticsRequest();
            inValue.Body = new GetVideoDeviceStatisticsRequestBody();
            inValue.Body.token = token;
            inValue.Body.deviceIds = deviceIds;
            GetVideoDeviceStatisticsResponse retVal = ((RecorderStatusService2Soap)(this)).GetVideoDeviceStatistics(inValue);
            return retVal.Body.GetVideoDeviceStatisticsResult;
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<GetVideoDeviceStatisticsResponse> RecorderStatusService2Soap.GetVideoDeviceStatisticsAsync(GetVideoDeviceStatisticsRequest request)
        {
            return base.Channel.GetVideoDeviceStatisticsAsync(request);
        }

        /// <remarks/>
        public System.Threading.Tasks.Task<GetVideoDeviceStatisticsResponse> GetVideoDeviceStatisticsAsync(string token, ArrayOfGuid deviceIds)
        {
            GetVideoDeviceStatisticsRequest inValue = new GetVideoDeviceStatisticsRequest();
            inValue.Body = new GetVideoDeviceStatisticsRequestBody();
            inValue.Body.token = token;
            inValue.Body.deviceIds = deviceIds;
            return ((RecorderStatusService2Soap)(this)).GetVideoDeviceStatisticsAsync(inValue);
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
        GetAudioDeviceStatisticsResponse RecorderStatusService2Soap.GetAudioDeviceStatistics(GetAudioDeviceStatisticsRequest request)
        {
            return base.Channel.GetAudioDeviceStatistics(request);
        }

        /// <remarks/>
        public AudioDeviceStatistics[] GetAudioDeviceStatistics(string token, ArrayOfGuid deviceIds)
        {
            GetAudioDeviceStatisticsRequest inValue = new GetAudioDeviceStatisticsRequest();
            inValue.Body = new GetAudioDeviceStatisticsRequestBody();
            inValue.Body.token = token;
            inValue.Body.deviceIds = deviceIds;
            GetAudioDeviceStatisticsResponse retVal = ((RecorderStatusService2Soap)(this)).GetAudioDeviceStatistics(inValue);
            return retVal.Body.GetAudioDeviceStatisticsResult;
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<GetAudioDeviceStatisticsResponse> RecorderStatusService2Soap.GetAudioDeviceStatisticsAsync(GetAudioDeviceStatisticsRequest request)
        {
            return base.Channel.GetAudioDeviceStatisticsAsync(request);
        }

        /// <remarks/>
        public System.Threading.Tasks.Task<GetAudioDeviceStatisticsResponse> GetAudioDeviceStatisticsAsync(string token, ArrayOfGuid deviceIds)
        {
            GetAudioDeviceStatisticsRequest inValue = new GetAudioDeviceStatisticsRequest();
            inValue.Body = new GetAudioDeviceStatisticsRequestBody();
            inValue.Body.token = token;
            inValue.Body.deviceIds = deviceIds;
            return ((RecorderStatusService2Soap)(this)).GetAudioDeviceStatisticsAsync(inValue);
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
        GetMetadataDeviceStatisticsResponse RecorderStatusService2Soap.GetMetadataDeviceStatistics(GetMetadataDeviceStatisticsRequest request)
        {
            return base.Channel.GetMetadataDeviceStatistics(request);
        }

        /// <remarks/>
        public MetadataDeviceStatistics[] GetMetadataDeviceStatistics(string token, ArrayOfGuid deviceIds)
        {
            GetMetadataDeviceStatisticsRequest inValue = new GetMetadataDeviceStatisticsRequest();
            inValue.Body = new GetMetadataDeviceStatisticsRequestBody();
            inValue.Body.token = token;
            inValue.Body.deviceIds = deviceIds;
            GetMetadataDeviceStatisticsResponse retVal = ((RecorderStatusService2Soap)(this)).GetMetadataDeviceStatistics(inValue);
            return retVal.Body.GetMetadataDeviceStatisticsResult;
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<GetMetadataDeviceStatisticsResponse> RecorderStatusService2Soap.GetMetadataDeviceStatisticsAsync(GetMetadataDeviceStatisticsRequest request)
        {
            return base.Channel.GetMetadataDeviceStatisticsAsync(request);
        }

        /// <remarks/>
        public System.Threading.Tasks.Task<GetMetadataDeviceStatisticsResponse> GetMetadataDeviceStatisticsAsync(string token, ArrayOfGuid deviceIds)
        {
            GetMetadataDeviceStatisticsRequest inValue = new GetMetadataDeviceStatisticsRequest();
            inValue.Body = new GetMetadataDeviceStatisticsRequestBody();
            inValue.Body.token = token;
            inValue.Body.deviceIds = deviceIds;
            return ((RecorderStatusService2Soap)(this)).GetMetadataDeviceStatisticsAsync(inValue);
        }
    }
}
