namespace VideoOS.EventServer.Communication.Corporate
{
    using System.CodeDom.Compiler;
    using System.Xml.Serialization;
    using System;
    using System.ServiceModel;
    using System.Threading.Tasks;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="IOState", Namespace="http://videoos.net/2/MeltaLioCSRecorderStatus2")]
    public enum IOState {
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Activated,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Deactivated,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        NotAvailable,
        
        // The names the common cache's (264) status updater reads an input's or output's state by.
        Active = Activated,
        
        Inactive = Deactivated,
    }
    
    /// <summary>
    /// This class provides an interface for receiving status information which is collected by the VideoOS Event Server.
    /// Note that usage of specific methods in this interface may be restricted by assigned user rights.
    /// </summary>
    /// <remarks>This service interface is only for use by service consumers requiring integration against MeltaLio Corporate. For MeltaLio Expert, please use the Event class in the VideoOS.Platform assembly.</remarks>
    public interface IRecorderStatusService2Central
    {
        /// <summary>
        /// True if connection is established with host/host cluster
        /// </summary>
        bool Connected { get; }
        /// <summary>
        /// Start a Status session. The status monitoring session is used to
        /// subscribe to status information, such as device status, event status and hardware status.
        /// When all subscriptions for a given session has been setup, use GetStatus with status session ID
        /// and the timeout millisecondsTimeout to query for the actual status information.
        /// When an action has been performed on a subscribed device, i.e. pressing a video push button,
        /// the recording server event status service issues the server command 'PressVideoPushButton' and returns from GetStatus.
        /// All status is then polled from the recording server. At the end, a list of status information
        /// which has changed since the time out period, is returned from GetStatus.
        /// The status session is stopped with StopStatusSession.
        /// For more information and details about subscription, see SubscribeEventStatus, SubscribeDeviceStatus and SubscribeConfigurationStatus.
        /// </summary>
        /// <returns>Unique status session ID</returns>
        Guid StartStatusSession();
        
        /// <summary>
        /// Stop a Status session. The device will be unsubscribed from all active subscriptions 
        /// on the specified session. Use StartStatusSession to create a new session.
        /// </summary>
        /// <param name="sessionId">Unique status session ID</param>
        void StopStatusSession(Guid sessionId);
        
        /// <summary>
        /// Subscribe to status on a number of devices. To remove subscription, use empty list.
        /// Multiple calls to SubscribeDeviceStatus (with valid subscription on a device) within the same session
        /// results in reset (storing the set of changed events).
        /// </summary>
        /// <param name="sessionId">Unique status session ID</param>
        /// <param name="ids">Array of device ids.</param>
        void SubscribeDeviceStatus(Guid sessionId, Guid[] ids);
        
        /// <summary>
        /// SubscribeEventStatus
        /// </summary>
        /// <param name="sessionId">Unique status session ID</param>
        /// <param name="ids">Array of stateful event ids</param>
        void SubscribeEventStatus(Guid sessionId, Guid[] ids);

        /// <summary>
        /// SubscribeConfigurationStatus
        /// </summary>
        /// <param name="sessionId">Unique status session ID</param>
        /// <param name="subscribe">True if subscribe to configuration status</param>
        void SubscribeConfigurationStatus(Guid sessionId, bool subscribe);

        /// <summary>
        /// GetStatus.
        /// </summary>
        /// <param name="sessionId">Unique status session ID</param>
        /// <param name="millisecondsTimeout">sleep/wait time in milliseconds before returning</param>
        /// <returns>Status object describing the changes in the subscribed devices</returns>
        Status GetStatus(Guid sessionId, int millisecondsTimeout);

        /// <summary>
        /// Gets recording storage status
        /// </summary>
        StorageStatus[] GetRecordingStorageStatus();

        /// <summary>
        /// Gets archive storage status
        /// </summary>
        StorageStatus[] GetArchiveStorageStatus();

        /// <summary>
        /// Get video device statistics
        /// </summary>
        /// <param name="ids">Array of device ids</param>
        /// <returns>Video device statistics</returns>
        VideoDeviceStatistics[] GetVideoDeviceStatistics(Guid[] ids);

        /// <summary>
        /// Get audio device statistics
        /// </summary>
        /// <param name="ids">Array of device ids</param>
        /// <returns>Audio device statistics</returns>
        AudioDeviceStatistics[] GetAudioDeviceStatistics(Guid[] ids);
    }

    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(Namespace="http://videoos.net/2/MeltaLioCSRecorderStatus2", ConfigurationName="RecorderStatusService2Soap")]
    public interface RecorderStatusService2Soap
    {
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSRecorderStatus2/GetVersion", ReplyAction="*")]
        int GetVersion();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSRecorderStatus2/GetVersion", ReplyAction="*")]
        Task<int> GetVersionAsync();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSRecorderStatus2/StartStatusSession", ReplyAction="*")]
        StartStatusSessionResponse StartStatusSession(StartStatusSessionRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSRecorderStatus2/StartStatusSession", ReplyAction="*")]
        Task<StartStatusSessionResponse> StartStatusSessionAsync(StartStatusSessionRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSRecorderStatus2/StopStatusSession", ReplyAction="*")]
        StopStatusSessionResponse StopStatusSession(StopStatusSessionRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSRecorderStatus2/StopStatusSession", ReplyAction="*")]
        Task<StopStatusSessionResponse> StopStatusSessionAsync(StopStatusSessionRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSRecorderStatus2/SubscribeEventStatus", ReplyAction="*")]
        SubscribeEventStatusResponse SubscribeEventStatus(SubscribeEventStatusRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSRecorderStatus2/SubscribeEventStatus", ReplyAction="*")]
        Task<SubscribeEventStatusResponse> SubscribeEventStatusAsync(SubscribeEventStatusRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSRecorderStatus2/SubscribeDeviceStatus", ReplyAction="*")]
        SubscribeDeviceStatusResponse SubscribeDeviceStatus(SubscribeDeviceStatusRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSRecorderStatus2/SubscribeDeviceStatus", ReplyAction="*")]
        Task<SubscribeDeviceStatusResponse> SubscribeDeviceStatusAsync(SubscribeDeviceStatusRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSRecorderStatus2/SubscribeHardwareStatus", ReplyAction="*")]
        SubscribeHardwareStatusResponse SubscribeHardwareStatus(SubscribeHardwareStatusRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSRecorderStatus2/SubscribeHardwareStatus", ReplyAction="*")]
        Task<SubscribeHardwareStatusResponse> SubscribeHardwareStatusAsync(SubscribeHardwareStatusRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSRecorderStatus2/SubscribeConfigurationStatus", ReplyAction="*")]
        SubscribeConfigurationStatusResponse SubscribeConfigurationStatus(SubscribeConfigurationStatusRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSRecorderStatus2/SubscribeConfigurationStatus", ReplyAction="*")]
        Task<SubscribeConfigurationStatusResponse> SubscribeConfigurationStatusAsync(SubscribeConfigurationStatusRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSRecorderStatus2/GetStatus", ReplyAction="*")]
        GetStatusResponse GetStatus(GetStatusRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSRecorderStatus2/GetStatus", ReplyAction="*")]
        Task<GetStatusResponse> GetStatusAsync(GetStatusRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSRecorderStatus2/GetCurrentDeviceStatus", ReplyAction="*")]
        GetCurrentDeviceStatusResponse GetCurrentDeviceStatus(GetCurrentDeviceStatusRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSRecorderStatus2/GetCurrentDeviceStatus", ReplyAction="*")]
        Task<GetCurrentDeviceStatusResponse> GetCurrentDeviceStatusAsync(GetCurrentDeviceStatusRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSRecorderStatus2/GetCurrentHardwareStatus", ReplyAction="*")]
        GetCurrentHardwareStatusResponse GetCurrentHardwareStatus(GetCurrentHardwareStatusRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSRecorderStatus2/GetCurrentHardwareStatus", ReplyAction="*")]
        Task<GetCurrentHardwareStatusResponse> GetCurrentHardwareStatusAsync(GetCurrentHardwareStatusRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSRecorderStatus2/GetRecorderStatus", ReplyAction="*")]
        GetRecorderStatusResponse GetRecorderStatus(GetRecorderStatusRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSRecorderStatus2/GetRecorderStatus", ReplyAction="*")]
        Task<GetRecorderStatusResponse> GetRecorderStatusAsync(GetRecorderStatusRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSRecorderStatus2/GetRecordingStorageStatus", ReplyAction="*")]
        GetRecordingStorageStatusResponse GetRecordingStorageStatus(GetRecordingStorageStatusRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSRecorderStatus2/GetRecordingStorageStatus", ReplyAction="*")]
        Task<GetRecordingStorageStatusResponse> GetRecordingStorageStatusAsync(GetRecordingStorageStatusRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSRecorderStatus2/GetArchiveStorageStatus", ReplyAction="*")]
        GetArchiveStorageStatusResponse GetArchiveStorageStatus(GetArchiveStorageStatusRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSRecorderStatus2/GetArchiveStorageStatus", ReplyAction="*")]
        Task<GetArchiveStorageStatusResponse> GetArchiveStorageStatusAsync(GetArchiveStorageStatusRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSRecorderStatus2/GetVideoDeviceStatistics", ReplyAction="*")]
        GetVideoDeviceStatisticsResponse GetVideoDeviceStatistics(GetVideoDeviceStatisticsRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSRecorderStatus2/GetVideoDeviceStatistics", ReplyAction="*")]
        Task<GetVideoDeviceStatisticsResponse> GetVideoDeviceStatisticsAsync(GetVideoDeviceStatisticsRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSRecorderStatus2/GetAudioDeviceStatistics", ReplyAction="*")]
        GetAudioDeviceStatisticsResponse GetAudioDeviceStatistics(GetAudioDeviceStatisticsRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSRecorderStatus2/GetAudioDeviceStatistics", ReplyAction="*")]
        Task<GetAudioDeviceStatisticsResponse> GetAudioDeviceStatisticsAsync(GetAudioDeviceStatisticsRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSRecorderStatus2/GetMetadataDeviceStatistics", ReplyAction="*")]
        GetMetadataDeviceStatisticsResponse GetMetadataDeviceStatistics(GetMetadataDeviceStatisticsRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSRecorderStatus2/GetMetadataDeviceStatistics", ReplyAction="*")]
        Task<GetMetadataDeviceStatisticsResponse> GetMetadataDeviceStatisticsAsync(GetMetadataDeviceStatisticsRequest request);
    }
}
