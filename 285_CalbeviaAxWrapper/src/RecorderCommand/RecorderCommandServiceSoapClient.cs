namespace Calbevia.AxWrapper.RecorderCommand {
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    internal class RecorderCommandServiceSoapClient : System.ServiceModel.ClientBase<RecorderCommandServiceSoap>, RecorderCommandServiceSoap {
        
        private System.ServiceModel.ClientBase<RecorderCommandServiceSoap>.BeginOperationDelegate onBeginGetVersionDelegate;
        
        private System.ServiceModel.ClientBase<RecorderCommandServiceSoap>.EndOperationDelegate onEndGetVersionDelegate;
        
        private System.Threading.SendOrPostCallback onGetVersionCompletedDelegate;
        
        private System.ServiceModel.ClientBase<RecorderCommandServiceSoap>.BeginOperationDelegate onBeginPTZMoveAbsoluteDelegate;
        
        private System.ServiceModel.ClientBase<RecorderCommandServiceSoap>.EndOperationDelegate onEndPTZMoveAbsoluteDelegate;
        
        private System.Threading.SendOrPostCallback onPTZMoveAbsoluteCompletedDelegate;
        
        private System.ServiceModel.ClientBase<RecorderCommandServiceSoap>.BeginOperationDelegate onBeginPTZMoveRelativeDelegate;
        
        private System.ServiceModel.ClientBase<RecorderCommandServiceSoap>.EndOperationDelegate onEndPTZMoveRelativeDelegate;
        
        private System.Threading.SendOrPostCallback onPTZMoveRelativeCompletedDelegate;
        
        private System.ServiceModel.ClientBase<RecorderCommandServiceSoap>.BeginOperationDelegate onBeginPTZMoveHomeDelegate;
        
        private System.ServiceModel.ClientBase<RecorderCommandServiceSoap>.EndOperationDelegate onEndPTZMoveHomeDelegate;
        
        private System.Threading.SendOrPostCallback onPTZMoveHomeCompletedDelegate;
        
        private System.ServiceModel.ClientBase<RecorderCommandServiceSoap>.BeginOperationDelegate onBeginPTZMoveStartDelegate;
        
        private System.ServiceModel.ClientBase<RecorderCommandServiceSoap>.EndOperationDelegate onEndPTZMoveStartDelegate;
        
        private System.Threading.SendOrPostCallback onPTZMoveStartCompletedDelegate;
        
        private System.ServiceModel.ClientBase<RecorderCommandServiceSoap>.BeginOperationDelegate onBeginPTZMoveStopDelegate;
        
        private System.ServiceModel.ClientBase<RecorderCommandServiceSoap>.EndOperationDelegate onEndPTZMoveStopDelegate;
        
        private System.Threading.SendOrPostCallback onPTZMoveStopCompletedDelegate;
        
        private System.ServiceModel.ClientBase<RecorderCommandServiceSoap>.BeginOperationDelegate onBeginPTZCenterDelegate;
        
        private System.ServiceModel.ClientBase<RecorderCommandServiceSoap>.EndOperationDelegate onEndPTZCenterDelegate;
        
        private System.Threading.SendOrPostCallback onPTZCenterCompletedDelegate;
        
        private System.ServiceModel.ClientBase<RecorderCommandServiceSoap>.BeginOperationDelegate onBeginPTZRectangleDelegate;
        
        private System.ServiceModel.ClientBase<RecorderCommandServiceSoap>.EndOperationDelegate onEndPTZRectangleDelegate;
        
        private System.Threading.SendOrPostCallback onPTZRectangleCompletedDelegate;
        
        private System.ServiceModel.ClientBase<RecorderCommandServiceSoap>.BeginOperationDelegate onBeginPTZGetAbsolutePositionDelegate;
        
        private System.ServiceModel.ClientBase<RecorderCommandServiceSoap>.EndOperationDelegate onEndPTZGetAbsolutePositionDelegate;
        
        private System.Threading.SendOrPostCallback onPTZGetAbsolutePositionCompletedDelegate;
        
        private System.ServiceModel.ClientBase<RecorderCommandServiceSoap>.BeginOperationDelegate onBeginPresetGetListDelegate;
        
        private System.ServiceModel.ClientBase<RecorderCommandServiceSoap>.EndOperationDelegate onEndPresetGetListDelegate;
        
        private System.Threading.SendOrPostCallback onPresetGetListCompletedDelegate;
        
        private System.ServiceModel.ClientBase<RecorderCommandServiceSoap>.BeginOperationDelegate onBeginPresetMoveToDelegate;
        
        private System.ServiceModel.ClientBase<RecorderCommandServiceSoap>.EndOperationDelegate onEndPresetMoveToDelegate;
        
        private System.Threading.SendOrPostCallback onPresetMoveToCompletedDelegate;
        
        private System.ServiceModel.ClientBase<RecorderCommandServiceSoap>.BeginOperationDelegate onBeginPresetSetDelegate;
        
        private System.ServiceModel.ClientBase<RecorderCommandServiceSoap>.EndOperationDelegate onEndPresetSetDelegate;
        
        private System.Threading.SendOrPostCallback onPresetSetCompletedDelegate;
        
        private System.ServiceModel.ClientBase<RecorderCommandServiceSoap>.BeginOperationDelegate onBeginOutputActivateDelegate;
        
        private System.ServiceModel.ClientBase<RecorderCommandServiceSoap>.EndOperationDelegate onEndOutputActivateDelegate;
        
        private System.Threading.SendOrPostCallback onOutputActivateCompletedDelegate;
        
        private System.ServiceModel.ClientBase<RecorderCommandServiceSoap>.BeginOperationDelegate onBeginOutputDeactivateDelegate;
        
        private System.ServiceModel.ClientBase<RecorderCommandServiceSoap>.EndOperationDelegate onEndOutputDeactivateDelegate;
        
        private System.Threading.SendOrPostCallback onOutputDeactivateCompletedDelegate;
        
        private System.ServiceModel.ClientBase<RecorderCommandServiceSoap>.BeginOperationDelegate onBeginOutputTriggerDelegate;
        
        private System.ServiceModel.ClientBase<RecorderCommandServiceSoap>.EndOperationDelegate onEndOutputTriggerDelegate;
        
        private System.Threading.SendOrPostCallback onOutputTriggerCompletedDelegate;
        
        private System.ServiceModel.ClientBase<RecorderCommandServiceSoap>.BeginOperationDelegate onBeginOutputGetStateDelegate;
        
        private System.ServiceModel.ClientBase<RecorderCommandServiceSoap>.EndOperationDelegate onEndOutputGetStateDelegate;
        
        private System.Threading.SendOrPostCallback onOutputGetStateCompletedDelegate;
        
        private System.ServiceModel.ClientBase<RecorderCommandServiceSoap>.BeginOperationDelegate onBeginSequencesGetTypesDelegate;
        
        private System.ServiceModel.ClientBase<RecorderCommandServiceSoap>.EndOperationDelegate onEndSequencesGetTypesDelegate;
        
        private System.Threading.SendOrPostCallback onSequencesGetTypesCompletedDelegate;
        
        private System.ServiceModel.ClientBase<RecorderCommandServiceSoap>.BeginOperationDelegate onBeginSequencesGetDelegate;
        
        private System.ServiceModel.ClientBase<RecorderCommandServiceSoap>.EndOperationDelegate onEndSequencesGetDelegate;
        
        private System.Threading.SendOrPostCallback onSequencesGetCompletedDelegate;
        
        private System.ServiceModel.ClientBase<RecorderCommandServiceSoap>.BeginOperationDelegate onBeginSequencesGetAroundDelegate;
        
        private System.ServiceModel.ClientBase<RecorderCommandServiceSoap>.EndOperationDelegate onEndSequencesGetAroundDelegate;
        
        private System.Threading.SendOrPostCallback onSequencesGetAroundCompletedDelegate;
        
        private System.ServiceModel.ClientBase<RecorderCommandServiceSoap>.BeginOperationDelegate onBeginSequencesGetAroundWithSpanDelegate;
        
        private System.ServiceModel.ClientBase<RecorderCommandServiceSoap>.EndOperationDelegate onEndSequencesGetAroundWithSpanDelegate;
        
        private System.Threading.SendOrPostCallback onSequencesGetAroundWithSpanCompletedDelegate;
        
        private System.ServiceModel.ClientBase<RecorderCommandServiceSoap>.BeginOperationDelegate onBeginTimeLineInformationGetDelegate;
        
        private System.ServiceModel.ClientBase<RecorderCommandServiceSoap>.EndOperationDelegate onEndTimeLineInformationGetDelegate;
        
        private System.Threading.SendOrPostCallback onTimeLineInformationGetCompletedDelegate;
        
        private System.ServiceModel.ClientBase<RecorderCommandServiceSoap>.BeginOperationDelegate onBeginSmartSearchStartDelegate;
        
        private System.ServiceModel.ClientBase<RecorderCommandServiceSoap>.EndOperationDelegate onEndSmartSearchStartDelegate;
        
        private System.Threading.SendOrPostCallback onSmartSearchStartCompletedDelegate;
        
        private System.ServiceModel.ClientBase<RecorderCommandServiceSoap>.BeginOperationDelegate onBeginSmartSearchCancelDelegate;
        
        private System.ServiceModel.ClientBase<RecorderCommandServiceSoap>.EndOperationDelegate onEndSmartSearchCancelDelegate;
        
        private System.Threading.SendOrPostCallback onSmartSearchCancelCompletedDelegate;
        
        private System.ServiceModel.ClientBase<RecorderCommandServiceSoap>.BeginOperationDelegate onBeginSmartSearchGetStatusDelegate;
        
        private System.ServiceModel.ClientBase<RecorderCommandServiceSoap>.EndOperationDelegate onEndSmartSearchGetStatusDelegate;
        
        private System.Threading.SendOrPostCallback onSmartSearchGetStatusCompletedDelegate;
        
        private System.ServiceModel.ClientBase<RecorderCommandServiceSoap>.BeginOperationDelegate onBeginSmartSearchGetResultDelegate;
        
        private System.ServiceModel.ClientBase<RecorderCommandServiceSoap>.EndOperationDelegate onEndSmartSearchGetResultDelegate;
        
        private System.Threading.SendOrPostCallback onSmartSearchGetResultCompletedDelegate;
        
        private System.ServiceModel.ClientBase<RecorderCommandServiceSoap>.BeginOperationDelegate onBeginControlLiveStreamDelegate;
        
        private System.ServiceModel.ClientBase<RecorderCommandServiceSoap>.EndOperationDelegate onEndControlLiveStreamDelegate;
        
        private System.Threading.SendOrPostCallback onControlLiveStreamCompletedDelegate;
        
        private System.ServiceModel.ClientBase<RecorderCommandServiceSoap>.BeginOperationDelegate onBeginJPEGGetAtDelegate;
        
        private System.ServiceModel.ClientBase<RecorderCommandServiceSoap>.EndOperationDelegate onEndJPEGGetAtDelegate;
        
        private System.Threading.SendOrPostCallback onJPEGGetAtCompletedDelegate;
        
        private System.ServiceModel.ClientBase<RecorderCommandServiceSoap>.BeginOperationDelegate onBeginJPEGGetAtOrBeforeDelegate;
        
        private System.ServiceModel.ClientBase<RecorderCommandServiceSoap>.EndOperationDelegate onEndJPEGGetAtOrBeforeDelegate;
        
        private System.Threading.SendOrPostCallback onJPEGGetAtOrBeforeCompletedDelegate;
        
        private System.ServiceModel.ClientBase<RecorderCommandServiceSoap>.BeginOperationDelegate onBeginJPEGGetAtOrAfterDelegate;
        
        private System.ServiceModel.ClientBase<RecorderCommandServiceSoap>.EndOperationDelegate onEndJPEGGetAtOrAfterDelegate;
        
        private System.Threading.SendOrPostCallback onJPEGGetAtOrAfterCompletedDelegate;
        
        private System.ServiceModel.ClientBase<RecorderCommandServiceSoap>.BeginOperationDelegate onBeginInputGetStateDelegate;
        
        private System.ServiceModel.ClientBase<RecorderCommandServiceSoap>.EndOperationDelegate onEndInputGetStateDelegate;
        
        private System.Threading.SendOrPostCallback onInputGetStateCompletedDelegate;
        
        private System.ServiceModel.ClientBase<RecorderCommandServiceSoap>.BeginOperationDelegate onBeginStartRecordingDelegate;
        
        private System.ServiceModel.ClientBase<RecorderCommandServiceSoap>.EndOperationDelegate onEndStartRecordingDelegate;
        
        private System.Threading.SendOrPostCallback onStartRecordingCompletedDelegate;
        
        private System.ServiceModel.ClientBase<RecorderCommandServiceSoap>.BeginOperationDelegate onBeginSendDriverCommandDelegate;
        
        private System.ServiceModel.ClientBase<RecorderCommandServiceSoap>.EndOperationDelegate onEndSendDriverCommandDelegate;
        
        private System.Threading.SendOrPostCallback onSendDriverCommandCompletedDelegate;
        
        private System.ServiceModel.ClientBase<RecorderCommandServiceSoap>.BeginOperationDelegate onBeginMulticastStartDelegate;
        
        private System.ServiceModel.ClientBase<RecorderCommandServiceSoap>.EndOperationDelegate onEndMulticastStartDelegate;
        
        private System.Threading.SendOrPostCallback onMulticastStartCompletedDelegate;
        
        private System.ServiceModel.ClientBase<RecorderCommandServiceSoap>.BeginOperationDelegate onBeginMulticastContinueDelegate;
        
        private System.ServiceModel.ClientBase<RecorderCommandServiceSoap>.EndOperationDelegate onEndMulticastContinueDelegate;
        
        private System.Threading.SendOrPostCallback onMulticastContinueCompletedDelegate;
        
        private System.ServiceModel.ClientBase<RecorderCommandServiceSoap>.BeginOperationDelegate onBeginMulticastStopDelegate;
        
        private System.ServiceModel.ClientBase<RecorderCommandServiceSoap>.EndOperationDelegate onEndMulticastStopDelegate;
        
        private System.Threading.SendOrPostCallback onMulticastStopCompletedDelegate;
        
        public event System.EventHandler<GetVersionCompletedEventArgs> GetVersionCompleted;
        
        public event System.EventHandler<PTZMoveAbsoluteCompletedEventArgs> PTZMoveAbsoluteCompleted;
        
        public event System.EventHandler<PTZMoveRelativeCompletedEventArgs> PTZMoveRelativeCompleted;
        
        public event System.EventHandler<PTZMoveHomeCompletedEventArgs> PTZMoveHomeCompleted;
        
        public event System.EventHandler<PTZMoveStartCompletedEventArgs> PTZMoveStartCompleted;
        
        public event System.EventHandler<PTZMoveStopCompletedEventArgs> PTZMoveStopCompleted;
        
        public event System.EventHandler<PTZCenterCompletedEventArgs> PTZCenterCompleted;
        
        public event System.EventHandler<PTZRectangleCompletedEventArgs> PTZRectangleCompleted;
        
        public event System.EventHandler<PTZGetAbsolutePositionCompletedEventArgs> PTZGetAbsolutePositionCompleted;
        
        public event System.EventHandler<PresetGetListCompletedEventArgs> PresetGetListCompleted;
        
        public event System.EventHandler<PresetMoveToCompletedEventArgs> PresetMoveToCompleted;
        
        public event System.EventHandler<PresetSetCompletedEventArgs> PresetSetCompleted;
        
        public event System.EventHandler<OutputActivateCompletedEventArgs> OutputActivateCompleted;
        
        public event System.EventHandler<OutputDeactivateCompletedEventArgs> OutputDeactivateCompleted;
        
        public event System.EventHandler<OutputTriggerCompletedEventArgs> OutputTriggerCompleted;
        
        public event System.EventHandler<OutputGetStateCompletedEventArgs> OutputGetStateCompleted;
        
        public event System.EventHandler<SequencesGetTypesCompletedEventArgs> SequencesGetTypesCompleted;
        
        public event System.EventHandler<SequencesGetCompletedEventArgs> SequencesGetCompleted;
        
        public event System.EventHandler<SequencesGetAroundCompletedEventArgs> SequencesGetAroundCompleted;
        
        public event System.EventHandler<SequencesGetAroundWithSpanCompletedEventArgs> SequencesGetAroundWithSpanCompleted;
        
        public event System.EventHandler<TimeLineInformationGetCompletedEventArgs> TimeLineInformationGetCompleted;
        
        public event System.EventHandler<SmartSearchStartCompletedEventArgs> SmartSearchStartCompleted;
        
        public event System.EventHandler<SmartSearchCancelCompletedEventArgs> SmartSearchCancelCompleted;
        
        public event System.EventHandler<SmartSearchGetStatusCompletedEventArgs> SmartSearchGetStatusCompleted;
        
        public event System.EventHandler<SmartSearchGetResultCompletedEventArgs> SmartSearchGetResultCompleted;
        
        public event System.EventHandler<ControlLiveStreamCompletedEventArgs> ControlLiveStreamCompleted;
        
        public event System.EventHandler<JPEGGetAtCompletedEventArgs> JPEGGetAtCompleted;
        
        public event System.EventHandler<JPEGGetAtOrBeforeCompletedEventArgs> JPEGGetAtOrBeforeCompleted;
        
        public event System.EventHandler<JPEGGetAtOrAfterCompletedEventArgs> JPEGGetAtOrAfterCompleted;
        
        public event System.EventHandler<InputGetStateCompletedEventArgs> InputGetStateCompleted;
        
        public event System.EventHandler<StartRecordingCompletedEventArgs> StartRecordingCompleted;
        
        public event System.EventHandler<SendDriverCommandCompletedEventArgs> SendDriverCommandCompleted;
        
        public event System.EventHandler<MulticastStartCompletedEventArgs> MulticastStartCompleted;
        
        public event System.EventHandler<MulticastContinueCompletedEventArgs> MulticastContinueCompleted;
        
        public event System.EventHandler<MulticastStopCompletedEventArgs> MulticastStopCompleted;
        
        public RecorderCommandServiceSoapClient() {
        }
        
        public RecorderCommandServiceSoapClient(string endpointConfigurationName) : 
                base(endpointConfigurationName) {
        }
        
        public RecorderCommandServiceSoapClient(string endpointConfigurationName, string remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public RecorderCommandServiceSoapClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public RecorderCommandServiceSoapClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress) {
        }
        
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
            GetVersionRequest request = ((GetVersionRequest)(inValues[0]));
            return this.BeginGetVersion(request, callback, asyncState);
        }
        
        private object[] OnEndGetVersion(System.IAsyncResult result) {
            GetVersionResponse retVal = this.EndGetVersion(result);
            return new object[] {
                    retVal};
        }
        
        private void OnGetVersionCompleted(object state) {
            if ((this.GetVersionCompleted != null)) {
                System.ServiceModel.ClientBase<RecorderCommandServiceSoap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<RecorderCommandServiceSoap>.InvokeAsyncCompletedEventArgs)(state));
                this.GetVersionCompleted(this, new GetVersionCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void GetVersionAsync(GetVersionRequest request) {
            this.GetVersionAsync(request, null);
        }
        
        public void GetVersionAsync(GetVersionRequest request, object userState) {
            if ((this.onBeginGetVersionDelegate == null)) {
                this.onBeginGetVersionDelegate = new System.ServiceModel.ClientBase<RecorderCommandServiceSoap>.BeginOperationDelegate(this.OnBeginGetVersion);
            }
            if ((this.onEndGetVersionDelegate == null)) {
                this.onEndGetVersionDelegate = new System.ServiceModel.ClientBase<RecorderCommandServiceSoap>.EndOperationDelegate(this.OnEndGetVersion);
            }
            if ((this.onGetVersionCompletedDelegate == null)) {
                this.onGetVersionCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetVersionCompleted);
            }
            base.InvokeAsync(this.onBeginGetVersionDelegate, new object[] {
                        request}, this.onEndGetVersionDelegate, this.onGetVersionCompletedDelegate, userState);
        }
        
        public PTZMoveAbsoluteResponse PTZMoveAbsolute(PTZMoveAbsoluteRequest request) {
            return base.Channel.PTZMoveAbsolute(request);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginPTZMoveAbsolute(PTZMoveAbsoluteRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginPTZMoveAbsolute(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public PTZMoveAbsoluteResponse EndPTZMoveAbsolute(System.IAsyncResult result) {
            return base.Channel.EndPTZMoveAbsolute(result);
        }
        
        private System.IAsyncResult OnBeginPTZMoveAbsolute(object[] inValues, System.AsyncCallback callback, object asyncState) {
            PTZMoveAbsoluteRequest request = ((PTZMoveAbsoluteRequest)(inValues[0]));
            return this.BeginPTZMoveAbsolute(request, callback, asyncState);
        }
        
        private object[] OnEndPTZMoveAbsolute(System.IAsyncResult result) {
            PTZMoveAbsoluteResponse retVal = this.EndPTZMoveAbsolute(result);
            return new object[] {
                    retVal};
        }
        
        private void OnPTZMoveAbsoluteCompleted(object state) {
            if ((this.PTZMoveAbsoluteCompleted != null)) {
                System.ServiceModel.ClientBase<RecorderCommandServiceSoap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<RecorderCommandServiceSoap>.InvokeAsyncCompletedEventArgs)(state));
                this.PTZMoveAbsoluteCompleted(this, new PTZMoveAbsoluteCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void PTZMoveAbsoluteAsync(PTZMoveAbsoluteRequest request) {
            this.PTZMoveAbsoluteAsync(request, null);
        }
        
        public void PTZMoveAbsoluteAsync(PTZMoveAbsoluteRequest request, object userState) {
            if ((this.onBeginPTZMoveAbsoluteDelegate == null)) {
                this.onBeginPTZMoveAbsoluteDelegate = new System.ServiceModel.ClientBase<RecorderCommandServiceSoap>.BeginOperationDelegate(this.OnBeginPTZMoveAbsolute);
            }
            if ((this.onEndPTZMoveAbsoluteDelegate == null)) {
                this.onEndPTZMoveAbsoluteDelegate = new System.ServiceModel.ClientBase<RecorderCommandServiceSoap>.EndOperationDelegate(this.OnEndPTZMoveAbsolute);
            }
            if ((this.onPTZMoveAbsoluteCompletedDelegate == null)) {
                this.onPTZMoveAbsoluteCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnPTZMoveAbsoluteCompleted);
            }
            base.InvokeAsync(this.onBeginPTZMoveAbsoluteDelegate, new object[] {
                        request}, this.onEndPTZMoveAbsoluteDelegate, this.onPTZMoveAbsoluteCompletedDelegate, userState);
        }
        
        public PTZMoveRelativeResponse PTZMoveRelative(PTZMoveRelativeRequest request) {
            return base.Channel.PTZMoveRelative(request);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginPTZMoveRelative(PTZMoveRelativeRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginPTZMoveRelative(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public PTZMoveRelativeResponse EndPTZMoveRelative(System.IAsyncResult result) {
            return base.Channel.EndPTZMoveRelative(result);
        }
        
        private System.IAsyncResult OnBeginPTZMoveRelative(object[] inValues, System.AsyncCallback callback, object asyncState) {
            PTZMoveRelativeRequest request = ((PTZMoveRelativeRequest)(inValues[0]));
            return this.BeginPTZMoveRelative(request, callback, asyncState);
        }
        
        private object[] OnEndPTZMoveRelative(System.IAsyncResult result) {
            PTZMoveRelativeResponse retVal = this.EndPTZMoveRelative(result);
            return new object[] {
                    retVal};
        }
        
        private void OnPTZMoveRelativeCompleted(object state) {
            if ((this.PTZMoveRelativeCompleted != null)) {
                System.ServiceModel.ClientBase<RecorderCommandServiceSoap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<RecorderCommandServiceSoap>.InvokeAsyncCompletedEventArgs)(state));
                this.PTZMoveRelativeCompleted(this, new PTZMoveRelativeCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void PTZMoveRelativeAsync(PTZMoveRelativeRequest request) {
            this.PTZMoveRelativeAsync(request, null);
        }
        
        public void PTZMoveRelativeAsync(PTZMoveRelativeRequest request, object userState) {
            if ((this.onBeginPTZMoveRelativeDelegate == null)) {
                this.onBeginPTZMoveRelativeDelegate = new System.ServiceModel.ClientBase<RecorderCommandServiceSoap>.BeginOperationDelegate(this.OnBeginPTZMoveRelative);
            }
            if ((this.onEndPTZMoveRelativeDelegate == null)) {
                this.onEndPTZMoveRelativeDelegate = new System.ServiceModel.ClientBase<RecorderCommandServiceSoap>.EndOperationDelegate(this.OnEndPTZMoveRelative);
            }
            if ((this.onPTZMoveRelativeCompletedDelegate == null)) {
                this.onPTZMoveRelativeCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnPTZMoveRelativeCompleted);
            }
            base.InvokeAsync(this.onBeginPTZMoveRelativeDelegate, new object[] {
                        request}, this.onEndPTZMoveRelativeDelegate, this.onPTZMoveRelativeCompletedDelegate, userState);
        }

        public PTZMoveHomeResponse PTZMoveHome(PTZMoveHomeRequest request)
        {
            return base.Channel.PTZMoveHome(request);
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginPTZMoveHome(PTZMoveHomeRequest request, System.AsyncCallback callback, object asyncState)
        {
            return base.Channel.BeginPTZMoveHome(request, callback, asyncState);
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public PTZMoveHomeResponse EndPTZMoveHome(System.IAsyncResult result)
        {
            return base.Channel.EndPTZMoveHome(result);
        }

        private System.IAsyncResult OnBeginPTZMoveHome(object[] inValues, System.AsyncCallback callback, object asyncState)
        {
            PTZMoveHomeRequest request = ((PTZMoveHomeRequest)(inValues[0]));
            return this.BeginPTZMoveHome(request, callback, asyncState);
        }

        private object[] OnEndPTZMoveHome(System.IAsyncResult result)
        {
            PTZMoveHomeResponse retVal = this.EndPTZMoveHome(result);
            return new object[] {
                    retVal};
        }

        private void OnPTZMoveHomeCompleted(object state)
        {
            if ((this.PTZMoveHomeCompleted != null))
            {
                System.ServiceModel.ClientBase<RecorderCommandServiceSoap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<RecorderCommandServiceSoap>.InvokeAsyncCompletedEventArgs)(state));
                this.PTZMoveHomeCompleted(this, new PTZMoveHomeCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }

        public void PTZMoveHomeAsync(PTZMoveHomeRequest request)
        {
            this.PTZMoveHomeAsync(request, null);
        }

        public void PTZMoveHomeAsync(PTZMoveHomeRequest request, object userState)
        {
            if ((this.onBeginPTZMoveHomeDelegate == null))
            {
                this.onBeginPTZMoveHomeDelegate = new System.ServiceModel.ClientBase<RecorderCommandServiceSoap>.BeginOperationDelegate(this.OnBeginPTZMoveHome);
            }
            if ((this.onEndPTZMoveHomeDelegate == null))
            {
                this.onEndPTZMoveHomeDelegate = new System.ServiceModel.ClientBase<RecorderCommandServiceSoap>.EndOperationDelegate(this.OnEndPTZMoveHome);
            }
            if ((this.onPTZMoveHomeCompletedDelegate == null))
            {
                this.onPTZMoveHomeCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnPTZMoveHomeCompleted);
            }
            base.InvokeAsync(this.onBeginPTZMoveHomeDelegate, new object[] {
                        request}, this.onEndPTZMoveHomeDelegate, this.onPTZMoveHomeCompletedDelegate, userState);
        }
        
        public PTZMoveStartResponse PTZMoveStart(PTZMoveStartRequest request) {
            return base.Channel.PTZMoveStart(request);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginPTZMoveStart(PTZMoveStartRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginPTZMoveStart(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public PTZMoveStartResponse EndPTZMoveStart(System.IAsyncResult result) {
            return base.Channel.EndPTZMoveStart(result);
        }
        
        private System.IAsyncResult OnBeginPTZMoveStart(object[] inValues, System.AsyncCallback callback, object asyncState) {
            PTZMoveStartRequest request = ((PTZMoveStartRequest)(inValues[0]));
            return this.BeginPTZMoveStart(request, callback, asyncState);
        }
        
        private object[] OnEndPTZMoveStart(System.IAsyncResult result) {
            PTZMoveStartResponse retVal = this.EndPTZMoveStart(result);
            return new object[] {
                    retVal};
        }
        
        private void OnPTZMoveStartCompleted(object state) {
            if ((this.PTZMoveStartCompleted != null)) {
                System.ServiceModel.ClientBase<RecorderCommandServiceSoap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<RecorderCommandServiceSoap>.InvokeAsyncCompletedEventArgs)(state));
                this.PTZMoveStartCompleted(this, new PTZMoveStartCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void PTZMoveStartAsync(PTZMoveStartRequest request) {
            this.PTZMoveStartAsync(request, null);
        }
        
        public void PTZMoveStartAsync(PTZMoveStartRequest request, object userState) {
            if ((this.onBeginPTZMoveStartDelegate == null)) {
                this.onBeginPTZMoveStartDelegate = new System.ServiceModel.ClientBase<RecorderCommandServiceSoap>.BeginOperationDelegate(this.OnBeginPTZMoveStart);
            }
            if ((this.onEndPTZMoveStartDelegate == null)) {
                this.onEndPTZMoveStartDelegate = new System.ServiceModel.ClientBase<RecorderCommandServiceSoap>.EndOperationDelegate(this.OnEndPTZMoveStart);
            }
            if ((this.onPTZMoveStartCompletedDelegate == null)) {
                this.onPTZMoveStartCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnPTZMoveStartCompleted);
            }
            base.InvokeAsync(this.onBeginPTZMoveStartDelegate, new object[] {
                        request}, this.onEndPTZMoveStartDelegate, this.onPTZMoveStartCompletedDelegate, userState);
        }
        
        public PTZMoveStopResponse PTZMoveStop(PTZMoveStopRequest request) {
            return base.Channel.PTZMoveStop(request);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginPTZMoveStop(PTZMoveStopRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginPTZMoveStop(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public PTZMoveStopResponse EndPTZMoveStop(System.IAsyncResult result) {
            return base.Channel.EndPTZMoveStop(result);
        }
        
        private System.IAsyncResult OnBeginPTZMoveStop(object[] inValues, System.AsyncCallback callback, object asyncState) {
            PTZMoveStopRequest request = ((PTZMoveStopRequest)(inValues[0]));
            return this.BeginPTZMoveStop(request, callback, asyncState);
        }
        
        private object[] OnEndPTZMoveStop(System.IAsyncResult result) {
            PTZMoveStopResponse retVal = this.EndPTZMoveStop(result);
            return new object[] {
                    retVal};
        }
        
        private void OnPTZMoveStopCompleted(object state) {
            if ((this.PTZMoveStopCompleted != null)) {
                System.ServiceModel.ClientBase<RecorderCommandServiceSoap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<RecorderCommandServiceSoap>.InvokeAsyncCompletedEventArgs)(state));
                this.PTZMoveStopCompleted(this, new PTZMoveStopCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void PTZMoveStopAsync(PTZMoveStopRequest request) {
            this.PTZMoveStopAsync(request, null);
        }
        
        public void PTZMoveStopAsync(PTZMoveStopRequest request, object userState) {
            if ((this.onBeginPTZMoveStopDelegate == null)) {
                this.onBeginPTZMoveStopDelegate = new System.ServiceModel.ClientBase<RecorderCommandServiceSoap>.BeginOperationDelegate(this.OnBeginPTZMoveStop);
            }
            if ((this.onEndPTZMoveStopDelegate == null)) {
                this.onEndPTZMoveStopDelegate = new System.ServiceModel.ClientBase<RecorderCommandServiceSoap>.EndOperationDelegate(this.OnEndPTZMoveStop);
            }
            if ((this.onPTZMoveStopCompletedDelegate == null)) {
                this.onPTZMoveStopCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnPTZMoveStopCompleted);
            }
            base.InvokeAsync(this.onBeginPTZMoveStopDelegate, new object[] {
                        request}, this.onEndPTZMoveStopDelegate, this.onPTZMoveStopCompletedDelegate, userState);
        }
        
        public PTZCenterResponse PTZCenter(PTZCenterRequest request) {
            return base.Channel.PTZCenter(request);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginPTZCenter(PTZCenterRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginPTZCenter(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public PTZCenterResponse EndPTZCenter(System.IAsyncResult result) {
            return base.Channel.EndPTZCenter(result);
        }
        
        private System.IAsyncResult OnBeginPTZCenter(object[] inValues, System.AsyncCallback callback, object asyncState) {
            PTZCenterRequest request = ((PTZCenterRequest)(inValues[0]));
            return this.BeginPTZCenter(request, callback, asyncState);
        }
        
        private object[] OnEndPTZCenter(System.IAsyncResult result) {
            PTZCenterResponse retVal = this.EndPTZCenter(result);
            return new object[] {
                    retVal};
        }
        
        private void OnPTZCenterCompleted(object state) {
            if ((this.PTZCenterCompleted != null)) {
                System.ServiceModel.ClientBase<RecorderCommandServiceSoap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<RecorderCommandServiceSoap>.InvokeAsyncCompletedEventArgs)(state));
                this.PTZCenterCompleted(this, new PTZCenterCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void PTZCenterAsync(PTZCenterRequest request) {
            this.PTZCenterAsync(request, null);
        }
        
        public void PTZCenterAsync(PTZCenterRequest request, object userState) {
            if ((this.onBeginPTZCenterDelegate == null)) {
                this.onBeginPTZCenterDelegate = new System.ServiceModel.ClientBase<RecorderCommandServiceSoap>.BeginOperationDelegate(this.OnBeginPTZCenter);
            }
            if ((this.onEndPTZCenterDelegate == null)) {
                this.onEndPTZCenterDelegate = new System.ServiceModel.ClientBase<RecorderCommandServiceSoap>.EndOperationDelegate(this.OnEndPTZCenter);
            }
            if ((this.onPTZCenterCompletedDelegate == null)) {
                this.onPTZCenterCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnPTZCenterCompleted);
            }
            base.InvokeAsync(this.onBeginPTZCenterDelegate, new object[] {
                        request}, this.onEndPTZCenterDelegate, this.onPTZCenterCompletedDelegate, userState);
        }
        
        public PTZRectangleResponse PTZRectangle(PTZRectangleRequest request) {
            return base.Channel.PTZRectangle(request);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginPTZRectangle(PTZRectangleRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginPTZRectangle(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public PTZRectangleResponse EndPTZRectangle(System.IAsyncResult result) {
            return base.Channel.EndPTZRectangle(result);
        }
        
        private System.IAsyncResult OnBeginPTZRectangle(object[] inValues, System.AsyncCallback callback, object asyncState) {
            PTZRectangleRequest request = ((PTZRectangleRequest)(inValues[0]));
            return this.BeginPTZRectangle(request, callback, asyncState);
        }
        
        private object[] OnEndPTZRectangle(System.IAsyncResult result) {
            PTZRectangleResponse retVal = this.EndPTZRectangle(result);
            return new object[] {
                    retVal};
        }
        
        private void OnPTZRectangleCompleted(object state) {
            if ((this.PTZRectangleCompleted != null)) {
                System.ServiceModel.ClientBase<RecorderCommandServiceSoap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<RecorderCommandServiceSoap>.InvokeAsyncCompletedEventArgs)(state));
                this.PTZRectangleCompleted(this, new PTZRectangleCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void PTZRectangleAsync(PTZRectangleRequest request) {
            this.PTZRectangleAsync(request, null);
        }
        
        public void PTZRectangleAsync(PTZRectangleRequest request, object userState) {
            if ((this.onBeginPTZRectangleDelegate == null)) {
                this.onBeginPTZRectangleDelegate = new System.ServiceModel.ClientBase<RecorderCommandServiceSoap>.BeginOperationDelegate(this.OnBeginPTZRectangle);
            }
            if ((this.onEndPTZRectangleDelegate == null)) {
                this.onEndPTZRectangleDelegate = new System.ServiceModel.ClientBase<RecorderCommandServiceSoap>.EndOperationDelegate(this.OnEndPTZRectangle);
            }
            if ((this.onPTZRectangleCompletedDelegate == null)) {
                this.onPTZRectangleCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnPTZRectangleCompleted);
            }
            base.InvokeAsync(this.onBeginPTZRectangleDelegate, new object[] {
                        request}, this.onEndPTZRectangleDelegate, this.onPTZRectangleCompletedDelegate, userState);
        }
        
        public PTZGetAbsolutePositionResponse PTZGetAbsolutePosition(PTZGetAbsolutePositionRequest request) {
            return base.Channel.PTZGetAbsolutePosition(request);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginPTZGetAbsolutePosition(PTZGetAbsolutePositionRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginPTZGetAbsolutePosition(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public PTZGetAbsolutePositionResponse EndPTZGetAbsolutePosition(System.IAsyncResult result) {
            return base.Channel.EndPTZGetAbsolutePosition(result);
        }
        
        private System.IAsyncResult OnBeginPTZGetAbsolutePosition(object[] inValues, System.AsyncCallback callback, object asyncState) {
            PTZGetAbsolutePositionRequest request = ((PTZGetAbsolutePositionRequest)(inValues[0]));
            return this.BeginPTZGetAbsolutePosition(request, callback, asyncState);
        }
        
        private object[] OnEndPTZGetAbsolutePosition(System.IAsyncResult result) {
            PTZGetAbsolutePositionResponse retVal = this.EndPTZGetAbsolutePosition(result);
            return new object[] {
                    retVal};
        }
        
        private void OnPTZGetAbsolutePositionCompleted(object state) {
            if ((this.PTZGetAbsolutePositionCompleted != null)) {
                System.ServiceModel.ClientBase<RecorderCommandServiceSoap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<RecorderCommandServiceSoap>.InvokeAsyncCompletedEventArgs)(state));
                this.PTZGetAbsolutePositionCompleted(this, new PTZGetAbsolutePositionCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void PTZGetAbsolutePositionAsync(PTZGetAbsolutePositionRequest request) {
            this.PTZGetAbsolutePositionAsync(request, null);
        }
        
        public void PTZGetAbsolutePositionAsync(PTZGetAbsolutePositionRequest request, object userState) {
            if ((this.onBeginPTZGetAbsolutePositionDelegate == null)) {
                this.onBeginPTZGetAbsolutePositionDelegate = new System.ServiceModel.ClientBase<RecorderCommandServiceSoap>.BeginOperationDelegate(this.OnBeginPTZGetAbsolutePosition);
            }
            if ((this.onEndPTZGetAbsolutePositionDelegate == null)) {
                this.onEndPTZGetAbsolutePositionDelegate = new System.ServiceModel.ClientBase<RecorderCommandServiceSoap>.EndOperationDelegate(this.OnEndPTZGetAbsolutePosition);
            }
            if ((this.onPTZGetAbsolutePositionCompletedDelegate == null)) {
                this.onPTZGetAbsolutePositionCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnPTZGetAbsolutePositionCompleted);
            }
            base.InvokeAsync(this.onBeginPTZGetAbsolutePositionDelegate, new object[] {
                        request}, this.onEndPTZGetAbsolutePositionDelegate, this.onPTZGetAbsolutePositionCompletedDelegate, userState);
        }
        
        public PresetGetListResponse PresetGetList(PresetGetListRequest request) {
            return base.Channel.PresetGetList(request);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginPresetGetList(PresetGetListRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginPresetGetList(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public PresetGetListResponse EndPresetGetList(System.IAsyncResult result) {
            return base.Channel.EndPresetGetList(result);
        }
        
        private System.IAsyncResult OnBeginPresetGetList(object[] inValues, System.AsyncCallback callback, object asyncState) {
            PresetGetListRequest request = ((PresetGetListRequest)(inValues[0]));
            return this.BeginPresetGetList(request, callback, asyncState);
        }
        
        private object[] OnEndPresetGetList(System.IAsyncResult result) {
            PresetGetListResponse retVal = this.EndPresetGetList(result);
            return new object[] {
                    retVal};
        }
        
        private void OnPresetGetListCompleted(object state) {
            if ((this.PresetGetListCompleted != null)) {
                System.ServiceModel.ClientBase<RecorderCommandServiceSoap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<RecorderCommandServiceSoap>.InvokeAsyncCompletedEventArgs)(state));
                this.PresetGetListCompleted(this, new PresetGetListCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void PresetGetListAsync(PresetGetListRequest request) {
            this.PresetGetListAsync(request, null);
        }
        
        public void PresetGetListAsync(PresetGetListRequest request, object userState) {
            if ((this.onBeginPresetGetListDelegate == null)) {
                this.onBeginPresetGetListDelegate = new System.ServiceModel.ClientBase<RecorderCommandServiceSoap>.BeginOperationDelegate(this.OnBeginPresetGetList);
            }
            if ((this.onEndPresetGetListDelegate == null)) {
                this.onEndPresetGetListDelegate = new System.ServiceModel.ClientBase<RecorderCommandServiceSoap>.EndOperationDelegate(this.OnEndPresetGetList);
            }
            if ((this.onPresetGetListCompletedDelegate == null)) {
                this.onPresetGetListCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnPresetGetListCompleted);
            }
            base.InvokeAsync(this.onBeginPresetGetListDelegate, new object[] {
                        request}, this.onEndPresetGetListDelegate, this.onPresetGetListCompletedDelegate, userState);
        }
        
        public PresetMoveToResponse PresetMoveTo(PresetMoveToRequest request) {
            return base.Channel.PresetMoveTo(request);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginPresetMoveTo(PresetMoveToRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginPresetMoveTo(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public PresetMoveToResponse EndPresetMoveTo(System.IAsyncResult result) {
            return base.Channel.EndPresetMoveTo(result);
        }
        
        private System.IAsyncResult OnBeginPresetMoveTo(object[] inValues, System.AsyncCallback callback, object asyncState) {
            PresetMoveToRequest request = ((PresetMoveToRequest)(inValues[0]));
            return this.BeginPresetMoveTo(request, callback, asyncState);
        }
        
        private object[] OnEndPresetMoveTo(System.IAsyncResult result) {
            PresetMoveToResponse retVal = this.EndPresetMoveTo(result);
            return new object[] {
                    retVal};
        }
        
        private void OnPresetMoveToCompleted(object state) {
            if ((this.PresetMoveToCompleted != null)) {
                System.ServiceModel.ClientBase<RecorderCommandServiceSoap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<RecorderCommandServiceSoap>.InvokeAsyncCompletedEventArgs)(state));
                this.PresetMoveToCompleted(this, new PresetMoveToCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void PresetMoveToAsync(PresetMoveToRequest request) {
            this.PresetMoveToAsync(request, null);
        }
        
        public void PresetMoveToAsync(PresetMoveToRequest request, object userState) {
            if ((this.onBeginPresetMoveToDelegate == null)) {
                this.onBeginPresetMoveToDelegate = new System.ServiceModel.ClientBase<RecorderCommandServiceSoap>.BeginOperationDelegate(this.OnBeginPresetMoveTo);
            }
            if ((this.onEndPresetMoveToDelegate == null)) {
                this.onEndPresetMoveToDelegate = new System.ServiceModel.ClientBase<RecorderCommandServiceSoap>.EndOperationDelegate(this.OnEndPresetMoveTo);
            }
            if ((this.onPresetMoveToCompletedDelegate == null)) {
                this.onPresetMoveToCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnPresetMoveToCompleted);
            }
            base.InvokeAsync(this.onBeginPresetMoveToDelegate, new object[] {
                        request}, this.onEndPresetMoveToDelegate, this.onPresetMoveToCompletedDelegate, userState);
        }
        
        public PresetSetResponse PresetSet(PresetSetRequest request) {
            return base.Channel.PresetSet(request);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginPresetSet(PresetSetRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginPresetSet(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public PresetSetResponse EndPresetSet(System.IAsyncResult result) {
            return base.Channel.EndPresetSet(result);
        }
        
        private System.IAsyncResult OnBeginPresetSet(object[] inValues, System.AsyncCallback callback, object asyncState) {
            PresetSetRequest request = ((PresetSetRequest)(inValues[0]));
            return this.BeginPresetSet(request, callback, asyncState);
        }
        
        private object[] OnEndPresetSet(System.IAsyncResult result) {
            PresetSetResponse retVal = this.EndPresetSet(result);
            return new object[] {
                    retVal};
        }
        
        private void OnPresetSetCompleted(object state) {
            if ((this.PresetSetCompleted != null)) {
                System.ServiceModel.ClientBase<RecorderCommandServiceSoap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<RecorderCommandServiceSoap>.InvokeAsyncCompletedEventArgs)(state));
                this.PresetSetCompleted(this, new PresetSetCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void PresetSetAsync(PresetSetRequest request) {
            this.PresetSetAsync(request, null);
        }
        
        public void PresetSetAsync(PresetSetRequest request, object userState) {
            if ((this.onBeginPresetSetDelegate == null)) {
                this.onBeginPresetSetDelegate = new System.ServiceModel.ClientBase<RecorderCommandServiceSoap>.BeginOperationDelegate(this.OnBeginPresetSet);
            }
            if ((this.onEndPresetSetDelegate == null)) {
                this.onEndPresetSetDelegate = new System.ServiceModel.ClientBase<RecorderCommandServiceSoap>.EndOperationDelegate(this.OnEndPresetSet);
            }
            if ((this.onPresetSetCompletedDelegate == null)) {
                this.onPresetSetCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnPresetSetCompleted);
            }
            base.InvokeAsync(this.onBeginPresetSetDelegate, new object[] {
                        request}, this.onEndPresetSetDelegate, this.onPresetSetCompletedDelegate, userState);
        }
        
        public OutputActivateResponse OutputActivate(OutputActivateRequest request) {
            return base.Channel.OutputActivate(request);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginOutputActivate(OutputActivateRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginOutputActivate(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public OutputActivateResponse EndOutputActivate(System.IAsyncResult result) {
            return base.Channel.EndOutputActivate(result);
        }
        
        private System.IAsyncResult OnBeginOutputActivate(object[] inValues, System.AsyncCallback callback, object asyncState) {
            OutputActivateRequest request = ((OutputActivateRequest)(inValues[0]));
            return this.BeginOutputActivate(request, callback, asyncState);
        }
        
        private object[] OnEndOutputActivate(System.IAsyncResult result) {
            OutputActivateResponse retVal = this.EndOutputActivate(result);
            return new object[] {
                    retVal};
        }
        
        private void OnOutputActivateCompleted(object state) {
            if ((this.OutputActivateCompleted != null)) {
                System.ServiceModel.ClientBase<RecorderCommandServiceSoap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<RecorderCommandServiceSoap>.InvokeAsyncCompletedEventArgs)(state));
                this.OutputActivateCompleted(this, new OutputActivateCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void OutputActivateAsync(OutputActivateRequest request) {
            this.OutputActivateAsync(request, null);
        }
        
        public void OutputActivateAsync(OutputActivateRequest request, object userState) {
            if ((this.onBeginOutputActivateDelegate == null)) {
                this.onBeginOutputActivateDelegate = new System.ServiceModel.ClientBase<RecorderCommandServiceSoap>.BeginOperationDelegate(this.OnBeginOutputActivate);
            }
            if ((this.onEndOutputActivateDelegate == null)) {
                this.onEndOutputActivateDelegate = new System.ServiceModel.ClientBase<RecorderCommandServiceSoap>.EndOperationDelegate(this.OnEndOutputActivate);
            }
            if ((this.onOutputActivateCompletedDelegate == null)) {
                this.onOutputActivateCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnOutputActivateCompleted);
            }
            base.InvokeAsync(this.onBeginOutputActivateDelegate, new object[] {
                        request}, this.onEndOutputActivateDelegate, this.onOutputActivateCompletedDelegate, userState);
        }
        
        public OutputDeactivateResponse OutputDeactivate(OutputDeactivateRequest request) {
            return base.Channel.OutputDeactivate(request);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginOutputDeactivate(OutputDeactivateRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginOutputDeactivate(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public OutputDeactivateResponse EndOutputDeactivate(System.IAsyncResult result) {
            return base.Channel.EndOutputDeactivate(result);
        }
        
        private System.IAsyncResult OnBeginOutputDeactivate(object[] inValues, System.AsyncCallback callback, object asyncState) {
            OutputDeactivateRequest request = ((OutputDeactivateRequest)(inValues[0]));
            return this.BeginOutputDeactivate(request, callback, asyncState);
        }
        
        private object[] OnEndOutputDeactivate(System.IAsyncResult result) {
            OutputDeactivateResponse retVal = this.EndOutputDeactivate(result);
            return new object[] {
                    retVal};
        }
        
        private void OnOutputDeactivateCompleted(object state) {
            if ((this.OutputDeactivateCompleted != null)) {
                System.ServiceModel.ClientBase<RecorderCommandServiceSoap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<RecorderCommandServiceSoap>.InvokeAsyncCompletedEventArgs)(state));
                this.OutputDeactivateCompleted(this, new OutputDeactivateCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void OutputDeactivateAsync(OutputDeactivateRequest request) {
            this.OutputDeactivateAsync(request, null);
        }
        
        public void OutputDeactivateAsync(OutputDeactivateRequest request, object userState) {
            if ((this.onBeginOutputDeactivateDelegate == null)) {
                this.onBeginOutputDeactivateDelegate = new System.ServiceModel.ClientBase<RecorderCommandServiceSoap>.BeginOperationDelegate(this.OnBeginOutputDeactivate);
            }
            if ((this.onEndOutputDeactivateDelegate == null)) {
                this.onEndOutputDeactivateDelegate = new System.ServiceModel.ClientBase<RecorderCommandServiceSoap>.EndOperationDelegate(this.OnEndOutputDeactivate);
            }
            if ((this.onOutputDeactivateCompletedDelegate == null)) {
                this.onOutputDeactivateCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnOutputDeactivateCompleted);
            }
            base.InvokeAsync(this.onBeginOutputDeactivateDelegate, new object[] {
                        request}, this.onEndOutputDeactivateDelegate, this.onOutputDeactivateCompletedDelegate, userState);
        }
        
        public OutputTriggerResponse OutputTrigger(OutputTriggerRequest request) {
            return base.Channel.OutputTrigger(request);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginOutputTrigger(OutputTriggerRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginOutputTrigger(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public OutputTriggerResponse EndOutputTrigger(System.IAsyncResult result) {
            return base.Channel.EndOutputTrigger(result);
        }
        
        private System.IAsyncResult OnBeginOutputTrigger(object[] inValues, System.AsyncCallback callback, object asyncState) {
            OutputTriggerRequest request = ((OutputTriggerRequest)(inValues[0]));
            return this.BeginOutputTrigger(request, callback, asyncState);
        }
        
        private object[] OnEndOutputTrigger(System.IAsyncResult result) {
            OutputTriggerResponse retVal = this.EndOutputTrigger(result);
            return new object[] {
                    retVal};
        }
        
        private void OnOutputTriggerCompleted(object state) {
            if ((this.OutputTriggerCompleted != null)) {
                System.ServiceModel.ClientBase<RecorderCommandServiceSoap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<RecorderCommandServiceSoap>.InvokeAsyncCompletedEventArgs)(state));
                this.OutputTriggerCompleted(this, new OutputTriggerCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void OutputTriggerAsync(OutputTriggerRequest request) {
            this.OutputTriggerAsync(request, null);
        }
        
        public void OutputTriggerAsync(OutputTriggerRequest request, object userState) {
            if ((this.onBeginOutputTriggerDelegate == null)) {
                this.onBeginOutputTriggerDelegate = new System.ServiceModel.ClientBase<RecorderCommandServiceSoap>.BeginOperationDelegate(this.OnBeginOutputTrigger);
            }
            if ((this.onEndOutputTriggerDelegate == null)) {
                this.onEndOutputTriggerDelegate = new System.ServiceModel.ClientBase<RecorderCommandServiceSoap>.EndOperationDelegate(this.OnEndOutputTrigger);
            }
            if ((this.onOutputTriggerCompletedDelegate == null)) {
                this.onOutputTriggerCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnOutputTriggerCompleted);
            }
            base.InvokeAsync(this.onBeginOutputTriggerDelegate, new object[] {
                        request}, this.onEndOutputTriggerDelegate, this.onOutputTriggerCompletedDelegate, userState);
        }
        
        public OutputGetStateResponse OutputGetState(OutputGetStateRequest request) {
            return base.Channel.OutputGetState(request);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginOutputGetState(OutputGetStateRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginOutputGetState(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public OutputGetStateResponse EndOutputGetState(System.IAsyncResult result) {
            return base.Channel.EndOutputGetState(result);
        }
        
        private System.IAsyncResult OnBeginOutputGetState(object[] inValues, System.AsyncCallback callback, object asyncState) {
            OutputGetStateRequest request = ((OutputGetStateRequest)(inValues[0]));
            return this.BeginOutputGetState(request, callback, asyncState);
        }
        
        private object[] OnEndOutputGetState(System.IAsyncResult result) {
            OutputGetStateResponse retVal = this.EndOutputGetState(result);
            return new object[] {
                    retVal};
        }
        
        private void OnOutputGetStateCompleted(object state) {
            if ((this.OutputGetStateCompleted != null)) {
                System.ServiceModel.ClientBase<RecorderCommandServiceSoap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<RecorderCommandServiceSoap>.InvokeAsyncCompletedEventArgs)(state));
                this.OutputGetStateCompleted(this, new OutputGetStateCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void OutputGetStateAsync(OutputGetStateRequest request) {
            this.OutputGetStateAsync(request, null);
        }
        
        public void OutputGetStateAsync(OutputGetStateRequest request, object userState) {
            if ((this.onBeginOutputGetStateDelegate == null)) {
                this.onBeginOutputGetStateDelegate = new System.ServiceModel.ClientBase<RecorderCommandServiceSoap>.BeginOperationDelegate(this.OnBeginOutputGetState);
            }
            if ((this.onEndOutputGetStateDelegate == null)) {
                this.onEndOutputGetStateDelegate = new System.ServiceModel.ClientBase<RecorderCommandServiceSoap>.EndOperationDelegate(this.OnEndOutputGetState);
            }
            if ((this.onOutputGetStateCompletedDelegate == null)) {
                this.onOutputGetStateCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnOutputGetStateCompleted);
            }
            base.InvokeAsync(this.onBeginOutputGetStateDelegate, new object[] {
                        request}, this.onEndOutputGetStateDelegate, this.onOutputGetStateCompletedDelegate, userState);
        }
        
        public SequencesGetTypesResponse SequencesGetTypes(SequencesGetTypesRequest request) {
            return base.Channel.SequencesGetTypes(request);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginSequencesGetTypes(SequencesGetTypesRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginSequencesGetTypes(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public SequencesGetTypesResponse EndSequencesGetTypes(System.IAsyncResult result) {
            return base.Channel.EndSequencesGetTypes(result);
        }
        
        private System.IAsyncResult OnBeginSequencesGetTypes(object[] inValues, System.AsyncCallback callback, object asyncState) {
            SequencesGetTypesRequest request = ((SequencesGetTypesRequest)(inValues[0]));
            return this.BeginSequencesGetTypes(request, callback, asyncState);
        }
        
        private object[] OnEndSequencesGetTypes(System.IAsyncResult result) {
            SequencesGetTypesResponse retVal = this.EndSequencesGetTypes(result);
            return new object[] {
                    retVal};
        }
        
        private void OnSequencesGetTypesCompleted(object state) {
            if ((this.SequencesGetTypesCompleted != null)) {
                System.ServiceModel.ClientBase<RecorderCommandServiceSoap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<RecorderCommandServiceSoap>.InvokeAsyncCompletedEventArgs)(state));
                this.SequencesGetTypesCompleted(this, new SequencesGetTypesCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void SequencesGetTypesAsync(SequencesGetTypesRequest request) {
            this.SequencesGetTypesAsync(request, null);
        }
        
        public void SequencesGetTypesAsync(SequencesGetTypesRequest request, object userState) {
            if ((this.onBeginSequencesGetTypesDelegate == null)) {
                this.onBeginSequencesGetTypesDelegate = new System.ServiceModel.ClientBase<RecorderCommandServiceSoap>.BeginOperationDelegate(this.OnBeginSequencesGetTypes);
            }
            if ((this.onEndSequencesGetTypesDelegate == null)) {
                this.onEndSequencesGetTypesDelegate = new System.ServiceModel.ClientBase<RecorderCommandServiceSoap>.EndOperationDelegate(this.OnEndSequencesGetTypes);
            }
            if ((this.onSequencesGetTypesCompletedDelegate == null)) {
                this.onSequencesGetTypesCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnSequencesGetTypesCompleted);
            }
            base.InvokeAsync(this.onBeginSequencesGetTypesDelegate, new object[] {
                        request}, this.onEndSequencesGetTypesDelegate, this.onSequencesGetTypesCompletedDelegate, userState);
        }
        
        public SequencesGetResponse SequencesGet(SequencesGetRequest request) {
            return base.Channel.SequencesGet(request);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginSequencesGet(SequencesGetRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginSequencesGet(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public SequencesGetResponse EndSequencesGet(System.IAsyncResult result) {
            return base.Channel.EndSequencesGet(result);
        }
        
        private System.IAsyncResult OnBeginSequencesGet(object[] inValues, System.AsyncCallback callback, object asyncState) {
            SequencesGetRequest request = ((SequencesGetRequest)(inValues[0]));
            return this.BeginSequencesGet(request, callback, asyncState);
        }
        
        private object[] OnEndSequencesGet(System.IAsyncResult result) {
            SequencesGetResponse retVal = this.EndSequencesGet(result);
            return new object[] {
                    retVal};
        }
        
        private void OnSequencesGetCompleted(object state) {
            if ((this.SequencesGetCompleted != null)) {
                System.ServiceModel.ClientBase<RecorderCommandServiceSoap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<RecorderCommandServiceSoap>.InvokeAsyncCompletedEventArgs)(state));
                this.SequencesGetCompleted(this, new SequencesGetCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void SequencesGetAsync(SequencesGetRequest request) {
            this.SequencesGetAsync(request, null);
        }
        
        public void SequencesGetAsync(SequencesGetRequest request, object userState) {
            if ((this.onBeginSequencesGetDelegate == null)) {
                this.onBeginSequencesGetDelegate = new System.ServiceModel.ClientBase<RecorderCommandServiceSoap>.BeginOperationDelegate(this.OnBeginSequencesGet);
            }
            if ((this.onEndSequencesGetDelegate == null)) {
                this.onEndSequencesGetDelegate = new System.ServiceModel.ClientBase<RecorderCommandServiceSoap>.EndOperationDelegate(this.OnEndSequencesGet);
            }
            if ((this.onSequencesGetCompletedDelegate == null)) {
                this.onSequencesGetCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnSequencesGetCompleted);
            }
            base.InvokeAsync(this.onBeginSequencesGetDelegate, new object[] {
                        request}, this.onEndSequencesGetDelegate, this.onSequencesGetCompletedDelegate, userState);
        }
        
        public SequencesGetAroundResponse SequencesGetAround(SequencesGetAroundRequest request) {
            return base.Channel.SequencesGetAround(request);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginSequencesGetAround(SequencesGetAroundRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginSequencesGetAround(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public SequencesGetAroundResponse EndSequencesGetAround(System.IAsyncResult result) {
            return base.Channel.EndSequencesGetAround(result);
        }
        
        private System.IAsyncResult OnBeginSequencesGetAround(object[] inValues, System.AsyncCallback callback, object asyncState) {
            SequencesGetAroundRequest request = ((SequencesGetAroundRequest)(inValues[0]));
            return this.BeginSequencesGetAround(request, callback, asyncState);
        }
        
        private object[] OnEndSequencesGetAround(System.IAsyncResult result) {
            SequencesGetAroundResponse retVal = this.EndSequencesGetAround(result);
            return new object[] {
                    retVal};
        }
        
        private void OnSequencesGetAroundCompleted(object state) {
            if ((this.SequencesGetAroundCompleted != null)) {
                System.ServiceModel.ClientBase<RecorderCommandServiceSoap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<RecorderCommandServiceSoap>.InvokeAsyncCompletedEventArgs)(state));
                this.SequencesGetAroundCompleted(this, new SequencesGetAroundCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void SequencesGetAroundAsync(SequencesGetAroundRequest request) {
            this.SequencesGetAroundAsync(request, null);
        }
        
        public void SequencesGetAroundAsync(SequencesGetAroundRequest request, object userState) {
            if ((this.onBeginSequencesGetAroundDelegate == null)) {
                this.onBeginSequencesGetAroundDelegate = new System.ServiceModel.ClientBase<RecorderCommandServiceSoap>.BeginOperationDelegate(this.OnBeginSequencesGetAround);
            }
            if ((this.onEndSequencesGetAroundDelegate == null)) {
                this.onEndSequencesGetAroundDelegate = new System.ServiceModel.ClientBase<RecorderCommandServiceSoap>.EndOperationDelegate(this.OnEndSequencesGetAround);
            }
            if ((this.onSequencesGetAroundCompletedDelegate == null)) {
                this.onSequencesGetAroundCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnSequencesGetAroundCompleted);
            }
            base.InvokeAsync(this.onBeginSequencesGetAroundDelegate, new object[] {
                        request}, this.onEndSequencesGetAroundDelegate, this.onSequencesGetAroundCompletedDelegate, userState);
        }
        
        public SequencesGetAroundWithSpanResponse SequencesGetAroundWithSpan(SequencesGetAroundWithSpanRequest request) {
            return base.Channel.SequencesGetAroundWithSpan(request);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginSequencesGetAroundWithSpan(SequencesGetAroundWithSpanRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginSequencesGetAroundWithSpan(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public SequencesGetAroundWithSpanResponse EndSequencesGetAroundWithSpan(System.IAsyncResult result) {
            return base.Channel.EndSequencesGetAroundWithSpan(result);
        }
        
        private System.IAsyncResult OnBeginSequencesGetAroundWithSpan(object[] inValues, System.AsyncCallback callback, object asyncState) {
            SequencesGetAroundWithSpanRequest request = ((SequencesGetAroundWithSpanRequest)(inValues[0]));
            return this.BeginSequencesGetAroundWithSpan(request, callback, asyncState);
        }
        
        private object[] OnEndSequencesGetAroundWithSpan(System.IAsyncResult result) {
            SequencesGetAroundWithSpanResponse retVal = this.EndSequencesGetAroundWithSpan(result);
            return new object[] {
                    retVal};
        }
        
        private void OnSequencesGetAroundWithSpanCompleted(object state) {
            if ((this.SequencesGetAroundWithSpanCompleted != null)) {
                System.ServiceModel.ClientBase<RecorderCommandServiceSoap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<RecorderCommandServiceSoap>.InvokeAsyncCompletedEventArgs)(state));
                this.SequencesGetAroundWithSpanCompleted(this, new SequencesGetAroundWithSpanCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void SequencesGetAroundWithSpanAsync(SequencesGetAroundWithSpanRequest request) {
            this.SequencesGetAroundWithSpanAsync(request, null);
        }
        
        public void SequencesGetAroundWithSpanAsync(SequencesGetAroundWithSpanRequest request, object userState) {
            if ((this.onBeginSequencesGetAroundWithSpanDelegate == null)) {
                this.onBeginSequencesGetAroundWithSpanDelegate = new System.ServiceModel.ClientBase<RecorderCommandServiceSoap>.BeginOperationDelegate(this.OnBeginSequencesGetAroundWithSpan);
            }
            if ((this.onEndSequencesGetAroundWithSpanDelegate == null)) {
                this.onEndSequencesGetAroundWithSpanDelegate = new System.ServiceModel.ClientBase<RecorderCommandServiceSoap>.EndOperationDelegate(this.OnEndSequencesGetAroundWithSpan);
            }
            if ((this.onSequencesGetAroundWithSpanCompletedDelegate == null)) {
                this.onSequencesGetAroundWithSpanCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnSequencesGetAroundWithSpanCompleted);
            }
            base.InvokeAsync(this.onBeginSequencesGetAroundWithSpanDelegate, new object[] {
                        request}, this.onEndSequencesGetAroundWithSpanDelegate, this.onSequencesGetAroundWithSpanCompletedDelegate, userState);
        }
        
        public TimeLineInformationGetResponse TimeLineInformationGet(TimeLineInformationGetRequest request) {
            return base.Channel.TimeLineInformationGet(request);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginTimeLineInformationGet(TimeLineInformationGetRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginTimeLineInformationGet(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public TimeLineInformationGetResponse EndTimeLineInformationGet(System.IAsyncResult result) {
            return base.Channel.EndTimeLineInformationGet(result);
        }
        
        private System.IAsyncResult OnBeginTimeLineInformationGet(object[] inValues, System.AsyncCallback callback, object asyncState) {
            TimeLineInformationGetRequest request = ((TimeLineInformationGetRequest)(inValues[0]));
            return this.BeginTimeLineInformationGet(request, callback, asyncState);
        }
        
        private object[] OnEndTimeLineInformationGet(System.IAsyncResult result) {
            TimeLineInformationGetResponse retVal = this.EndTimeLineInformationGet(result);
            return new object[] {
                    retVal};
        }
        
        private void OnTimeLineInformationGetCompleted(object state) {
            if ((this.TimeLineInformationGetCompleted != null)) {
                System.ServiceModel.ClientBase<RecorderCommandServiceSoap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<RecorderCommandServiceSoap>.InvokeAsyncCompletedEventArgs)(state));
                this.TimeLineInformationGetCompleted(this, new TimeLineInformationGetCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void TimeLineInformationGetAsync(TimeLineInformationGetRequest request) {
            this.TimeLineInformationGetAsync(request, null);
        }
        
        public void TimeLineInformationGetAsync(TimeLineInformationGetRequest request, object userState) {
            if ((this.onBeginTimeLineInformationGetDelegate == null)) {
                this.onBeginTimeLineInformationGetDelegate = new System.ServiceModel.ClientBase<RecorderCommandServiceSoap>.BeginOperationDelegate(this.OnBeginTimeLineInformationGet);
            }
            if ((this.onEndTimeLineInformationGetDelegate == null)) {
                this.onEndTimeLineInformationGetDelegate = new System.ServiceModel.ClientBase<RecorderCommandServiceSoap>.EndOperationDelegate(this.OnEndTimeLineInformationGet);
            }
            if ((this.onTimeLineInformationGetCompletedDelegate == null)) {
                this.onTimeLineInformationGetCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnTimeLineInformationGetCompleted);
            }
            base.InvokeAsync(this.onBeginTimeLineInformationGetDelegate, new object[] {
                        request}, this.onEndTimeLineInformationGetDelegate, this.onTimeLineInformationGetCompletedDelegate, userState);
        }
        
        public SmartSearchStartResponse SmartSearchStart(SmartSearchStartRequest request) {
            return base.Channel.SmartSearchStart(request);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginSmartSearchStart(SmartSearchStartRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginSmartSearchStart(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public SmartSearchStartResponse EndSmartSearchStart(System.IAsyncResult result) {
            return base.Channel.EndSmartSearchStart(result);
        }
        
        private System.IAsyncResult OnBeginSmartSearchStart(object[] inValues, System.AsyncCallback callback, object asyncState) {
            SmartSearchStartRequest request = ((SmartSearchStartRequest)(inValues[0]));
            return this.BeginSmartSearchStart(request, callback, asyncState);
        }
        
        private object[] OnEndSmartSearchStart(System.IAsyncResult result) {
            SmartSearchStartResponse retVal = this.EndSmartSearchStart(result);
            return new object[] {
                    retVal};
        }
        
        private void OnSmartSearchStartCompleted(object state) {
            if ((this.SmartSearchStartCompleted != null)) {
                System.ServiceModel.ClientBase<RecorderCommandServiceSoap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<RecorderCommandServiceSoap>.InvokeAsyncCompletedEventArgs)(state));
                this.SmartSearchStartCompleted(this, new SmartSearchStartCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void SmartSearchStartAsync(SmartSearchStartRequest request) {
            this.SmartSearchStartAsync(request, null);
        }
        
        public void SmartSearchStartAsync(SmartSearchStartRequest request, object userState) {
            if ((this.onBeginSmartSearchStartDelegate == null)) {
                this.onBeginSmartSearchStartDelegate = new System.ServiceModel.ClientBase<RecorderCommandServiceSoap>.BeginOperationDelegate(this.OnBeginSmartSearchStart);
            }
            if ((this.onEndSmartSearchStartDelegate == null)) {
                this.onEndSmartSearchStartDelegate = new System.ServiceModel.ClientBase<RecorderCommandServiceSoap>.EndOperationDelegate(this.OnEndSmartSearchStart);
            }
            if ((this.onSmartSearchStartCompletedDelegate == null)) {
                this.onSmartSearchStartCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnSmartSearchStartCompleted);
            }
            base.InvokeAsync(this.onBeginSmartSearchStartDelegate, new object[] {
                        request}, this.onEndSmartSearchStartDelegate, this.onSmartSearchStartCompletedDelegate, userState);
        }
        
        public SmartSearchCancelResponse SmartSearchCancel(SmartSearchCancelRequest request) {
            return base.Channel.SmartSearchCancel(request);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginSmartSearchCancel(SmartSearchCancelRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginSmartSearchCancel(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public SmartSearchCancelResponse EndSmartSearchCancel(System.IAsyncResult result) {
            return base.Channel.EndSmartSearchCancel(result);
        }
        
        private System.IAsyncResult OnBeginSmartSearchCancel(object[] inValues, System.AsyncCallback callback, object asyncState) {
            SmartSearchCancelRequest request = ((SmartSearchCancelRequest)(inValues[0]));
            return this.BeginSmartSearchCancel(request, callback, asyncState);
        }
        
        private object[] OnEndSmartSearchCancel(System.IAsyncResult result) {
            SmartSearchCancelResponse retVal = this.EndSmartSearchCancel(result);
            return new object[] {
                    retVal};
        }
        
        private void OnSmartSearchCancelCompleted(object state) {
            if ((this.SmartSearchCancelCompleted != null)) {
                System.ServiceModel.ClientBase<RecorderCommandServiceSoap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<RecorderCommandServiceSoap>.InvokeAsyncCompletedEventArgs)(state));
                this.SmartSearchCancelCompleted(this, new SmartSearchCancelCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void SmartSearchCancelAsync(SmartSearchCancelRequest request) {
            this.SmartSearchCancelAsync(request, null);
        }
        
        public void SmartSearchCancelAsync(SmartSearchCancelRequest request, object userState) {
            if ((this.onBeginSmartSearchCancelDelegate == null)) {
                this.onBeginSmartSearchCancelDelegate = new System.ServiceModel.ClientBase<RecorderCommandServiceSoap>.BeginOperationDelegate(this.OnBeginSmartSearchCancel);
            }
            if ((this.onEndSmartSearchCancelDelegate == null)) {
                this.onEndSmartSearchCancelDelegate = new System.ServiceModel.ClientBase<RecorderCommandServiceSoap>.EndOperationDelegate(this.OnEndSmartSearchCancel);
            }
            if ((this.onSmartSearchCancelCompletedDelegate == null)) {
                this.onSmartSearchCancelCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnSmartSearchCancelCompleted);
            }
            base.InvokeAsync(this.onBeginSmartSearchCancelDelegate, new object[] {
                        request}, this.onEndSmartSearchCancelDelegate, this.onSmartSearchCancelCompletedDelegate, userState);
        }
        
        public SmartSearchGetStatusResponse SmartSearchGetStatus(SmartSearchGetStatusRequest request) {
            return base.Channel.SmartSearchGetStatus(request);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginSmartSearchGetStatus(SmartSearchGetStatusRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginSmartSearchGetStatus(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public SmartSearchGetStatusResponse EndSmartSearchGetStatus(System.IAsyncResult result) {
            return base.Channel.EndSmartSearchGetStatus(result);
        }
        
        private System.IAsyncResult OnBeginSmartSearchGetStatus(object[] inValues, System.AsyncCallback callback, object asyncState) {
            SmartSearchGetStatusRequest request = ((SmartSearchGetStatusRequest)(inValues[0]));
            return this.BeginSmartSearchGetStatus(request, callback, asyncState);
        }
        
        private object[] OnEndSmartSearchGetStatus(System.IAsyncResult result) {
            SmartSearchGetStatusResponse retVal = this.EndSmartSearchGetStatus(result);
            return new object[] {
                    retVal};
        }
        
        private void OnSmartSearchGetStatusCompleted(object state) {
            if ((this.SmartSearchGetStatusCompleted != null)) {
                System.ServiceModel.ClientBase<RecorderCommandServiceSoap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<RecorderCommandServiceSoap>.InvokeAsyncCompletedEventArgs)(state));
                this.SmartSearchGetStatusCompleted(this, new SmartSearchGetStatusCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void SmartSearchGetStatusAsync(SmartSearchGetStatusRequest request) {
            this.SmartSearchGetStatusAsync(request, null);
        }
        
        public void SmartSearchGetStatusAsync(SmartSearchGetStatusRequest request, object userState) {
            if ((this.onBeginSmartSearchGetStatusDelegate == null)) {
                this.onBeginSmartSearchGetStatusDelegate = new System.ServiceModel.ClientBase<RecorderCommandServiceSoap>.BeginOperationDelegate(this.OnBeginSmartSearchGetStatus);
            }
            if ((this.onEndSmartSearchGetStatusDelegate == null)) {
                this.onEndSmartSearchGetStatusDelegate = new System.ServiceModel.ClientBase<RecorderCommandServiceSoap>.EndOperationDelegate(this.OnEndSmartSearchGetStatus);
            }
            if ((this.onSmartSearchGetStatusCompletedDelegate == null)) {
                this.onSmartSearchGetStatusCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnSmartSearchGetStatusCompleted);
            }
            base.InvokeAsync(this.onBeginSmartSearchGetStatusDelegate, new object[] {
                        request}, this.onEndSmartSearchGetStatusDelegate, this.onSmartSearchGetStatusCompletedDelegate, userState);
        }
        
        public SmartSearchGetResultResponse SmartSearchGetResult(SmartSearchGetResultRequest request) {
            return base.Channel.SmartSearchGetResult(request);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginSmartSearchGetResult(SmartSearchGetResultRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginSmartSearchGetResult(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public SmartSearchGetResultResponse EndSmartSearchGetResult(System.IAsyncResult result) {
            return base.Channel.EndSmartSearchGetResult(result);
        }
        
        private System.IAsyncResult OnBeginSmartSearchGetResult(object[] inValues, System.AsyncCallback callback, object asyncState) {
            SmartSearchGetResultRequest request = ((SmartSearchGetResultRequest)(inValues[0]));
            return this.BeginSmartSearchGetResult(request, callback, asyncState);
        }
        
        private object[] OnEndSmartSearchGetResult(System.IAsyncResult result) {
            SmartSearchGetResultResponse retVal = this.EndSmartSearchGetResult(result);
            return new object[] {
                    retVal};
        }
        
        private void OnSmartSearchGetResultCompleted(object state) {
            if ((this.SmartSearchGetResultCompleted != null)) {
                System.ServiceModel.ClientBase<RecorderCommandServiceSoap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<RecorderCommandServiceSoap>.InvokeAsyncCompletedEventArgs)(state));
                this.SmartSearchGetResultCompleted(this, new SmartSearchGetResultCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void SmartSearchGetResultAsync(SmartSearchGetResultRequest request) {
            this.SmartSearchGetResultAsync(request, null);
        }
        
        public void SmartSearchGetResultAsync(SmartSearchGetResultRequest request, object userState) {
            if ((this.onBeginSmartSearchGetResultDelegate == null)) {
                this.onBeginSmartSearchGetResultDelegate = new System.ServiceModel.ClientBase<RecorderCommandServiceSoap>.BeginOperationDelegate(this.OnBeginSmartSearchGetResult);
            }
            if ((this.onEndSmartSearchGetResultDelegate == null)) {
                this.onEndSmartSearchGetResultDelegate = new System.ServiceModel.ClientBase<RecorderCommandServiceSoap>.EndOperationDelegate(this.OnEndSmartSearchGetResult);
            }
            if ((this.onSmartSearchGetResultCompletedDelegate == null)) {
                this.onSmartSearchGetResultCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnSmartSearchGetResultCompleted);
            }
            base.InvokeAsync(this.onBeginSmartSearchGetResultDelegate, new object[] {
                        request}, this.onEndSmartSearchGetResultDelegate, this.onSmartSearchGetResultCompletedDelegate, userState);
        }
        
        public ControlLiveStreamResponse ControlLiveStream(ControlLiveStreamRequest request) {
            return base.Channel.ControlLiveStream(request);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginControlLiveStream(ControlLiveStreamRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginControlLiveStream(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public ControlLiveStreamResponse EndControlLiveStream(System.IAsyncResult result) {
            return base.Channel.EndControlLiveStream(result);
        }
        
        private System.IAsyncResult OnBeginControlLiveStream(object[] inValues, System.AsyncCallback callback, object asyncState) {
            ControlLiveStreamRequest request = ((ControlLiveStreamRequest)(inValues[0]));
            return this.BeginControlLiveStream(request, callback, asyncState);
        }
        
        private object[] OnEndControlLiveStream(System.IAsyncResult result) {
            ControlLiveStreamResponse retVal = this.EndControlLiveStream(result);
            return new object[] {
                    retVal};
        }
        
        private void OnControlLiveStreamCompleted(object state) {
            if ((this.ControlLiveStreamCompleted != null)) {
                System.ServiceModel.ClientBase<RecorderCommandServiceSoap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<RecorderCommandServiceSoap>.InvokeAsyncCompletedEventArgs)(state));
                this.ControlLiveStreamCompleted(this, new ControlLiveStreamCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void ControlLiveStreamAsync(ControlLiveStreamRequest request) {
            this.ControlLiveStreamAsync(request, null);
        }
        
        public void ControlLiveStreamAsync(ControlLiveStreamRequest request, object userState) {
            if ((this.onBeginControlLiveStreamDelegate == null)) {
                this.onBeginControlLiveStreamDelegate = new System.ServiceModel.ClientBase<RecorderCommandServiceSoap>.BeginOperationDelegate(this.OnBeginControlLiveStream);
            }
            if ((this.onEndControlLiveStreamDelegate == null)) {
                this.onEndControlLiveStreamDelegate = new System.ServiceModel.ClientBase<RecorderCommandServiceSoap>.EndOperationDelegate(this.OnEndControlLiveStream);
            }
            if ((this.onControlLiveStreamCompletedDelegate == null)) {
                this.onControlLiveStreamCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnControlLiveStreamCompleted);
            }
            base.InvokeAsync(this.onBeginControlLiveStreamDelegate, new object[] {
                        request}, this.onEndControlLiveStreamDelegate, this.onControlLiveStreamCompletedDelegate, userState);
        }
        
        public JPEGGetAtResponse JPEGGetAt(JPEGGetAtRequest request) {
            return base.Channel.JPEGGetAt(request);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginJPEGGetAt(JPEGGetAtRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginJPEGGetAt(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public JPEGGetAtResponse EndJPEGGetAt(System.IAsyncResult result) {
            return base.Channel.EndJPEGGetAt(result);
        }
        
        private System.IAsyncResult OnBeginJPEGGetAt(object[] inValues, System.AsyncCallback callback, object asyncState) {
            JPEGGetAtRequest request = ((JPEGGetAtRequest)(inValues[0]));
            return this.BeginJPEGGetAt(request, callback, asyncState);
        }
        
        private object[] OnEndJPEGGetAt(System.IAsyncResult result) {
            JPEGGetAtResponse retVal = this.EndJPEGGetAt(result);
            return new object[] {
                    retVal};
        }
        
        private void OnJPEGGetAtCompleted(object state) {
            if ((this.JPEGGetAtCompleted != null)) {
                System.ServiceModel.ClientBase<RecorderCommandServiceSoap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<RecorderCommandServiceSoap>.InvokeAsyncCompletedEventArgs)(state));
                this.JPEGGetAtCompleted(this, new JPEGGetAtCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void JPEGGetAtAsync(JPEGGetAtRequest request) {
            this.JPEGGetAtAsync(request, null);
        }
        
        public void JPEGGetAtAsync(JPEGGetAtRequest request, object userState) {
            if ((this.onBeginJPEGGetAtDelegate == null)) {
                this.onBeginJPEGGetAtDelegate = new System.ServiceModel.ClientBase<RecorderCommandServiceSoap>.BeginOperationDelegate(this.OnBeginJPEGGetAt);
            }
            if ((this.onEndJPEGGetAtDelegate == null)) {
                this.onEndJPEGGetAtDelegate = new System.ServiceModel.ClientBase<RecorderCommandServiceSoap>.EndOperationDelegate(this.OnEndJPEGGetAt);
            }
            if ((this.onJPEGGetAtCompletedDelegate == null)) {
                this.onJPEGGetAtCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnJPEGGetAtCompleted);
            }
            base.InvokeAsync(this.onBeginJPEGGetAtDelegate, new object[] {
                        request}, this.onEndJPEGGetAtDelegate, this.onJPEGGetAtCompletedDelegate, userState);
        }
        
        public JPEGGetAtOrBeforeResponse JPEGGetAtOrBefore(JPEGGetAtOrBeforeRequest request) {
            return base.Channel.JPEGGetAtOrBefore(request);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginJPEGGetAtOrBefore(JPEGGetAtOrBeforeRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginJPEGGetAtOrBefore(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public JPEGGetAtOrBeforeResponse EndJPEGGetAtOrBefore(System.IAsyncResult result) {
            return base.Channel.EndJPEGGetAtOrBefore(result);
        }
        
        private System.IAsyncResult OnBeginJPEGGetAtOrBefore(object[] inValues, System.AsyncCallback callback, object asyncState) {
            JPEGGetAtOrBeforeRequest request = ((JPEGGetAtOrBeforeRequest)(inValues[0]));
            return this.BeginJPEGGetAtOrBefore(request, callback, asyncState);
        }
        
        private object[] OnEndJPEGGetAtOrBefore(System.IAsyncResult result) {
            JPEGGetAtOrBeforeResponse retVal = this.EndJPEGGetAtOrBefore(result);
            return new object[] {
                    retVal};
        }
        
        private void OnJPEGGetAtOrBeforeCompleted(object state) {
            if ((this.JPEGGetAtOrBeforeCompleted != null)) {
                System.ServiceModel.ClientBase<RecorderCommandServiceSoap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<RecorderCommandServiceSoap>.InvokeAsyncCompletedEventArgs)(state));
                this.JPEGGetAtOrBeforeCompleted(this, new JPEGGetAtOrBeforeCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void JPEGGetAtOrBeforeAsync(JPEGGetAtOrBeforeRequest request) {
            this.JPEGGetAtOrBeforeAsync(request, null);
        }
        
        public void JPEGGetAtOrBeforeAsync(JPEGGetAtOrBeforeRequest request, object userState) {
            if ((this.onBeginJPEGGetAtOrBeforeDelegate == null)) {
                this.onBeginJPEGGetAtOrBeforeDelegate = new System.ServiceModel.ClientBase<RecorderCommandServiceSoap>.BeginOperationDelegate(this.OnBeginJPEGGetAtOrBefore);
            }
            if ((this.onEndJPEGGetAtOrBeforeDelegate == null)) {
                this.onEndJPEGGetAtOrBeforeDelegate = new System.ServiceModel.ClientBase<RecorderCommandServiceSoap>.EndOperationDelegate(this.OnEndJPEGGetAtOrBefore);
            }
            if ((this.onJPEGGetAtOrBeforeCompletedDelegate == null)) {
                this.onJPEGGetAtOrBeforeCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnJPEGGetAtOrBeforeCompleted);
            }
            base.InvokeAsync(this.onBeginJPEGGetAtOrBeforeDelegate, new object[] {
                        request}, this.onEndJPEGGetAtOrBeforeDelegate, this.onJPEGGetAtOrBeforeCompletedDelegate, userState);
        }
        
        public JPEGGetAtOrAfterResponse JPEGGetAtOrAfter(JPEGGetAtOrAfterRequest request) {
            return base.Channel.JPEGGetAtOrAfter(request);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginJPEGGetAtOrAfter(JPEGGetAtOrAfterRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginJPEGGetAtOrAfter(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public JPEGGetAtOrAfterResponse EndJPEGGetAtOrAfter(System.IAsyncResult result) {
            return base.Channel.EndJPEGGetAtOrAfter(result);
        }
        
        private System.IAsyncResult OnBeginJPEGGetAtOrAfter(object[] inValues, System.AsyncCallback callback, object asyncState) {
            JPEGGetAtOrAfterRequest request = ((JPEGGetAtOrAfterRequest)(inValues[0]));
            return this.BeginJPEGGetAtOrAfter(request, callback, asyncState);
        }
        
        private object[] OnEndJPEGGetAtOrAfter(System.IAsyncResult result) {
            JPEGGetAtOrAfterResponse retVal = this.EndJPEGGetAtOrAfter(result);
            return new object[] {
                    retVal};
        }
        
        private void OnJPEGGetAtOrAfterCompleted(object state) {
            if ((this.JPEGGetAtOrAfterCompleted != null)) {
                System.ServiceModel.ClientBase<RecorderCommandServiceSoap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<RecorderCommandServiceSoap>.InvokeAsyncCompletedEventArgs)(state));
                this.JPEGGetAtOrAfterCompleted(this, new JPEGGetAtOrAfterCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void JPEGGetAtOrAfterAsync(JPEGGetAtOrAfterRequest request) {
            this.JPEGGetAtOrAfterAsync(request, null);
        }
        
        public void JPEGGetAtOrAfterAsync(JPEGGetAtOrAfterRequest request, object userState) {
            if ((this.onBeginJPEGGetAtOrAfterDelegate == null)) {
                this.onBeginJPEGGetAtOrAfterDelegate = new System.ServiceModel.ClientBase<RecorderCommandServiceSoap>.BeginOperationDelegate(this.OnBeginJPEGGetAtOrAfter);
            }
            if ((this.onEndJPEGGetAtOrAfterDelegate == null)) {
                this.onEndJPEGGetAtOrAfterDelegate = new System.ServiceModel.ClientBase<RecorderCommandServiceSoap>.EndOperationDelegate(this.OnEndJPEGGetAtOrAfter);
            }
            if ((this.onJPEGGetAtOrAfterCompletedDelegate == null)) {
                this.onJPEGGetAtOrAfterCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnJPEGGetAtOrAfterCompleted);
            }
            base.InvokeAsync(this.onBeginJPEGGetAtOrAfterDelegate, new object[] {
                        request}, this.onEndJPEGGetAtOrAfterDelegate, this.onJPEGGetAtOrAfterCompletedDelegate, userState);
        }
        
        public InputGetStateResponse InputGetState(InputGetStateRequest request) {
            return base.Channel.InputGetState(request);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginInputGetState(InputGetStateRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginInputGetState(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public InputGetStateResponse EndInputGetState(System.IAsyncResult result) {
            return base.Channel.EndInputGetState(result);
        }
        
        private System.IAsyncResult OnBeginInputGetState(object[] inValues, System.AsyncCallback callback, object asyncState) {
            InputGetStateRequest request = ((InputGetStateRequest)(inValues[0]));
            return this.BeginInputGetState(request, callback, asyncState);
        }
        
        private object[] OnEndInputGetState(System.IAsyncResult result) {
            InputGetStateResponse retVal = this.EndInputGetState(result);
            return new object[] {
                    retVal};
        }
        
        private void OnInputGetStateCompleted(object state) {
            if ((this.InputGetStateCompleted != null)) {
                System.ServiceModel.ClientBase<RecorderCommandServiceSoap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<RecorderCommandServiceSoap>.InvokeAsyncCompletedEventArgs)(state));
                this.InputGetStateCompleted(this, new InputGetStateCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void InputGetStateAsync(InputGetStateRequest request) {
            this.InputGetStateAsync(request, null);
        }
        
        public void InputGetStateAsync(InputGetStateRequest request, object userState) {
            if ((this.onBeginInputGetStateDelegate == null)) {
                this.onBeginInputGetStateDelegate = new System.ServiceModel.ClientBase<RecorderCommandServiceSoap>.BeginOperationDelegate(this.OnBeginInputGetState);
            }
            if ((this.onEndInputGetStateDelegate == null)) {
                this.onEndInputGetStateDelegate = new System.ServiceModel.ClientBase<RecorderCommandServiceSoap>.EndOperationDelegate(this.OnEndInputGetState);
            }
            if ((this.onInputGetStateCompletedDelegate == null)) {
                this.onInputGetStateCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnInputGetStateCompleted);
            }
            base.InvokeAsync(this.onBeginInputGetStateDelegate, new object[] {
                        request}, this.onEndInputGetStateDelegate, this.onInputGetStateCompletedDelegate, userState);
        }
        
        public StartRecordingResponse StartRecording(StartRecordingRequest request) {
            return base.Channel.StartRecording(request);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginStartRecording(StartRecordingRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginStartRecording(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public StartRecordingResponse EndStartRecording(System.IAsyncResult result) {
            return base.Channel.EndStartRecording(result);
        }
        
        private System.IAsyncResult OnBeginStartRecording(object[] inValues, System.AsyncCallback callback, object asyncState) {
            StartRecordingRequest request = ((StartRecordingRequest)(inValues[0]));
            return this.BeginStartRecording(request, callback, asyncState);
        }
        
        private object[] OnEndStartRecording(System.IAsyncResult result) {
            StartRecordingResponse retVal = this.EndStartRecording(result);
            return new object[] {
                    retVal};
        }
        
        private void OnStartRecordingCompleted(object state) {
            if ((this.StartRecordingCompleted != null)) {
                System.ServiceModel.ClientBase<RecorderCommandServiceSoap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<RecorderCommandServiceSoap>.InvokeAsyncCompletedEventArgs)(state));
                this.StartRecordingCompleted(this, new StartRecordingCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void StartRecordingAsync(StartRecordingRequest request) {
            this.StartRecordingAsync(request, null);
        }
        
        public void StartRecordingAsync(StartRecordingRequest request, object userState) {
            if ((this.onBeginStartRecordingDelegate == null)) {
                this.onBeginStartRecordingDelegate = new System.ServiceModel.ClientBase<RecorderCommandServiceSoap>.BeginOperationDelegate(this.OnBeginStartRecording);
            }
            if ((this.onEndStartRecordingDelegate == null)) {
                this.onEndStartRecordingDelegate = new System.ServiceModel.ClientBase<RecorderCommandServiceSoap>.EndOperationDelegate(this.OnEndStartRecording);
            }
            if ((this.onStartRecordingCompletedDelegate == null)) {
                this.onStartRecordingCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnStartRecordingCompleted);
            }
            base.InvokeAsync(this.onBeginStartRecordingDelegate, new object[] {
                        request}, this.onEndStartRecordingDelegate, this.onStartRecordingCompletedDelegate, userState);
        }
        
        public SendDriverCommandResponse SendDriverCommand(SendDriverCommandRequest request) {
            return base.Channel.SendDriverCommand(request);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginSendDriverCommand(SendDriverCommandRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginSendDriverCommand(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public SendDriverCommandResponse EndSendDriverCommand(System.IAsyncResult result) {
            return base.Channel.EndSendDriverCommand(result);
        }
        
        private System.IAsyncResult OnBeginSendDriverCommand(object[] inValues, System.AsyncCallback callback, object asyncState) {
            SendDriverCommandRequest request = ((SendDriverCommandRequest)(inValues[0]));
            return this.BeginSendDriverCommand(request, callback, asyncState);
        }
        
        private object[] OnEndSendDriverCommand(System.IAsyncResult result) {
            SendDriverCommandResponse retVal = this.EndSendDriverCommand(result);
            return new object[] {
                    retVal};
        }
        
        private void OnSendDriverCommandCompleted(object state) {
            if ((this.SendDriverCommandCompleted != null)) {
                System.ServiceModel.ClientBase<RecorderCommandServiceSoap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<RecorderCommandServiceSoap>.InvokeAsyncCompletedEventArgs)(state));
                this.SendDriverCommandCompleted(this, new SendDriverCommandCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void SendDriverCommandAsync(SendDriverCommandRequest request) {
            this.SendDriverCommandAsync(request, null);
        }
        
        public void SendDriverCommandAsync(SendDriverCommandRequest request, object userState) {
            if ((this.onBeginSendDriverCommandDelegate == null)) {
                this.onBeginSendDriverCommandDelegate = new System.ServiceModel.ClientBase<RecorderCommandServiceSoap>.BeginOperationDelegate(this.OnBeginSendDriverCommand);
            }
            if ((this.onEndSendDriverCommandDelegate == null)) {
                this.onEndSendDriverCommandDelegate = new System.ServiceModel.ClientBase<RecorderCommandServiceSoap>.EndOperationDelegate(this.OnEndSendDriverCommand);
            }
            if ((this.onSendDriverCommandCompletedDelegate == null)) {
                this.onSendDriverCommandCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnSendDriverCommandCompleted);
            }
            base.InvokeAsync(this.onBeginSendDriverCommandDelegate, new object[] {
                        request}, this.onEndSendDriverCommandDelegate, this.onSendDriverCommandCompletedDelegate, userState);
        }
        
        public MulticastStartResponse MulticastStart(MulticastStartRequest request) {
            return base.Channel.MulticastStart(request);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginMulticastStart(MulticastStartRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginMulticastStart(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public MulticastStartResponse EndMulticastStart(System.IAsyncResult result) {
            return base.Channel.EndMulticastStart(result);
        }
        
        private System.IAsyncResult OnBeginMulticastStart(object[] inValues, System.AsyncCallback callback, object asyncState) {
            MulticastStartRequest request = ((MulticastStartRequest)(inValues[0]));
            return this.BeginMulticastStart(request, callback, asyncState);
        }
        
        private object[] OnEndMulticastStart(System.IAsyncResult result) {
            MulticastStartResponse retVal = this.EndMulticastStart(result);
            return new object[] {
                    retVal};
        }
        
        private void OnMulticastStartCompleted(object state) {
            if ((this.MulticastStartCompleted != null)) {
                System.ServiceModel.ClientBase<RecorderCommandServiceSoap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<RecorderCommandServiceSoap>.InvokeAsyncCompletedEventArgs)(state));
                this.MulticastStartCompleted(this, new MulticastStartCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void MulticastStartAsync(MulticastStartRequest request) {
            this.MulticastStartAsync(request, null);
        }
        
        public void MulticastStartAsync(MulticastStartRequest request, object userState) {
            if ((this.onBeginMulticastStartDelegate == null)) {
                this.onBeginMulticastStartDelegate = new System.ServiceModel.ClientBase<RecorderCommandServiceSoap>.BeginOperationDelegate(this.OnBeginMulticastStart);
            }
            if ((this.onEndMulticastStartDelegate == null)) {
                this.onEndMulticastStartDelegate = new System.ServiceModel.ClientBase<RecorderCommandServiceSoap>.EndOperationDelegate(this.OnEndMulticastStart);
            }
            if ((this.onMulticastStartCompletedDelegate == null)) {
                this.onMulticastStartCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnMulticastStartCompleted);
            }
            base.InvokeAsync(this.onBeginMulticastStartDelegate, new object[] {
                        request}, this.onEndMulticastStartDelegate, this.onMulticastStartCompletedDelegate, userState);
        }
        
        public MulticastContinueResponse MulticastContinue(MulticastContinueRequest request) {
            return base.Channel.MulticastContinue(request);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginMulticastContinue(MulticastContinueRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginMulticastContinue(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public MulticastContinueResponse EndMulticastContinue(System.IAsyncResult result) {
            return base.Channel.EndMulticastContinue(result);
        }
        
        private System.IAsyncResult OnBeginMulticastContinue(object[] inValues, System.AsyncCallback callback, object asyncState) {
            MulticastContinueRequest request = ((MulticastContinueRequest)(inValues[0]));
            return this.BeginMulticastContinue(request, callback, asyncState);
        }
        
        private object[] OnEndMulticastContinue(System.IAsyncResult result) {
            MulticastContinueResponse retVal = this.EndMulticastContinue(result);
            return new object[] {
                    retVal};
        }
        
        private void OnMulticastContinueCompleted(object state) {
            if ((this.MulticastContinueCompleted != null)) {
                System.ServiceModel.ClientBase<RecorderCommandServiceSoap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<RecorderCommandServiceSoap>.InvokeAsyncCompletedEventArgs)(state));
                this.MulticastContinueCompleted(this, new MulticastContinueCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void MulticastContinueAsync(MulticastContinueRequest request) {
            this.MulticastContinueAsync(request, null);
        }
        
        public void MulticastContinueAsync(MulticastContinueRequest request, object userState) {
            if ((this.onBeginMulticastContinueDelegate == null)) {
                this.onBeginMulticastContinueDelegate = new System.ServiceModel.ClientBase<RecorderCommandServiceSoap>.BeginOperationDelegate(this.OnBeginMulticastContinue);
            }
            if ((this.onEndMulticastContinueDelegate == null)) {
                this.onEndMulticastContinueDelegate = new System.ServiceModel.ClientBase<RecorderCommandServiceSoap>.EndOperationDelegate(this.OnEndMulticastContinue);
            }
            if ((this.onMulticastContinueCompletedDelegate == null)) {
                this.onMulticastContinueCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnMulticastContinueCompleted);
            }
            base.InvokeAsync(this.onBeginMulticastContinueDelegate, new object[] {
                        request}, this.onEndMulticastContinueDelegate, this.onMulticastContinueCompletedDelegate, userState);
        }
        
        public MulticastStopResponse MulticastStop(MulticastStopRequest request) {
            return base.Channel.MulticastStop(request);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginMulticastStop(MulticastStopRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginMulticastStop(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public MulticastStopResponse EndMulticastStop(System.IAsyncResult result) {
            return base.Channel.EndMulticastStop(result);
        }
        
        private System.IAsyncResult OnBeginMulticastStop(object[] inValues, System.AsyncCallback callback, object asyncState) {
            MulticastStopRequest request = ((MulticastStopRequest)(inValues[0]));
            return this.BeginMulticastStop(request, callback, asyncState);
        }
        
        private object[] OnEndMulticastStop(System.IAsyncResult result) {
            MulticastStopResponse retVal = this.EndMulticastStop(result);
            return new object[] {
                    retVal};
        }
        
        private void OnMulticastStopCompleted(object state) {
            if ((this.MulticastStopCompleted != null)) {
                System.ServiceModel.ClientBase<RecorderCommandServiceSoap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<RecorderCommandServiceSoap>.InvokeAsyncCompletedEventArgs)(state));
                this.MulticastStopCompleted(this, new MulticastStopCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void MulticastStopAsync(MulticastStopRequest request) {
            this.MulticastStopAsync(request, null);
        }
        
        public void MulticastStopAsync(MulticastStopRequest request, object userState) {
            if ((this.onBeginMulticastStopDelegate == null)) {
                this.onBeginMulticastStopDelegate = new System.ServiceModel.ClientBase<RecorderCommandServiceSoap>.BeginOperationDelegate(this.OnBeginMulticastStop);
            }
            if ((this.onEndMulticastStopDelegate == null)) {
                this.onEndMulticastStopDelegate = new System.ServiceModel.ClientBase<RecorderCommandServiceSoap>.EndOperationDelegate(this.OnEndMulticastStop);
            }
            if ((this.onMulticastStopCompletedDelegate == null)) {
                this.onMulticastStopCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnMulticastStopCompleted);
            }
            base.InvokeAsync(this.onBeginMulticastStopDelegate, new object[] {
                        request}, this.onEndMulticastStopDelegate, this.onMulticastStopCompletedDelegate, userState);
        }
    }
}
