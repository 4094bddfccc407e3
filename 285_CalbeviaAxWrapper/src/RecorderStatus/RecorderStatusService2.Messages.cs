// The message contracts of the recorder status service reference: each operation's fields as the SDK's
// client of the same contract (VideoOS.Platform.SDK.Proxy.Status2.Net) sends and reads them; its data types are used.
// Nothing here calls the recorder, storage and statistics operations, and no client of them is in the tree:
// their requests carry the token (and device ids), their responses no result member.
using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.ServiceModel;
using VideoOS.Platform.SDK.Proxy.Status2.Net;

namespace Calbevia.AxWrapper.RecorderStatus
{
    [DebuggerStepThroughAttribute()]
    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [MessageContractAttribute(WrapperName = "GetVersion", WrapperNamespace = "http://videoos.net/2/MeltaLioCSRecorderStatus2", IsWrapped = true)]
    internal class GetVersionRequest {
        
        public GetVersionRequest() {
        }
    }

    [DebuggerStepThroughAttribute()]
    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [MessageContractAttribute(WrapperName = "GetVersionResponse", WrapperNamespace = "http://videoos.net/2/MeltaLioCSRecorderStatus2", IsWrapped = true)]
    internal class GetVersionResponse {
        
        [MessageBodyMemberAttribute(Namespace = "http://videoos.net/2/MeltaLioCSRecorderStatus2", Order = 0)]
        public int GetVersionResult;
        
        public GetVersionResponse() {
        }
        
        public GetVersionResponse(int GetVersionResult) {
            this.GetVersionResult = GetVersionResult;
        }
    }

