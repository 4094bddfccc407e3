namespace Calbevia.AxWrapper.RecorderStatus {


    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    internal class RecorderStatusService2SoapClient : System.ServiceModel.ClientBase<RecorderStatusService2Soap>, RecorderStatusService2Soap {
        
        private System.ServiceModel.ClientBase<RecorderStatusService2Soap>.BeginOperationDelegate onBeginGetVersionDelegate;
        
        private System.ServiceModel.ClientBase<RecorderStatusService2Soap>.EndOperationDelegate onEndGetVersionDelegate;
        
        private System.Threading.SendOrPostCallback onGetVersionCompletedDelegate;
        
        private System.ServiceModel.ClientBase<RecorderStatusService2Soap>.BeginOperationDelegate onBeginStartStatusSessionDelegate;
        
        private System.ServiceModel.ClientBase<RecorderStatusService2Soap>.EndOperationDelegate onEndStartStatusSessionDelegate;
        
        private System.Threading.SendOrPostCallback onStartStatusSessionCompletedDelegate;
        
        private System.ServiceModel.ClientBase<RecorderStatusService2Soap>.BeginOperationDelegate onBeginStopStatusSessionDelegate;
        
        private System.ServiceModel.ClientBase<RecorderStatusService2Soap>.EndOperationDelegate onEndStopStatusSessionDelegate;
        
        private System.Threading.SendOrPostCallback onStopStatusSessionCompletedDelegate;
        
        private System.ServiceModel.ClientBase<RecorderStatusService2Soap>.BeginOperationDelegate onBeginSubscribeEventStatusDelegate;
        
        private System.ServiceModel.ClientBase<RecorderStatusService2Soap>.EndOperationDelegate onEndSubscribeEventStatusDelegate;
        
        private System.Threading.SendOrPostCallback onSubscribeEventStatusCompletedDelegate;
        
        private System.ServiceModel.ClientBase<RecorderStatusService2Soap>.BeginOperationDelegate onBeginSubscribeDeviceStatusDelegate;
        
        private System.ServiceModel.ClientBase<RecorderStatusService2Soap>.EndOperationDelegate onEndSubscribeDeviceStatusDelegate;
        
        private System.Threading.SendOrPostCallback onSubscribeDeviceStatusCompletedDelegate;
        
        private System.ServiceModel.ClientBase<RecorderStatusService2Soap>.BeginOperationDelegate onBeginSubscribeConfigurationStatusDelegate;
        
        private System.ServiceModel.ClientBase<RecorderStatusService2Soap>.EndOperationDelegate onEndSubscribeConfigurationStatusDelegate;
        
        private System.Threading.SendOrPostCallback onSubscribeConfigurationStatusCompletedDelegate;
        
        private System.ServiceModel.ClientBase<RecorderStatusService2Soap>.BeginOperationDelegate onBeginGetStatusDelegate;
        
        private System.ServiceModel.ClientBase<RecorderStatusService2Soap>.EndOperationDelegate onEndGetStatusDelegate;
        
        private System.Threading.SendOrPostCallback onGetStatusCompletedDelegate;
        
        private System.ServiceModel.ClientBase<RecorderStatusService2Soap>.BeginOperationDelegate onBeginGetCurrentDeviceStatusDelegate;
        
        private System.ServiceModel.ClientBase<RecorderStatusService2Soap>.EndOperationDelegate onEndGetCurrentDeviceStatusDelegate;
        
        private System.Threading.SendOrPostCallback onGetCurrentDeviceStatusCompletedDelegate;
        
        private System.ServiceModel.ClientBase<RecorderStatusService2Soap>.BeginOperationDelegate onBeginGetRecorderStatusDelegate;
        
        private System.ServiceModel.ClientBase<RecorderStatusService2Soap>.EndOperationDelegate onEndGetRecorderStatusDelegate;
        
        private System.Threading.SendOrPostCallback onGetRecorderStatusCompletedDelegate;
        
        private System.ServiceModel.ClientBase<RecorderStatusService2Soap>.BeginOperationDelegate onBeginGetRecordingStorageStatusDelegate;
        
        private System.ServiceModel.ClientBase<RecorderStatusService2Soap>.EndOperationDelegate onEndGetRecordingStorageStatusDelegate;
        
        private System.Threading.SendOrPostCallback onGetRecordingStorageStatusCompletedDelegate;
        
        private System.ServiceModel.ClientBase<RecorderStatusService2Soap>.BeginOperationDelegate onBeginGetArchiveStorageStatusDelegate;
        
        private System.ServiceModel.ClientBase<RecorderStatusService2Soap>.EndOperationDelegate onEndGetArchiveStorageStatusDelegate;
        
        private System.Threading.SendOrPostCallback onGetArchiveStorageStatusCompletedDelegate;
        
        private System.ServiceModel.ClientBase<RecorderStatusService2Soap>.BeginOperationDelegate onBeginGetVideoDeviceStatisticsDelegate;
        
        private System.ServiceModel.ClientBase<RecorderStatusService2Soap>.EndOperationDelegate onEndGetVideoDeviceStatisticsDelegate;
        
        private System.Threading.SendOrPostCallback onGetVideoDeviceStatisticsCompletedDelegate;
        
        private System.ServiceModel.ClientBase<RecorderStatusService2Soap>.BeginOperationDelegate onBeginGetAudioDeviceStatisticsDelegate;
        
        private System.ServiceModel.ClientBase<RecorderStatusService2Soap>.EndOperationDelegate onEndGetAudioDeviceStatisticsDelegate;
        
        private System.Threading.SendOrPostCallback onGetAudioDeviceStatisticsCompletedDelegate;
        
        public RecorderStatusService2SoapClient() {
        }
        
        public RecorderStatusService2SoapClient(string endpointConfigurationName) : 
                base(endpointConfigurationName) {
        }
        
        public RecorderStatusService2SoapClient(string endpointConfigurationName, string remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public RecorderStatusService2SoapClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public RecorderStatusService2SoapClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress) {
        }
        
        public event System.EventHandler<GetVersionCompletedEventArgs> GetVersionCompleted;
        
        public event System.EventHandler<StartStatusSessionCompletedEventArgs> StartStatusSessionCompleted;
        
        public event System.EventHandler<StopStatusSessionCompletedEventArgs> StopStatusSessionCompleted;
        
        public event System.EventHandler<SubscribeEventStatusCompletedEventArgs> SubscribeEventStatusCompleted;
        
        public event System.EventHandler<SubscribeDeviceStatusCompletedEventArgs> SubscribeDeviceStatusCompleted;
        
        public event System.EventHandler<SubscribeConfigurationStatusCompletedEventArgs> SubscribeConfigurationStatusCompleted;
        
        public event System.EventHandler<GetStatusCompletedEventArgs> GetStatusCompleted;
        
        public event System.EventHandler<GetCurrentDeviceStatusCompletedEventArgs> GetCurrentDeviceStatusCompleted;
        
        public event System.EventHandler<GetRecorderStatusCompletedEventArgs> GetRecorderStatusCompleted;
        
        public event System.EventHandler<GetRecordingStorageStatusCompletedEventArgs> GetRecordingStorageStatusCompleted;
        
        public event System.EventHandler<GetArchiveStorageStatusCompletedEventArgs> GetArchiveStorageStatusCompleted;
        
        public event System.EventHandler<GetVideoDeviceStatisticsCompletedEventArgs> GetVideoDeviceStatisticsCompleted;
        
        public event System.EventHandler<GetAudioDeviceStatisticsCompletedEventArgs> GetAudioDeviceStatisticsCompleted;
        
        public GetVersionResponse GetVersion(GetVersionRequest request) {
            return base.Channel.GetVersion(request);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginGetVersion(GetVersionRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetVersion(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public GetVersionResponse EndGetVersion(System.IAsyncResult result) {
            return base.Channel.EndGetVersion(result);
        }
        
        private System.IAsyncResult OnBeginGetVersion(object[] inValues, System.AsyncCallback callback, object asyncState) {
            GetVersionRequest inValue = ((GetVersionRequest)(inValues[0]));
            return this.BeginGetVersion(inValue, callback, asyncState);
        }
        
        private object[] OnEndGetVersion(System.IAsyncResult result) {
            GetVersionResponse retVal = this.EndGetVersion(result);
            return new object[] {
                    retVal};
        }
        
        private void OnGetVersionCompleted(object state) {
            if ((this.GetVersionCompleted != null)) {
                System.ServiceModel.ClientBase<RecorderStatusService2Soap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<RecorderStatusService2Soap>.InvokeAsyncCompletedEventArgs)(state));
                this.GetVersionCompleted(this, new GetVersionCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void GetVersionAsync(GetVersionRequest request) {
            this.GetVersionAsync(request, null);
        }
        
        public void GetVersionAsync(GetVersionRequest request, object userState) {
            if ((this.onBeginGetVersionDelegate == null)) {
                this.onBeginGetVersionDelegate = new System.ServiceModel.ClientBase<RecorderStatusService2Soap>.BeginOperationDelegate(this.OnBeginGetVersion);
            }
            if ((this.onEndGetVersionDelegate == null)) {
                this.onEndGetVersionDelegate = new System.ServiceModel.ClientBase<RecorderStatusService2Soap>.EndOperationDelegate(this.OnEndGetVersion);
            }
            if ((this.onGetVersionCompletedDelegate == null)) {
                this.onGetVersionCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetVersionCompleted);
            }
            base.InvokeAsync(this.onBeginGetVersionDelegate, new object[] {
                        request}, this.onEndGetVersionDelegate, this.onGetVersionCompletedDelegate, userState);
        }
        
        public StartStatusSessionResponse StartStatusSession(StartStatusSessionRequest request) {
            return base.Channel.StartStatusSession(request);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginStartStatusSession(StartStatusSessionRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginStartStatusSession(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public StartStatusSessionResponse EndStartStatusSession(System.IAsyncResult result) {
            return base.Channel.EndStartStatusSession(result);
        }
        
        private System.IAsyncResult OnBeginStartStatusSession(object[] inValues, System.AsyncCallback callback, object asyncState) {
            StartStatusSessionRequest inValue = ((StartStatusSessionRequest)(inValues[0]));
            return this.BeginStartStatusSession(inValue, callback, asyncState);
        }
        
        private object[] OnEndStartStatusSession(System.IAsyncResult result) {
            StartStatusSessionResponse retVal = this.EndStartStatusSession(result);
            return new object[] {
                    retVal};
        }
        
        private void OnStartStatusSessionCompleted(object state) {
            if ((this.StartStatusSessionCompleted != null)) {
                System.ServiceModel.ClientBase<RecorderStatusService2Soap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<RecorderStatusService2Soap>.InvokeAsyncCompletedEventArgs)(state));
                this.StartStatusSessionCompleted(this, new StartStatusSessionCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void StartStatusSessionAsync(StartStatusSessionRequest request) {
            this.StartStatusSessionAsync(request, null);
        }
        
        public void StartStatusSessionAsync(StartStatusSessionRequest request, object userState) {
            if ((this.onBeginStartStatusSessionDelegate == null)) {
                this.onBeginStartStatusSessionDelegate = new System.ServiceModel.ClientBase<RecorderStatusService2Soap>.BeginOperationDelegate(this.OnBeginStartStatusSession);
            }
            if ((this.onEndStartStatusSessionDelegate == null)) {
                this.onEndStartStatusSessionDelegate = new System.ServiceModel.ClientBase<RecorderStatusService2Soap>.EndOperationDelegate(this.OnEndStartStatusSession);
            }
            if ((this.onStartStatusSessionCompletedDelegate == null)) {
                this.onStartStatusSessionCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnStartStatusSessionCompleted);
            }
            base.InvokeAsync(this.onBeginStartStatusSessionDelegate, new object[] {
                        request}, this.onEndStartStatusSessionDelegate, this.onStartStatusSessionCompletedDelegate, userState);
        }
        
        public StopStatusSessionResponse StopStatusSession(StopStatusSessionRequest request) {
            return base.Channel.StopStatusSession(request);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginStopStatusSession(StopStatusSessionRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginStopStatusSession(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public StopStatusSessionResponse EndStopStatusSession(System.IAsyncResult result) {
            return base.Channel.EndStopStatusSession(result);
        }
        
        private System.IAsyncResult OnBeginStopStatusSession(object[] inValues, System.AsyncCallback callback, object asyncState) {
            StopStatusSessionRequest inValue = ((StopStatusSessionRequest)(inValues[0]));
            return this.BeginStopStatusSession(inValue, callback, asyncState);
        }
        
        private object[] OnEndStopStatusSession(System.IAsyncResult result) {
            StopStatusSessionResponse retVal = this.EndStopStatusSession(result);
            return new object[] {
                    retVal};
        }
        
        private void OnStopStatusSessionCompleted(object state) {
            if ((this.StopStatusSessionCompleted != null)) {
                System.ServiceModel.ClientBase<RecorderStatusService2Soap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<RecorderStatusService2Soap>.InvokeAsyncCompletedEventArgs)(state));
                this.StopStatusSessionCompleted(this, new StopStatusSessionCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void StopStatusSessionAsync(StopStatusSessionRequest request) {
            this.StopStatusSessionAsync(request, null);
        }
        
        public void StopStatusSessionAsync(StopStatusSessionRequest request, object userState) {
            if ((this.onBeginStopStatusSessionDelegate == null)) {
                this.onBeginStopStatusSessionDelegate = new System.ServiceModel.ClientBase<RecorderStatusService2Soap>.BeginOperationDelegate(this.OnBeginStopStatusSession);
            }
            if ((this.onEndStopStatusSessionDelegate == null)) {
                this.onEndStopStatusSessionDelegate = new System.ServiceModel.ClientBase<RecorderStatusService2Soap>.EndOperationDelegate(this.OnEndStopStatusSession);
            }
            if ((this.onStopStatusSessionCompletedDelegate == null)) {
                this.onStopStatusSessionCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnStopStatusSessionCompleted);
            }
            base.InvokeAsync(this.onBeginStopStatusSessionDelegate, new object[] {
                        request}, this.onEndStopStatusSessionDelegate, this.onStopStatusSessionCompletedDelegate, userState);
        }
        
        public SubscribeEventStatusResponse SubscribeEventStatus(SubscribeEventStatusRequest request) {
            return base.Channel.SubscribeEventStatus(request);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginSubscribeEventStatus(SubscribeEventStatusRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginSubscribeEventStatus(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public SubscribeEventStatusResponse EndSubscribeEventStatus(System.IAsyncResult result) {
            return base.Channel.EndSubscribeEventStatus(result);
        }
        
        private System.IAsyncResult OnBeginSubscribeEventStatus(object[] inValues, System.AsyncCallback callback, object asyncState) {
            SubscribeEventStatusRequest inValue = ((SubscribeEventStatusRequest)(inValues[0]));
            return this.BeginSubscribeEventStatus(inValue, callback, asyncState);
        }
        
        private object[] OnEndSubscribeEventStatus(System.IAsyncResult result) {
            SubscribeEventStatusResponse retVal = this.EndSubscribeEventStatus(result);
            return new object[] {
                    retVal};
        }
        
        private void OnSubscribeEventStatusCompleted(object state) {
            if ((this.SubscribeEventStatusCompleted != null)) {
                System.ServiceModel.ClientBase<RecorderStatusService2Soap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<RecorderStatusService2Soap>.InvokeAsyncCompletedEventArgs)(state));
                this.SubscribeEventStatusCompleted(this, new SubscribeEventStatusCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void SubscribeEventStatusAsync(SubscribeEventStatusRequest request) {
            this.SubscribeEventStatusAsync(request, null);
        }
        
        public void SubscribeEventStatusAsync(SubscribeEventStatusRequest request, object userState) {
            if ((this.onBeginSubscribeEventStatusDelegate == null)) {
                this.onBeginSubscribeEventStatusDelegate = new System.ServiceModel.ClientBase<RecorderStatusService2Soap>.BeginOperationDelegate(this.OnBeginSubscribeEventStatus);
            }
            if ((this.onEndSubscribeEventStatusDelegate == null)) {
                this.onEndSubscribeEventStatusDelegate = new System.ServiceModel.ClientBase<RecorderStatusService2Soap>.EndOperationDelegate(this.OnEndSubscribeEventStatus);
            }
            if ((this.onSubscribeEventStatusCompletedDelegate == null)) {
                this.onSubscribeEventStatusCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnSubscribeEventStatusCompleted);
            }
            base.InvokeAsync(this.onBeginSubscribeEventStatusDelegate, new object[] {
                        request}, this.onEndSubscribeEventStatusDelegate, this.onSubscribeEventStatusCompletedDelegate, userState);
        }
        
        public SubscribeDeviceStatusResponse SubscribeDeviceStatus(SubscribeDeviceStatusRequest request) {
            return base.Channel.SubscribeDeviceStatus(request);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginSubscribeDeviceStatus(SubscribeDeviceStatusRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginSubscribeDeviceStatus(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public SubscribeDeviceStatusResponse EndSubscribeDeviceStatus(System.IAsyncResult result) {
            return base.Channel.EndSubscribeDeviceStatus(result);
        }
        
        private System.IAsyncResult OnBeginSubscribeDeviceStatus(object[] inValues, System.AsyncCallback callback, object asyncState) {
            SubscribeDeviceStatusRequest inValue = ((SubscribeDeviceStatusRequest)(inValues[0]));
            return this.BeginSubscribeDeviceStatus(inValue, callback, asyncState);
        }
        
        private object[] OnEndSubscribeDeviceStatus(System.IAsyncResult result) {
            SubscribeDeviceStatusResponse retVal = this.EndSubscribeDeviceStatus(result);
            return new object[] {
                    retVal};
        }
        
        private void OnSubscribeDeviceStatusCompleted(object state) {
            if ((this.SubscribeDeviceStatusCompleted != null)) {
                System.ServiceModel.ClientBase<RecorderStatusService2Soap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<RecorderStatusService2Soap>.InvokeAsyncCompletedEventArgs)(state));
                this.SubscribeDeviceStatusCompleted(this, new SubscribeDeviceStatusCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void SubscribeDeviceStatusAsync(SubscribeDeviceStatusRequest request) {
            this.SubscribeDeviceStatusAsync(request, null);
        }
        
        public void SubscribeDeviceStatusAsync(SubscribeDeviceStatusRequest request, object userState) {
            if ((this.onBeginSubscribeDeviceStatusDelegate == null)) {
                this.onBeginSubscribeDeviceStatusDelegate = new System.ServiceModel.ClientBase<RecorderStatusService2Soap>.BeginOperationDelegate(this.OnBeginSubscribeDeviceStatus);
            }
            if ((this.onEndSubscribeDeviceStatusDelegate == null)) {
                this.onEndSubscribeDeviceStatusDelegate = new System.ServiceModel.ClientBase<RecorderStatusService2Soap>.EndOperationDelegate(this.OnEndSubscribeDeviceStatus);
            }
            if ((this.onSubscribeDeviceStatusCompletedDelegate == null)) {
                this.onSubscribeDeviceStatusCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnSubscribeDeviceStatusCompleted);
            }
            base.InvokeAsync(this.onBeginSubscribeDeviceStatusDelegate, new object[] {
                        request}, this.onEndSubscribeDeviceStatusDelegate, this.onSubscribeDeviceStatusCompletedDelegate, userState);
        }
        
        public SubscribeConfigurationStatusResponse SubscribeConfigurationStatus(SubscribeConfigurationStatusRequest request) {
            return base.Channel.SubscribeConfigurationStatus(request);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginSubscribeConfigurationStatus(SubscribeConfigurationStatusRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginSubscribeConfigurationStatus(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public SubscribeConfigurationStatusResponse EndSubscribeConfigurationStatus(System.IAsyncResult result) {
            return base.Channel.EndSubscribeConfigurationStatus(result);
        }
        
        private System.IAsyncResult OnBeginSubscribeConfigurationStatus(object[] inValues, System.AsyncCallback callback, object asyncState) {
            SubscribeConfigurationStatusRequest inValue = ((SubscribeConfigurationStatusRequest)(inValues[0]));
            return this.BeginSubscribeConfigurationStatus(inValue, callback, asyncState);
        }
        
        private object[] OnEndSubscribeConfigurationStatus(System.IAsyncResult result) {
            SubscribeConfigurationStatusResponse retVal = this.EndSubscribeConfigurationStatus(result);
            return new object[] {
                    retVal};
        }
        
        private void OnSubscribeConfigurationStatusCompleted(object state) {
            if ((this.SubscribeConfigurationStatusCompleted != null)) {
                System.ServiceModel.ClientBase<RecorderStatusService2Soap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<RecorderStatusService2Soap>.InvokeAsyncCompletedEventArgs)(state));
                this.SubscribeConfigurationStatusCompleted(this, new SubscribeConfigurationStatusCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void SubscribeConfigurationStatusAsync(SubscribeConfigurationStatusRequest request) {
            this.SubscribeConfigurationStatusAsync(request, null);
        }
        
        public void SubscribeConfigurationStatusAsync(SubscribeConfigurationStatusRequest request, object userState) {
            if ((this.onBeginSubscribeConfigurationStatusDelegate == null)) {
                this.onBeginSubscribeConfigurationStatusDelegate = new System.ServiceModel.ClientBase<RecorderStatusService2Soap>.BeginOperationDelegate(this.OnBeginSubscribeConfigurationStatus);
            }
            if ((this.onEndSubscribeConfigurationStatusDelegate == null)) {
                this.onEndSubscribeConfigurationStatusDelegate = new System.ServiceModel.ClientBase<RecorderStatusService2Soap>.EndOperationDelegate(this.OnEndSubscribeConfigurationStatus);
            }
            if ((this.onSubscribeConfigurationStatusCompletedDelegate == null)) {
                this.onSubscribeConfigurationStatusCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnSubscribeConfigurationStatusCompleted);
            }
            base.InvokeAsync(this.onBeginSubscribeConfigurationStatusDelegate, new object[] {
                        request}, this.onEndSubscribeConfigurationStatusDelegate, this.onSubscribeConfigurationStatusCompletedDelegate, userState);
        }
        
        public GetStatusResponse GetStatus(GetStatusRequest request) {
            return base.Channel.GetStatus(request);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginGetStatus(GetStatusRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetStatus(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public GetStatusResponse EndGetStatus(System.IAsyncResult result) {
            return base.Channel.EndGetStatus(result);
        }
        
        private System.IAsyncResult OnBeginGetStatus(object[] inValues, System.AsyncCallback callback, object asyncState) {
            GetStatusRequest inValue = ((GetStatusRequest)(inValues[0]));
            return this.BeginGetStatus(inValue, callback, asyncState);
        }
        
        private object[] OnEndGetStatus(System.IAsyncResult result) {
            GetStatusResponse retVal = this.EndGetStatus(result);
            return new object[] {
                    retVal};
        }
        
        private void OnGetStatusCompleted(object state) {
            if ((this.GetStatusCompleted != null)) {
                System.ServiceModel.ClientBase<RecorderStatusService2Soap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<RecorderStatusService2Soap>.InvokeAsyncCompletedEventArgs)(state));
                this.GetStatusCompleted(this, new GetStatusCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void GetStatusAsync(GetStatusRequest request) {
            this.GetStatusAsync(request, null);
        }
        
        public void GetStatusAsync(GetStatusRequest request, object userState) {
            if ((this.onBeginGetStatusDelegate == null)) {
                this.onBeginGetStatusDelegate = new System.ServiceModel.ClientBase<RecorderStatusService2Soap>.BeginOperationDelegate(this.OnBeginGetStatus);
            }
            if ((this.onEndGetStatusDelegate == null)) {
                this.onEndGetStatusDelegate = new System.ServiceModel.ClientBase<RecorderStatusService2Soap>.EndOperationDelegate(this.OnEndGetStatus);
            }
            if ((this.onGetStatusCompletedDelegate == null)) {
                this.onGetStatusCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetStatusCompleted);
            }
            base.InvokeAsync(this.onBeginGetStatusDelegate, new object[] {
                        request}, this.onEndGetStatusDelegate, this.onGetStatusCompletedDelegate, userState);
        }
        
        public GetCurrentDeviceStatusResponse GetCurrentDeviceStatus(GetCurrentDeviceStatusRequest request) {
            return base.Channel.GetCurrentDeviceStatus(request);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginGetCurrentDeviceStatus(GetCurrentDeviceStatusRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetCurrentDeviceStatus(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public GetCurrentDeviceStatusResponse EndGetCurrentDeviceStatus(System.IAsyncResult result) {
            return base.Channel.EndGetCurrentDeviceStatus(result);
        }
        
        private System.IAsyncResult OnBeginGetCurrentDeviceStatus(object[] inValues, System.AsyncCallback callback, object asyncState) {
            GetCurrentDeviceStatusRequest inValue = ((GetCurrentDeviceStatusRequest)(inValues[0]));
            return this.BeginGetCurrentDeviceStatus(inValue, callback, asyncState);
        }
        
        private object[] OnEndGetCurrentDeviceStatus(System.IAsyncResult result) {
            GetCurrentDeviceStatusResponse retVal = this.EndGetCurrentDeviceStatus(result);
            return new object[] {
                    retVal};
        }
        
        private void OnGetCurrentDeviceStatusCompleted(object state) {
            if ((this.GetCurrentDeviceStatusCompleted != null)) {
                System.ServiceModel.ClientBase<RecorderStatusService2Soap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<RecorderStatusService2Soap>.InvokeAsyncCompletedEventArgs)(state));
                this.GetCurrentDeviceStatusCompleted(this, new GetCurrentDeviceStatusCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void GetCurrentDeviceStatusAsync(GetCurrentDeviceStatusRequest request) {
            this.GetCurrentDeviceStatusAsync(request, null);
        }
        
        public void GetCurrentDeviceStatusAsync(GetCurrentDeviceStatusRequest request, object userState) {
            if ((this.onBeginGetCurrentDeviceStatusDelegate == null)) {
                this.onBeginGetCurrentDeviceStatusDelegate = new System.ServiceModel.ClientBase<RecorderStatusService2Soap>.BeginOperationDelegate(this.OnBeginGetCurrentDeviceStatus);
            }
            if ((this.onEndGetCurrentDeviceStatusDelegate == null)) {
                this.onEndGetCurrentDeviceStatusDelegate = new System.ServiceModel.ClientBase<RecorderStatusService2Soap>.EndOperationDelegate(this.OnEndGetCurrentDeviceStatus);
            }
            if ((this.onGetCurrentDeviceStatusCompletedDelegate == null)) {
                this.onGetCurrentDeviceStatusCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetCurrentDeviceStatusCompleted);
            }
            base.InvokeAsync(this.onBeginGetCurrentDeviceStatusDelegate, new object[] {
                        request}, this.onEndGetCurrentDeviceStatusDelegate, this.onGetCurrentDeviceStatusCompletedDelegate, userState);
        }
        
        public GetRecorderStatusResponse GetRecorderStatus(GetRecorderStatusRequest request) {
            return base.Channel.GetRecorderStatus(request);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginGetRecorderStatus(GetRecorderStatusRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetRecorderStatus(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public GetRecorderStatusResponse EndGetRecorderStatus(System.IAsyncResult result) {
            return base.Channel.EndGetRecorderStatus(result);
        }
        
        private System.IAsyncResult OnBeginGetRecorderStatus(object[] inValues, System.AsyncCallback callback, object asyncState) {
            GetRecorderStatusRequest inValue = ((GetRecorderStatusRequest)(inValues[0]));
            return this.BeginGetRecorderStatus(inValue, callback, asyncState);
        }
        
        private object[] OnEndGetRecorderStatus(System.IAsyncResult result) {
            GetRecorderStatusResponse retVal = this.EndGetRecorderStatus(result);
            return new object[] {
                    retVal};
        }
        
        private void OnGetRecorderStatusCompleted(object state) {
            if ((this.GetRecorderStatusCompleted != null)) {
                System.ServiceModel.ClientBase<RecorderStatusService2Soap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<RecorderStatusService2Soap>.InvokeAsyncCompletedEventArgs)(state));
                this.GetRecorderStatusCompleted(this, new GetRecorderStatusCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void GetRecorderStatusAsync(GetRecorderStatusRequest request) {
            this.GetRecorderStatusAsync(request, null);
        }
        
        public void GetRecorderStatusAsync(GetRecorderStatusRequest request, object userState) {
            if ((this.onBeginGetRecorderStatusDelegate == null)) {
                this.onBeginGetRecorderStatusDelegate = new System.ServiceModel.ClientBase<RecorderStatusService2Soap>.BeginOperationDelegate(this.OnBeginGetRecorderStatus);
            }
            if ((this.onEndGetRecorderStatusDelegate == null)) {
                this.onEndGetRecorderStatusDelegate = new System.ServiceModel.ClientBase<RecorderStatusService2Soap>.EndOperationDelegate(this.OnEndGetRecorderStatus);
            }
            if ((this.onGetRecorderStatusCompletedDelegate == null)) {
                this.onGetRecorderStatusCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetRecorderStatusCompleted);
            }
            base.InvokeAsync(this.onBeginGetRecorderStatusDelegate, new object[] {
                        request}, this.onEndGetRecorderStatusDelegate, this.onGetRecorderStatusCompletedDelegate, userState);
        }
        
        public GetRecordingStorageStatusResponse GetRecordingStorageStatus(GetRecordingStorageStatusRequest request) {
            return base.Channel.GetRecordingStorageStatus(request);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginGetRecordingStorageStatus(GetRecordingStorageStatusRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetRecordingStorageStatus(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public GetRecordingStorageStatusResponse EndGetRecordingStorageStatus(System.IAsyncResult result) {
            return base.Channel.EndGetRecordingStorageStatus(result);
        }
        
        private System.IAsyncResult OnBeginGetRecordingStorageStatus(object[] inValues, System.AsyncCallback callback, object asyncState) {
            GetRecordingStorageStatusRequest inValue = ((GetRecordingStorageStatusRequest)(inValues[0]));
            return this.BeginGetRecordingStorageStatus(inValue, callback, asyncState);
        }
        
        private object[] OnEndGetRecordingStorageStatus(System.IAsyncResult result) {
            GetRecordingStorageStatusResponse retVal = this.EndGetRecordingStorageStatus(result);
            return new object[] {
                    retVal};
        }
        
        private void OnGetRecordingStorageStatusCompleted(object state) {
            if ((this.GetRecordingStorageStatusCompleted != null)) {
                System.ServiceModel.ClientBase<RecorderStatusService2Soap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<RecorderStatusService2Soap>.InvokeAsyncCompletedEventArgs)(state));
                this.GetRecordingStorageStatusCompleted(this, new GetRecordingStorageStatusCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void GetRecordingStorageStatusAsync(GetRecordingStorageStatusRequest request) {
            this.GetRecordingStorageStatusAsync(request, null);
        }
        
        public void GetRecordingStorageStatusAsync(GetRecordingStorageStatusRequest request, object userState) {
            if ((this.onBeginGetRecordingStorageStatusDelegate == null)) {
                this.onBeginGetRecordingStorageStatusDelegate = new System.ServiceModel.ClientBase<RecorderStatusService2Soap>.BeginOperationDelegate(this.OnBeginGetRecordingStorageStatus);
            }
            if ((this.onEndGetRecordingStorageStatusDelegate == null)) {
                this.onEndGetRecordingStorageStatusDelegate = new System.ServiceModel.ClientBase<RecorderStatusService2Soap>.EndOperationDelegate(this.OnEndGetRecordingStorageStatus);
            }
            if ((this.onGetRecordingStorageStatusCompletedDelegate == null)) {
                this.onGetRecordingStorageStatusCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetRecordingStorageStatusCompleted);
            }
            base.InvokeAsync(this.onBeginGetRecordingStorageStatusDelegate, new object[] {
                        request}, this.onEndGetRecordingStorageStatusDelegate, this.onGetRecordingStorageStatusCompletedDelegate, userState);
        }
        
        public GetArchiveStorageStatusResponse GetArchiveStorageStatus(GetArchiveStorageStatusRequest request) {
            return base.Channel.GetArchiveStorageStatus(request);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginGetArchiveStorageStatus(GetArchiveStorageStatusRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetArchiveStorageStatus(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public GetArchiveStorageStatusResponse EndGetArchiveStorageStatus(System.IAsyncResult result) {
            return base.Channel.EndGetArchiveStorageStatus(result);
        }
        
        private System.IAsyncResult OnBeginGetArchiveStorageStatus(object[] inValues, System.AsyncCallback callback, object asyncState) {
            GetArchiveStorageStatusRequest inValue = ((GetArchiveStorageStatusRequest)(inValues[0]));
            return this.BeginGetArchiveStorageStatus(inValue, callback, asyncState);
        }
        
        private object[] OnEndGetArchiveStorageStatus(System.IAsyncResult result) {
            GetArchiveStorageStatusResponse retVal = this.EndGetArchiveStorageStatus(result);
            return new object[] {
                    retVal};
        }
        
        private void OnGetArchiveStorageStatusCompleted(object state) {
            if ((this.GetArchiveStorageStatusCompleted != null)) {
                System.ServiceModel.ClientBase<RecorderStatusService2Soap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<RecorderStatusService2Soap>.InvokeAsyncCompletedEventArgs)(state));
                this.GetArchiveStorageStatusCompleted(this, new GetArchiveStorageStatusCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void GetArchiveStorageStatusAsync(GetArchiveStorageStatusRequest request) {
            this.GetArchiveStorageStatusAsync(request, null);
        }
        
        public void GetArchiveStorageStatusAsync(GetArchiveStorageStatusRequest request, object userState) {
            if ((this.onBeginGetArchiveStorageStatusDelegate == null)) {
                this.onBeginGetArchiveStorageStatusDelegate = new System.ServiceModel.ClientBase<RecorderStatusService2Soap>.BeginOperationDelegate(this.OnBeginGetArchiveStorageStatus);
            }
            if ((this.onEndGetArchiveStorageStatusDelegate == null)) {
                this.onEndGetArchiveStorageStatusDelegate = new System.ServiceModel.ClientBase<RecorderStatusService2Soap>.EndOperationDelegate(this.OnEndGetArchiveStorageStatus);
            }
            if ((this.onGetArchiveStorageStatusCompletedDelegate == null)) {
                this.onGetArchiveStorageStatusCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetArchiveStorageStatusCompleted);
            }
            base.InvokeAsync(this.onBeginGetArchiveStorageStatusDelegate, new object[] {
                        request}, this.onEndGetArchiveStorageStatusDelegate, this.onGetArchiveStorageStatusCompletedDelegate, userState);
        }
        
        public GetVideoDeviceStatisticsResponse GetVideoDeviceStatistics(GetVideoDeviceStatisticsRequest request) {
            return base.Channel.GetVideoDeviceStatistics(request);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginGetVideoDeviceStatistics(GetVideoDeviceStatisticsRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetVideoDeviceStatistics(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public GetVideoDeviceStatisticsResponse EndGetVideoDeviceStatistics(System.IAsyncResult result) {
            return base.Channel.EndGetVideoDeviceStatistics(result);
        }
        
        private System.IAsyncResult OnBeginGetVideoDeviceStatistics(object[] inValues, System.AsyncCallback callback, object asyncState) {
            GetVideoDeviceStatisticsRequest inValue = ((GetVideoDeviceStatisticsRequest)(inValues[0]));
            return this.BeginGetVideoDeviceStatistics(inValue, callback, asyncState);
        }
        
        private object[] OnEndGetVideoDeviceStatistics(System.IAsyncResult result) {
            GetVideoDeviceStatisticsResponse retVal = this.EndGetVideoDeviceStatistics(result);
            return new object[] {
                    retVal};
        }
        
        private void OnGetVideoDeviceStatisticsCompleted(object state) {
            if ((this.GetVideoDeviceStatisticsCompleted != null)) {
                System.ServiceModel.ClientBase<RecorderStatusService2Soap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<RecorderStatusService2Soap>.InvokeAsyncCompletedEventArgs)(state));
                this.GetVideoDeviceStatisticsCompleted(this, new GetVideoDeviceStatisticsCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void GetVideoDeviceStatisticsAsync(GetVideoDeviceStatisticsRequest request) {
            this.GetVideoDeviceStatisticsAsync(request, null);
        }
        
        public void GetVideoDeviceStatisticsAsync(GetVideoDeviceStatisticsRequest request, object userState) {
            if ((this.onBeginGetVideoDeviceStatisticsDelegate == null)) {
                this.onBeginGetVideoDeviceStatisticsDelegate = new System.ServiceModel.ClientBase<RecorderStatusService2Soap>.BeginOperationDelegate(this.OnBeginGetVideoDeviceStatistics);
            }
            if ((this.onEndGetVideoDeviceStatisticsDelegate == null)) {
                this.onEndGetVideoDeviceStatisticsDelegate = new System.ServiceModel.ClientBase<RecorderStatusService2Soap>.EndOperationDelegate(this.OnEndGetVideoDeviceStatistics);
            }
            if ((this.onGetVideoDeviceStatisticsCompletedDelegate == null)) {
                this.onGetVideoDeviceStatisticsCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetVideoDeviceStatisticsCompleted);
            }
            base.InvokeAsync(this.onBeginGetVideoDeviceStatisticsDelegate, new object[] {
                        request}, this.onEndGetVideoDeviceStatisticsDelegate, this.onGetVideoDeviceStatisticsCompletedDelegate, userState);
        }
        
        public GetAudioDeviceStatisticsResponse GetAudioDeviceStatistics(GetAudioDeviceStatisticsRequest request) {
            return base.Channel.GetAudioDeviceStatistics(request);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginGetAudioDeviceStatistics(GetAudioDeviceStatisticsRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetAudioDeviceStatistics(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public GetAudioDeviceStatisticsResponse EndGetAudioDeviceStatistics(System.IAsyncResult result) {
            return base.Channel.EndGetAudioDeviceStatistics(result);
        }
        
        private System.IAsyncResult OnBeginGetAudioDeviceStatistics(object[] inValues, System.AsyncCallback callback, object asyncState) {
            GetAudioDeviceStatisticsRequest inValue = ((GetAudioDeviceStatisticsRequest)(inValues[0]));
            return this.BeginGetAudioDeviceStatistics(inValue, callback, asyncState);
        }
        
        private object[] OnEndGetAudioDeviceStatistics(System.IAsyncResult result) {
            GetAudioDeviceStatisticsResponse retVal = this.EndGetAudioDeviceStatistics(result);
            return new object[] {
                    retVal};
        }
        
        private void OnGetAudioDeviceStatisticsCompleted(object state) {
            if ((this.GetAudioDeviceStatisticsCompleted != null)) {
                System.ServiceModel.ClientBase<RecorderStatusService2Soap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<RecorderStatusService2Soap>.InvokeAsyncCompletedEventArgs)(state));
                this.GetAudioDeviceStatisticsCompleted(this, new GetAudioDeviceStatisticsCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void GetAudioDeviceStatisticsAsync(GetAudioDeviceStatisticsRequest request) {
            this.GetAudioDeviceStatisticsAsync(request, null);
        }
        
        public void GetAudioDeviceStatisticsAsync(GetAudioDeviceStatisticsRequest request, object userState) {
            if ((this.onBeginGetAudioDeviceStatisticsDelegate == null)) {
                this.onBeginGetAudioDeviceStatisticsDelegate = new System.ServiceModel.ClientBase<RecorderStatusService2Soap>.BeginOperationDelegate(this.OnBeginGetAudioDeviceStatistics);
            }
            if ((this.onEndGetAudioDeviceStatisticsDelegate == null)) {
                this.onEndGetAudioDeviceStatisticsDelegate = new System.ServiceModel.ClientBase<RecorderStatusService2Soap>.EndOperationDelegate(this.OnEndGetAudioDeviceStatistics);
            }
            if ((this.onGetAudioDeviceStatisticsCompletedDelegate == null)) {
                this.onGetAudioDeviceStatisticsCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetAudioDeviceStatisticsCompleted);
            }
            base.InvokeAsync(this.onBeginGetAudioDeviceStatisticsDelegate, new object[] {
                        request}, this.onEndGetAudioDeviceStatisticsDelegate, this.onGetAudioDeviceStatisticsCompletedDelegate, userState);
        }
    }
}
