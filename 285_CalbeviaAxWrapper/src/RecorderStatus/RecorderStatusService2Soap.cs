namespace Calbevia.AxWrapper.RecorderStatus {
    using System.Xml.Serialization;
    using System;
    using System.ServiceModel;
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(Namespace="http://videoos.net/2/MeltaLioCSRecorderStatus2", ConfigurationName="RecorderStatus.RecorderStatusService2Soap")]
    internal interface RecorderStatusService2Soap {
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSRecorderStatus2/GetVersion", ReplyAction="*")]
        Calbevia.AxWrapper.RecorderStatus.GetVersionResponse GetVersion(Calbevia.AxWrapper.RecorderStatus.GetVersionRequest request);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://videoos.net/2/MeltaLioCSRecorderStatus2/GetVersion", ReplyAction="*")]
        System.IAsyncResult BeginGetVersion(Calbevia.AxWrapper.RecorderStatus.GetVersionRequest request, System.AsyncCallback callback, object asyncState);
        
        Calbevia.AxWrapper.RecorderStatus.GetVersionResponse EndGetVersion(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSRecorderStatus2/StartStatusSession", ReplyAction="*")]
        Calbevia.AxWrapper.RecorderStatus.StartStatusSessionResponse StartStatusSession(Calbevia.AxWrapper.RecorderStatus.StartStatusSessionRequest request);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://videoos.net/2/MeltaLioCSRecorderStatus2/StartStatusSession", ReplyAction="*")]
        System.IAsyncResult BeginStartStatusSession(Calbevia.AxWrapper.RecorderStatus.StartStatusSessionRequest request, System.AsyncCallback callback, object asyncState);
        
        Calbevia.AxWrapper.RecorderStatus.StartStatusSessionResponse EndStartStatusSession(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSRecorderStatus2/StopStatusSession", ReplyAction="*")]
        Calbevia.AxWrapper.RecorderStatus.StopStatusSessionResponse StopStatusSession(Calbevia.AxWrapper.RecorderStatus.StopStatusSessionRequest request);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://videoos.net/2/MeltaLioCSRecorderStatus2/StopStatusSession", ReplyAction="*")]
        System.IAsyncResult BeginStopStatusSession(Calbevia.AxWrapper.RecorderStatus.StopStatusSessionRequest request, System.AsyncCallback callback, object asyncState);
        
        Calbevia.AxWrapper.RecorderStatus.StopStatusSessionResponse EndStopStatusSession(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSRecorderStatus2/SubscribeEventStatus", ReplyAction="*")]
        Calbevia.AxWrapper.RecorderStatus.SubscribeEventStatusResponse SubscribeEventStatus(Calbevia.AxWrapper.RecorderStatus.SubscribeEventStatusRequest request);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://videoos.net/2/MeltaLioCSRecorderStatus2/SubscribeEventStatus", ReplyAction="*")]
        System.IAsyncResult BeginSubscribeEventStatus(Calbevia.AxWrapper.RecorderStatus.SubscribeEventStatusRequest request, System.AsyncCallback callback, object asyncState);
        
        Calbevia.AxWrapper.RecorderStatus.SubscribeEventStatusResponse EndSubscribeEventStatus(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSRecorderStatus2/SubscribeDeviceStatus", ReplyAction="*")]
        Calbevia.AxWrapper.RecorderStatus.SubscribeDeviceStatusResponse SubscribeDeviceStatus(Calbevia.AxWrapper.RecorderStatus.SubscribeDeviceStatusRequest request);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://videoos.net/2/MeltaLioCSRecorderStatus2/SubscribeDeviceStatus", ReplyAction="*")]
        System.IAsyncResult BeginSubscribeDeviceStatus(Calbevia.AxWrapper.RecorderStatus.SubscribeDeviceStatusRequest request, System.AsyncCallback callback, object asyncState);
        
        Calbevia.AxWrapper.RecorderStatus.SubscribeDeviceStatusResponse EndSubscribeDeviceStatus(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSRecorderStatus2/SubscribeConfigurationStatus", ReplyAction="*")]
        Calbevia.AxWrapper.RecorderStatus.SubscribeConfigurationStatusResponse SubscribeConfigurationStatus(Calbevia.AxWrapper.RecorderStatus.SubscribeConfigurationStatusRequest request);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://videoos.net/2/MeltaLioCSRecorderStatus2/SubscribeConfigurationStatus", ReplyAction="*")]
        System.IAsyncResult BeginSubscribeConfigurationStatus(Calbevia.AxWrapper.RecorderStatus.SubscribeConfigurationStatusRequest request, System.AsyncCallback callback, object asyncState);
        
        Calbevia.AxWrapper.RecorderStatus.SubscribeConfigurationStatusResponse EndSubscribeConfigurationStatus(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSRecorderStatus2/GetStatus", ReplyAction="*")]
        Calbevia.AxWrapper.RecorderStatus.GetStatusResponse GetStatus(Calbevia.AxWrapper.RecorderStatus.GetStatusRequest request);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://videoos.net/2/MeltaLioCSRecorderStatus2/GetStatus", ReplyAction="*")]
        System.IAsyncResult BeginGetStatus(Calbevia.AxWrapper.RecorderStatus.GetStatusRequest request, System.AsyncCallback callback, object asyncState);
        
        Calbevia.AxWrapper.RecorderStatus.GetStatusResponse EndGetStatus(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSRecorderStatus2/GetCurrentDeviceStatus", ReplyAction="*")]
        Calbevia.AxWrapper.RecorderStatus.GetCurrentDeviceStatusResponse GetCurrentDeviceStatus(Calbevia.AxWrapper.RecorderStatus.GetCurrentDeviceStatusRequest request);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://videoos.net/2/MeltaLioCSRecorderStatus2/GetCurrentDeviceStatus", ReplyAction="*")]
        System.IAsyncResult BeginGetCurrentDeviceStatus(Calbevia.AxWrapper.RecorderStatus.GetCurrentDeviceStatusRequest request, System.AsyncCallback callback, object asyncState);
        
        Calbevia.AxWrapper.RecorderStatus.GetCurrentDeviceStatusResponse EndGetCurrentDeviceStatus(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSRecorderStatus2/GetRecorderStatus", ReplyAction="*")]
        Calbevia.AxWrapper.RecorderStatus.GetRecorderStatusResponse GetRecorderStatus(Calbevia.AxWrapper.RecorderStatus.GetRecorderStatusRequest request);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://videoos.net/2/MeltaLioCSRecorderStatus2/GetRecorderStatus", ReplyAction="*")]
        System.IAsyncResult BeginGetRecorderStatus(Calbevia.AxWrapper.RecorderStatus.GetRecorderStatusRequest request, System.AsyncCallback callback, object asyncState);
        
        Calbevia.AxWrapper.RecorderStatus.GetRecorderStatusResponse EndGetRecorderStatus(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSRecorderStatus2/GetRecordingStorageStatus", ReplyAction="*")]
        Calbevia.AxWrapper.RecorderStatus.GetRecordingStorageStatusResponse GetRecordingStorageStatus(Calbevia.AxWrapper.RecorderStatus.GetRecordingStorageStatusRequest request);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://videoos.net/2/MeltaLioCSRecorderStatus2/GetRecordingStorageStatus", ReplyAction="*")]
        System.IAsyncResult BeginGetRecordingStorageStatus(Calbevia.AxWrapper.RecorderStatus.GetRecordingStorageStatusRequest request, System.AsyncCallback callback, object asyncState);
        
        Calbevia.AxWrapper.RecorderStatus.GetRecordingStorageStatusResponse EndGetRecordingStorageStatus(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSRecorderStatus2/GetArchiveStorageStatus", ReplyAction="*")]
        Calbevia.AxWrapper.RecorderStatus.GetArchiveStorageStatusResponse GetArchiveStorageStatus(Calbevia.AxWrapper.RecorderStatus.GetArchiveStorageStatusRequest request);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://videoos.net/2/MeltaLioCSRecorderStatus2/GetArchiveStorageStatus", ReplyAction="*")]
        System.IAsyncResult BeginGetArchiveStorageStatus(Calbevia.AxWrapper.RecorderStatus.GetArchiveStorageStatusRequest request, System.AsyncCallback callback, object asyncState);
        
        Calbevia.AxWrapper.RecorderStatus.GetArchiveStorageStatusResponse EndGetArchiveStorageStatus(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSRecorderStatus2/GetVideoDeviceStatistics", ReplyAction="*")]
        Calbevia.AxWrapper.RecorderStatus.GetVideoDeviceStatisticsResponse GetVideoDeviceStatistics(Calbevia.AxWrapper.RecorderStatus.GetVideoDeviceStatisticsRequest request);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://videoos.net/2/MeltaLioCSRecorderStatus2/GetVideoDeviceStatistics", ReplyAction="*")]
        System.IAsyncResult BeginGetVideoDeviceStatistics(Calbevia.AxWrapper.RecorderStatus.GetVideoDeviceStatisticsRequest request, System.AsyncCallback callback, object asyncState);
        
        Calbevia.AxWrapper.RecorderStatus.GetVideoDeviceStatisticsResponse EndGetVideoDeviceStatistics(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSRecorderStatus2/GetAudioDeviceStatistics", ReplyAction="*")]
        Calbevia.AxWrapper.RecorderStatus.GetAudioDeviceStatisticsResponse GetAudioDeviceStatistics(Calbevia.AxWrapper.RecorderStatus.GetAudioDeviceStatisticsRequest request);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://videoos.net/2/MeltaLioCSRecorderStatus2/GetAudioDeviceStatistics", ReplyAction="*")]
        System.IAsyncResult BeginGetAudioDeviceStatistics(Calbevia.AxWrapper.RecorderStatus.GetAudioDeviceStatisticsRequest request, System.AsyncCallback callback, object asyncState);
        
        Calbevia.AxWrapper.RecorderStatus.GetAudioDeviceStatisticsResponse EndGetAudioDeviceStatistics(System.IAsyncResult result);
    }
}