    [DebuggerStepThroughAttribute()]
    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    internal class GetVersionCompletedEventArgs : AsyncCompletedEventArgs {
        
        private object[] results;
        
        public GetVersionCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public GetVersionResponse Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((GetVersionResponse)(this.results[0]));
            }
        }
    }

    [DebuggerStepThroughAttribute()]
    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [MessageContractAttribute(WrapperName = "StartStatusSession", WrapperNamespace = "http://videoos.net/2/MeltaLioCSRecorderStatus2", IsWrapped = true)]
    internal class StartStatusSessionRequest {
        
        [MessageBodyMemberAttribute(Namespace = "http://videoos.net/2/MeltaLioCSRecorderStatus2", Order = 0)]
        public string token;
        
        public StartStatusSessionRequest() {
        }
        
        public StartStatusSessionRequest(string token) {
            this.token = token;
        }
    }

    [DebuggerStepThroughAttribute()]
    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [MessageContractAttribute(WrapperName = "StartStatusSessionResponse", WrapperNamespace = "http://videoos.net/2/MeltaLioCSRecorderStatus2", IsWrapped = true)]
    internal class StartStatusSessionResponse {
        
        [MessageBodyMemberAttribute(Namespace = "http://videoos.net/2/MeltaLioCSRecorderStatus2", Order = 0)]
        public Guid StartStatusSessionResult;
        
        public StartStatusSessionResponse() {
        }
        
        public StartStatusSessionResponse(Guid StartStatusSessionResult) {
            this.StartStatusSessionResult = StartStatusSessionResult;
        }
    }

    [DebuggerStepThroughAttribute()]
    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    internal class StartStatusSessionCompletedEventArgs : AsyncCompletedEventArgs {
        
        private object[] results;
        
        public StartStatusSessionCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public StartStatusSessionResponse Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((StartStatusSessionResponse)(this.results[0]));
            }
        }
    }

    [DebuggerStepThroughAttribute()]
    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [MessageContractAttribute(WrapperName = "StopStatusSession", WrapperNamespace = "http://videoos.net/2/MeltaLioCSRecorderStatus2", IsWrapped = true)]
    internal class StopStatusSessionRequest {
        
        [MessageBodyMemberAttribute(Namespace = "http://videoos.net/2/MeltaLioCSRecorderStatus2", Order = 0)]
        public string token;
        
        [MessageBodyMemberAttribute(Namespace = "http://videoos.net/2/MeltaLioCSRecorderStatus2", Order = 1)]
        public Guid statusSessionId;
        
        public StopStatusSessionRequest() {
        }
        
        public StopStatusSessionRequest(string token, Guid statusSessionId) {
            this.token = token;
            this.statusSessionId = statusSessionId;
        }
    }

    [DebuggerStepThroughAttribute()]
    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [MessageContractAttribute(WrapperName = "StopStatusSessionResponse", WrapperNamespace = "http://videoos.net/2/MeltaLioCSRecorderStatus2", IsWrapped = true)]
    internal class StopStatusSessionResponse {
        
        public StopStatusSessionResponse() {
        }
    }

    [DebuggerStepThroughAttribute()]
    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    internal class StopStatusSessionCompletedEventArgs : AsyncCompletedEventArgs {
        
        private object[] results;
        
        public StopStatusSessionCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public StopStatusSessionResponse Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((StopStatusSessionResponse)(this.results[0]));
            }
        }
    }

    [DebuggerStepThroughAttribute()]
    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [MessageContractAttribute(WrapperName = "SubscribeEventStatus", WrapperNamespace = "http://videoos.net/2/MeltaLioCSRecorderStatus2", IsWrapped = true)]
    internal class SubscribeEventStatusRequest {
        
        [MessageBodyMemberAttribute(Namespace = "http://videoos.net/2/MeltaLioCSRecorderStatus2", Order = 0)]
        public string token;
        
        [MessageBodyMemberAttribute(Namespace = "http://videoos.net/2/MeltaLioCSRecorderStatus2", Order = 1)]
        public Guid statusSessionId;
        
        [MessageBodyMemberAttribute(Namespace = "http://videoos.net/2/MeltaLioCSRecorderStatus2", Order = 2)]
        public ArrayOfGuid eventIds;
        
        public SubscribeEventStatusRequest() {
        }
        
        public SubscribeEventStatusRequest(string token, Guid statusSessionId, ArrayOfGuid eventIds) {
            this.token = token;
            this.statusSessionId = statusSessionId;
            this.eventIds = eventIds;
        }
    }

    [DebuggerStepThroughAttribute()]
    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [MessageContractAttribute(WrapperName = "SubscribeEventStatusResponse", WrapperNamespace = "http://videoos.net/2/MeltaLioCSRecorderStatus2", IsWrapped = true)]
    internal class SubscribeEventStatusResponse {
        
        public SubscribeEventStatusResponse() {
        }
    }

    [DebuggerStepThroughAttribute()]
    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    internal class SubscribeEventStatusCompletedEventArgs : AsyncCompletedEventArgs {
        
        private object[] results;
        
        public SubscribeEventStatusCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public SubscribeEventStatusResponse Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((SubscribeEventStatusResponse)(this.results[0]));
            }
        }
    }

    [DebuggerStepThroughAttribute()]
    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [MessageContractAttribute(WrapperName = "SubscribeDeviceStatus", WrapperNamespace = "http://videoos.net/2/MeltaLioCSRecorderStatus2", IsWrapped = true)]
    internal class SubscribeDeviceStatusRequest {
        
        [MessageBodyMemberAttribute(Namespace = "http://videoos.net/2/MeltaLioCSRecorderStatus2", Order = 0)]
        public string token;
        
        [MessageBodyMemberAttribute(Namespace = "http://videoos.net/2/MeltaLioCSRecorderStatus2", Order = 1)]
        public Guid statusSessionId;
        
        [MessageBodyMemberAttribute(Namespace = "http://videoos.net/2/MeltaLioCSRecorderStatus2", Order = 2)]
        public ArrayOfGuid deviceIds;
        
        public SubscribeDeviceStatusRequest() {
        }
        
        public SubscribeDeviceStatusRequest(string token, Guid statusSessionId, ArrayOfGuid deviceIds) {
            this.token = token;
            this.statusSessionId = statusSessionId;
            this.deviceIds = deviceIds;
        }
    }

    [DebuggerStepThroughAttribute()]
    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [MessageContractAttribute(WrapperName = "SubscribeDeviceStatusResponse", WrapperNamespace = "http://videoos.net/2/MeltaLioCSRecorderStatus2", IsWrapped = true)]
    internal class SubscribeDeviceStatusResponse {
        
        public SubscribeDeviceStatusResponse() {
        }
    }

    [DebuggerStepThroughAttribute()]
    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    internal class SubscribeDeviceStatusCompletedEventArgs : AsyncCompletedEventArgs {
        
        private object[] results;
        
        public SubscribeDeviceStatusCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public SubscribeDeviceStatusResponse Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((SubscribeDeviceStatusResponse)(this.results[0]));
            }
        }
    }

    [DebuggerStepThroughAttribute()]
    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [MessageContractAttribute(WrapperName = "SubscribeConfigurationStatus", WrapperNamespace = "http://videoos.net/2/MeltaLioCSRecorderStatus2", IsWrapped = true)]
    internal class SubscribeConfigurationStatusRequest {
        
        [MessageBodyMemberAttribute(Namespace = "http://videoos.net/2/MeltaLioCSRecorderStatus2", Order = 0)]
        public string token;
        
        [MessageBodyMemberAttribute(Namespace = "http://videoos.net/2/MeltaLioCSRecorderStatus2", Order = 1)]
        public Guid statusSessionId;
        
        [MessageBodyMemberAttribute(Namespace = "http://videoos.net/2/MeltaLioCSRecorderStatus2", Order = 2)]
        public bool subscribe;
        
        public SubscribeConfigurationStatusRequest() {
        }
        
        public SubscribeConfigurationStatusRequest(string token, Guid statusSessionId, bool subscribe) {
            this.token = token;
            this.statusSessionId = statusSessionId;
            this.subscribe = subscribe;
        }
    }

    [DebuggerStepThroughAttribute()]
    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [MessageContractAttribute(WrapperName = "SubscribeConfigurationStatusResponse", WrapperNamespace = "http://videoos.net/2/MeltaLioCSRecorderStatus2", IsWrapped = true)]
    internal class SubscribeConfigurationStatusResponse {
        
        public SubscribeConfigurationStatusResponse() {
        }
    }

    [DebuggerStepThroughAttribute()]
    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    internal class SubscribeConfigurationStatusCompletedEventArgs : AsyncCompletedEventArgs {
        
        private object[] results;
        
        public SubscribeConfigurationStatusCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public SubscribeConfigurationStatusResponse Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((SubscribeConfigurationStatusResponse)(this.results[0]));
            }
        }
    }

    [DebuggerStepThroughAttribute()]
    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [MessageContractAttribute(WrapperName = "GetStatus", WrapperNamespace = "http://videoos.net/2/MeltaLioCSRecorderStatus2", IsWrapped = true)]
    internal class GetStatusRequest {
        
        [MessageBodyMemberAttribute(Namespace = "http://videoos.net/2/MeltaLioCSRecorderStatus2", Order = 0)]
        public string token;
        
        [MessageBodyMemberAttribute(Namespace = "http://videoos.net/2/MeltaLioCSRecorderStatus2", Order = 1)]
        public Guid statusSessionId;
        
        [MessageBodyMemberAttribute(Namespace = "http://videoos.net/2/MeltaLioCSRecorderStatus2", Order = 2)]
        public int millisecondsTimeout;
        
        public GetStatusRequest() {
        }
        
        public GetStatusRequest(string token, Guid statusSessionId, int millisecondsTimeout) {
            this.token = token;
            this.statusSessionId = statusSessionId;
            this.millisecondsTimeout = millisecondsTimeout;
        }
    }

    [DebuggerStepThroughAttribute()]
    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [MessageContractAttribute(WrapperName = "GetStatusResponse", WrapperNamespace = "http://videoos.net/2/MeltaLioCSRecorderStatus2", IsWrapped = true)]
    internal class GetStatusResponse {
        
        [MessageBodyMemberAttribute(Namespace = "http://videoos.net/2/MeltaLioCSRecorderStatus2", Order = 0)]
        public Status GetStatusResult;
        
        public GetStatusResponse() {
        }
        
        public GetStatusResponse(Status GetStatusResult) {
            this.GetStatusResult = GetStatusResult;
        }
    }

    [DebuggerStepThroughAttribute()]
    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    internal class GetStatusCompletedEventArgs : AsyncCompletedEventArgs {
        
        private object[] results;
        
        public GetStatusCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public GetStatusResponse Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((GetStatusResponse)(this.results[0]));
            }
        }
    }

    [DebuggerStepThroughAttribute()]
    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [MessageContractAttribute(WrapperName = "GetCurrentDeviceStatus", WrapperNamespace = "http://videoos.net/2/MeltaLioCSRecorderStatus2", IsWrapped = true)]
    internal class GetCurrentDeviceStatusRequest {
        
        [MessageBodyMemberAttribute(Namespace = "http://videoos.net/2/MeltaLioCSRecorderStatus2", Order = 0)]
        public string token;
        
        [MessageBodyMemberAttribute(Namespace = "http://videoos.net/2/MeltaLioCSRecorderStatus2", Order = 1)]
        public System.Guid[] deviceIds;
        
        public GetCurrentDeviceStatusRequest() {
        }
        
        public GetCurrentDeviceStatusRequest(string token, System.Guid[] deviceIds) {
            this.token = token;
            this.deviceIds = deviceIds;
        }
    }

    [DebuggerStepThroughAttribute()]
    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [MessageContractAttribute(WrapperName = "GetCurrentDeviceStatusResponse", WrapperNamespace = "http://videoos.net/2/MeltaLioCSRecorderStatus2", IsWrapped = true)]
    internal class GetCurrentDeviceStatusResponse {
        
        [MessageBodyMemberAttribute(Namespace = "http://videoos.net/2/MeltaLioCSRecorderStatus2", Order = 0)]
        public Status GetCurrentDeviceStatusResult;
        
        public GetCurrentDeviceStatusResponse() {
        }
        
        public GetCurrentDeviceStatusResponse(Status GetCurrentDeviceStatusResult) {
            this.GetCurrentDeviceStatusResult = GetCurrentDeviceStatusResult;
        }
    }

    [DebuggerStepThroughAttribute()]
    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    internal class GetCurrentDeviceStatusCompletedEventArgs : AsyncCompletedEventArgs {
        
        private object[] results;
        
        public GetCurrentDeviceStatusCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public GetCurrentDeviceStatusResponse Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((GetCurrentDeviceStatusResponse)(this.results[0]));
            }
        }
    }

    [DebuggerStepThroughAttribute()]
    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [MessageContractAttribute(WrapperName = "GetRecorderStatus", WrapperNamespace = "http://videoos.net/2/MeltaLioCSRecorderStatus2", IsWrapped = true)]
    internal class GetRecorderStatusRequest {
        
        [MessageBodyMemberAttribute(Namespace = "http://videoos.net/2/MeltaLioCSRecorderStatus2", Order = 0)]
        public string token;
        
        public GetRecorderStatusRequest() {
        }
        
        public GetRecorderStatusRequest(string token) {
            this.token = token;
        }
    }

    [DebuggerStepThroughAttribute()]
    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [MessageContractAttribute(WrapperName = "GetRecorderStatusResponse", WrapperNamespace = "http://videoos.net/2/MeltaLioCSRecorderStatus2", IsWrapped = true)]
    internal class GetRecorderStatusResponse {
        
        public GetRecorderStatusResponse() {
        }
    }

    [DebuggerStepThroughAttribute()]
    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    internal class GetRecorderStatusCompletedEventArgs : AsyncCompletedEventArgs {
        
        private object[] results;
        
        public GetRecorderStatusCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public GetRecorderStatusResponse Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((GetRecorderStatusResponse)(this.results[0]));
            }
        }
    }

    [DebuggerStepThroughAttribute()]
    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [MessageContractAttribute(WrapperName = "GetRecordingStorageStatus", WrapperNamespace = "http://videoos.net/2/MeltaLioCSRecorderStatus2", IsWrapped = true)]
    internal class GetRecordingStorageStatusRequest {
        
        [MessageBodyMemberAttribute(Namespace = "http://videoos.net/2/MeltaLioCSRecorderStatus2", Order = 0)]
        public string token;
        
        public GetRecordingStorageStatusRequest() {
        }
        
        public GetRecordingStorageStatusRequest(string token) {
            this.token = token;
        }
    }

    [DebuggerStepThroughAttribute()]
    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [MessageContractAttribute(WrapperName = "GetRecordingStorageStatusResponse", WrapperNamespace = "http://videoos.net/2/MeltaLioCSRecorderStatus2", IsWrapped = true)]
    internal class GetRecordingStorageStatusResponse {
        
        public GetRecordingStorageStatusResponse() {
        }
    }

    [DebuggerStepThroughAttribute()]
    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    internal class GetRecordingStorageStatusCompletedEventArgs : AsyncCompletedEventArgs {
        
        private object[] results;
        
        public GetRecordingStorageStatusCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public GetRecordingStorageStatusResponse Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((GetRecordingStorageStatusResponse)(this.results[0]));
            }
        }
    }

    [DebuggerStepThroughAttribute()]
    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [MessageContractAttribute(WrapperName = "GetArchiveStorageStatus", WrapperNamespace = "http://videoos.net/2/MeltaLioCSRecorderStatus2", IsWrapped = true)]
    internal class GetArchiveStorageStatusRequest {
        
        [MessageBodyMemberAttribute(Namespace = "http://videoos.net/2/MeltaLioCSRecorderStatus2", Order = 0)]
        public string token;
        
        public GetArchiveStorageStatusRequest() {
        }
        
        public GetArchiveStorageStatusRequest(string token) {
            this.token = token;
        }
    }

    [DebuggerStepThroughAttribute()]
    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [MessageContractAttribute(WrapperName = "GetArchiveStorageStatusResponse", WrapperNamespace = "http://videoos.net/2/MeltaLioCSRecorderStatus2", IsWrapped = true)]
    internal class GetArchiveStorageStatusResponse {
        
        public GetArchiveStorageStatusResponse() {
        }
    }

    [DebuggerStepThroughAttribute()]
    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    internal class GetArchiveStorageStatusCompletedEventArgs : AsyncCompletedEventArgs {
        
        private object[] results;
        
        public GetArchiveStorageStatusCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public GetArchiveStorageStatusResponse Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((GetArchiveStorageStatusResponse)(this.results[0]));
            }
        }
    }

    [DebuggerStepThroughAttribute()]
    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [MessageContractAttribute(WrapperName = "GetVideoDeviceStatistics", WrapperNamespace = "http://videoos.net/2/MeltaLioCSRecorderStatus2", IsWrapped = true)]
    internal class GetVideoDeviceStatisticsRequest {
        
        [MessageBodyMemberAttribute(Namespace = "http://videoos.net/2/MeltaLioCSRecorderStatus2", Order = 0)]
        public string token;
        
        [MessageBodyMemberAttribute(Namespace = "http://videoos.net/2/MeltaLioCSRecorderStatus2", Order = 1)]
        public System.Guid[] deviceIds;
        
        public GetVideoDeviceStatisticsRequest() {
        }
        
        public GetVideoDeviceStatisticsRequest(string token, System.Guid[] deviceIds) {
            this.token = token;
            this.deviceIds = deviceIds;
        }
    }

    [DebuggerStepThroughAttribute()]
    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [MessageContractAttribute(WrapperName = "GetVideoDeviceStatisticsResponse", WrapperNamespace = "http://videoos.net/2/MeltaLioCSRecorderStatus2", IsWrapped = true)]
    internal class GetVideoDeviceStatisticsResponse {
        
        public GetVideoDeviceStatisticsResponse() {
        }
    }

    [DebuggerStepThroughAttribute()]
    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    internal class GetVideoDeviceStatisticsCompletedEventArgs : AsyncCompletedEventArgs {
        
        private object[] results;
        
        public GetVideoDeviceStatisticsCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public GetVideoDeviceStatisticsResponse Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((GetVideoDeviceStatisticsResponse)(this.results[0]));
            }
        }
    }

    [DebuggerStepThroughAttribute()]
    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [MessageContractAttribute(WrapperName = "GetAudioDeviceStatistics", WrapperNamespace = "http://videoos.net/2/MeltaLioCSRecorderStatus2", IsWrapped = true)]
    internal class GetAudioDeviceStatisticsRequest {
        
        [MessageBodyMemberAttribute(Namespace = "http://videoos.net/2/MeltaLioCSRecorderStatus2", Order = 0)]
        public string token;
        
        [MessageBodyMemberAttribute(Namespace = "http://videoos.net/2/MeltaLioCSRecorderStatus2", Order = 1)]
        public System.Guid[] deviceIds;
        
        public GetAudioDeviceStatisticsRequest() {
        }
        
        public GetAudioDeviceStatisticsRequest(string token, System.Guid[] deviceIds) {
            this.token = token;
            this.deviceIds = deviceIds;
        }
    }

    [DebuggerStepThroughAttribute()]
    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [MessageContractAttribute(WrapperName = "GetAudioDeviceStatisticsResponse", WrapperNamespace = "http://videoos.net/2/MeltaLioCSRecorderStatus2", IsWrapped = true)]
    internal class GetAudioDeviceStatisticsResponse {
        
        public GetAudioDeviceStatisticsResponse() {
        }
    }

    [DebuggerStepThroughAttribute()]
    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    internal class GetAudioDeviceStatisticsCompletedEventArgs : AsyncCompletedEventArgs {
        
        private object[] results;
        
        public GetAudioDeviceStatisticsCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public GetAudioDeviceStatisticsResponse Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((GetAudioDeviceStatisticsResponse)(this.results[0]));
            }
        }
    }
}
