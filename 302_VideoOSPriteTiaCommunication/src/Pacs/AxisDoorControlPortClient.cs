namespace VideoOS.PriteTia.Communication.Pacs {
    using System.Diagnostics;
    using System.Xml.Serialization;
    using System;
    using System.ServiceModel;
    using System.ComponentModel;
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public class AxisDoorControlPortClient : System.ServiceModel.ClientBase<AxisDoorControlPort>, AxisDoorControlPort {
        
        private System.ServiceModel.ClientBase<AxisDoorControlPort>.BeginOperationDelegate onBeginGetDoorConfigurationListDelegate;
        
        private System.ServiceModel.ClientBase<AxisDoorControlPort>.EndOperationDelegate onEndGetDoorConfigurationListDelegate;
        
        private System.Threading.SendOrPostCallback onGetDoorConfigurationListCompletedDelegate;
        
        private System.ServiceModel.ClientBase<AxisDoorControlPort>.BeginOperationDelegate onBeginGetDoorConfigurationDelegate;
        
        private System.ServiceModel.ClientBase<AxisDoorControlPort>.EndOperationDelegate onEndGetDoorConfigurationDelegate;
        
        private System.Threading.SendOrPostCallback onGetDoorConfigurationCompletedDelegate;
        
        private System.ServiceModel.ClientBase<AxisDoorControlPort>.BeginOperationDelegate onBeginSetDoorConfigurationDelegate;
        
        private System.ServiceModel.ClientBase<AxisDoorControlPort>.EndOperationDelegate onEndSetDoorConfigurationDelegate;
        
        private System.Threading.SendOrPostCallback onSetDoorConfigurationCompletedDelegate;
        
        private System.ServiceModel.ClientBase<AxisDoorControlPort>.BeginOperationDelegate onBeginRemoveDoorConfigurationDelegate;
        
        private System.ServiceModel.ClientBase<AxisDoorControlPort>.EndOperationDelegate onEndRemoveDoorConfigurationDelegate;
        
        private System.Threading.SendOrPostCallback onRemoveDoorConfigurationCompletedDelegate;
        
        private System.ServiceModel.ClientBase<AxisDoorControlPort>.BeginOperationDelegate onBeginGetDoorConfigurationInfoDelegate;
        
        private System.ServiceModel.ClientBase<AxisDoorControlPort>.EndOperationDelegate onEndGetDoorConfigurationInfoDelegate;
        
        private System.Threading.SendOrPostCallback onGetDoorConfigurationInfoCompletedDelegate;
        
        private System.ServiceModel.ClientBase<AxisDoorControlPort>.BeginOperationDelegate onBeginSetDoorScheduleConfigurationDelegate;
        
        private System.ServiceModel.ClientBase<AxisDoorControlPort>.EndOperationDelegate onEndSetDoorScheduleConfigurationDelegate;
        
        private System.Threading.SendOrPostCallback onSetDoorScheduleConfigurationCompletedDelegate;
        
        private System.ServiceModel.ClientBase<AxisDoorControlPort>.BeginOperationDelegate onBeginGetDoorScheduleConfigurationListDelegate;
        
        private System.ServiceModel.ClientBase<AxisDoorControlPort>.EndOperationDelegate onEndGetDoorScheduleConfigurationListDelegate;
        
        private System.Threading.SendOrPostCallback onGetDoorScheduleConfigurationListCompletedDelegate;
        
        private System.ServiceModel.ClientBase<AxisDoorControlPort>.BeginOperationDelegate onBeginGetDoorScheduleConfigurationDelegate;
        
        private System.ServiceModel.ClientBase<AxisDoorControlPort>.EndOperationDelegate onEndGetDoorScheduleConfigurationDelegate;
        
        private System.Threading.SendOrPostCallback onGetDoorScheduleConfigurationCompletedDelegate;
        
        private System.ServiceModel.ClientBase<AxisDoorControlPort>.BeginOperationDelegate onBeginRemoveDoorScheduleConfigurationDelegate;
        
        private System.ServiceModel.ClientBase<AxisDoorControlPort>.EndOperationDelegate onEndRemoveDoorScheduleConfigurationDelegate;
        
        private System.Threading.SendOrPostCallback onRemoveDoorScheduleConfigurationCompletedDelegate;
        
        private System.ServiceModel.ClientBase<AxisDoorControlPort>.BeginOperationDelegate onBeginAccessDoorWithoutUnlockDelegate;
        
        private System.ServiceModel.ClientBase<AxisDoorControlPort>.EndOperationDelegate onEndAccessDoorWithoutUnlockDelegate;
        
        private System.Threading.SendOrPostCallback onAccessDoorWithoutUnlockCompletedDelegate;

        public AxisDoorControlPortClient() {
        }
        
        public AxisDoorControlPortClient(string endpointConfigurationName) : 
                base(endpointConfigurationName) {
        }
        
        public AxisDoorControlPortClient(string endpointConfigurationName, string remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public AxisDoorControlPortClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public AxisDoorControlPortClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress) {
        }

        /// Occurs when the GetDoorConfigurationList operation completes.
        public event System.EventHandler<GetDoorConfigurationListCompletedEventArgs> GetDoorConfigurationListCompleted;
        
        /// Occurs when the GetDoorConfiguration operation completes.
        public event System.EventHandler<GetDoorConfigurationCompletedEventArgs> GetDoorConfigurationCompleted;

        /// Occurs when the SetDoorConfiguration operation completes.
        public event System.EventHandler<SetDoorConfigurationCompletedEventArgs> SetDoorConfigurationCompleted;
        
        /// Occurs when the RemoveDoorConfiguration operation completes.
        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> RemoveDoorConfigurationCompleted;
        
        /// Occurs when the GetDoorConfigurationInfo operation completes.
        public event System.EventHandler<GetDoorConfigurationInfoCompletedEventArgs> GetDoorConfigurationInfoCompleted;

        /// Occurs when the SetDoorScheduleConfiguration operation completes.
        public event System.EventHandler<SetDoorScheduleConfigurationCompletedEventArgs> SetDoorScheduleConfigurationCompleted;
        
        /// Occurs when the GetDoorScheduleConfigurationList operation completes.
        public event System.EventHandler<GetDoorScheduleConfigurationListCompletedEventArgs> GetDoorScheduleConfigurationListCompleted;
        
        /// Occurs when the GetDoorScheduleConfiguration operation completes.
        public event System.EventHandler<GetDoorScheduleConfigurationCompletedEventArgs> GetDoorScheduleConfigurationCompleted;
        
        /// Occurs when the RemoveDoorScheduleConfiguration operation completes.
        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> RemoveDoorScheduleConfigurationCompleted;
        
        /// Occurs when the AccessDoorWithoutUnlock operation completes.
        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> AccessDoorWithoutUnlockCompleted;

        /// <summary>
        /// Implementation code for the DoorControlPort.GetDoorConfigurationList operation.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        GetDoorConfigurationListResponse AxisDoorControlPort.GetDoorConfigurationList(GetDoorConfigurationListRequest request) {
            return base.Channel.GetDoorConfigurationList(request);
        }

        /// <param name="Limit">Optional limit for the number of door configuration to return. If not
        /// specified, all items will be returned.</param>
        /// <param name="StartReference">Optional value used to continue a read operation (multi-cast search or
        /// paging). If not specified, the first items will be returned. When NextStartReference is null in the
        /// response, all items have been read.</param>
        /// <param name="DoorConfiguration">The returned list of door configurations.</param>
        public string GetDoorConfigurationList(int Limit, string StartReference, out DoorConfiguration[] DoorConfiguration) {
            GetDoorConfigurationListRequest inValue = new GetDoorConfigurationListRequest();
            inValue.Limit = Limit;
            inValue.StartReference = StartReference;
            GetDoorConfigurationListResponse retVal = ((AxisDoorControlPort)(this)).GetDoorConfigurationList(inValue);
            DoorConfiguration = retVal.DoorConfiguration;
            return retVal.NextStartReference;
        }
        
        /// <summary>
        /// Implementation code for the DoorControlPort.BeginGetDoorConfigurationList operation.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult AxisDoorControlPort.BeginGetDoorConfigurationList(GetDoorConfigurationListRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetDoorConfigurationList(request, callback, asyncState);
        }
        
        /// <param name="Limit">Optional limit for the number of door configuration to return. If not
        /// specified, all items will be returned.</param>
        /// <param name="StartReference">Optional value used to continue a read operation (multi-cast search or
        /// paging). If not specified, the first items will be returned. When NextStartReference is null in the
        /// response, all items have been read.</param>
        /// <param name="callback">Callback</param>
        /// <param name="asyncState">Async state</param>
        /// <returns>The result of the async invocation</returns>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginGetDoorConfigurationList(int Limit, string StartReference, System.AsyncCallback callback, object asyncState) {
            GetDoorConfigurationListRequest inValue = new GetDoorConfigurationListRequest();
            inValue.Limit = Limit;
            inValue.StartReference = StartReference;
            return ((AxisDoorControlPort)(this)).BeginGetDoorConfigurationList(inValue, callback, asyncState);
        }
        
        /// <summary>
        /// Implementation code for the DoorControlPort.EndGetDoorConfigurationList operation.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        GetDoorConfigurationListResponse AxisDoorControlPort.EndGetDoorConfigurationList(System.IAsyncResult result) {
            return base.Channel.EndGetDoorConfigurationList(result);
        }
        
        /// <param name="DoorConfiguration">The returned list of door configurations.</param>
        /// <param name="result">The result of the asynchronous operation.</param>
        /// <returns>The reference to continue reading from, or null when all items have been read.</returns>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public string EndGetDoorConfigurationList(System.IAsyncResult result, out DoorConfiguration[] DoorConfiguration) {
            GetDoorConfigurationListResponse retVal = ((AxisDoorControlPort)(this)).EndGetDoorConfigurationList(result);
            DoorConfiguration = retVal.DoorConfiguration;
            return retVal.NextStartReference;
        }
        
        private System.IAsyncResult OnBeginGetDoorConfigurationList(object[] inValues, System.AsyncCallback callback, object asyncState) {
            int Limit = ((int)(inValues[0]));
            string StartReference = ((string)(inValues[1]));
            return this.BeginGetDoorConfigurationList(Limit, StartReference, callback, asyncState);
        }
        
        private object[] OnEndGetDoorConfigurationList(System.IAsyncResult result) {
            DoorConfiguration[] DoorConfiguration = this.GetDefaultValueForInitialization<DoorConfiguration[]>();
            string retVal = this.EndGetDoorConfigurationList(result, out DoorConfiguration);
            return new object[] {
                    DoorConfiguration,
                    retVal};
        }
        
        private void OnGetDoorConfigurationListCompleted(object state) {
            if ((this.GetDoorConfigurationListCompleted != null)) {
                ClientBase<AxisDoorControlPort>.InvokeAsyncCompletedEventArgs e = ((ClientBase<AxisDoorControlPort>.InvokeAsyncCompletedEventArgs)(state));
                this.GetDoorConfigurationListCompleted(this, new GetDoorConfigurationListCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <param name="Limit">Optional limit for the number of door configuration to return. If not
        /// specified, all items will be returned.</param>
        /// <param name="StartReference">Optional value used to continue a read operation (multi-cast search or
        /// paging). If not specified, the first items will be returned. When NextStartReference is null in the
        /// response, all items have been read.</param>
        public void GetDoorConfigurationListAsync(int Limit, string StartReference) {
            this.GetDoorConfigurationListAsync(Limit, StartReference, null);
        }
        
        /// <param name="Limit">Optional limit for the number of door configuration to return. If not
        /// specified, all items will be returned.</param>
        /// <param name="StartReference">Optional value used to continue a read operation (multi-cast search or
        /// paging). If not specified, the first items will be returned. When NextStartReference is null in the
        /// response, all items have been read.</param>
        /// <param name="userState">Optional user supplied state in the async operation.</param>
        public void GetDoorConfigurationListAsync(int Limit, string StartReference, object userState) {
            if ((this.onBeginGetDoorConfigurationListDelegate == null)) {
                this.onBeginGetDoorConfigurationListDelegate = new System.ServiceModel.ClientBase<AxisDoorControlPort>.BeginOperationDelegate(this.OnBeginGetDoorConfigurationList);
            }
            if ((this.onEndGetDoorConfigurationListDelegate == null)) {
                this.onEndGetDoorConfigurationListDelegate = new System.ServiceModel.ClientBase<AxisDoorControlPort>.EndOperationDelegate(this.OnEndGetDoorConfigurationList);
            }
            if ((this.onGetDoorConfigurationListCompletedDelegate == null)) {
                this.onGetDoorConfigurationListCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetDoorConfigurationListCompleted);
            }
            base.InvokeAsync(this.onBeginGetDoorConfigurationListDelegate, new object[] {
                        Limit,
                        StartReference}, this.onEndGetDoorConfigurationListDelegate, this.onGetDoorConfigurationListCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Implementation code for the DoorControlPort.GetDoorConfiguration operation.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        GetDoorConfigurationResponse AxisDoorControlPort.GetDoorConfiguration(GetDoorConfigurationRequest request) {
            return base.Channel.GetDoorConfiguration(request);
        }
        
        /// <param name="Token">Tokens for the door configuration to read.</param>
        public DoorConfiguration[] GetDoorConfiguration(string[] Token) {
            GetDoorConfigurationRequest inValue = new GetDoorConfigurationRequest();
            inValue.Token = Token;
            GetDoorConfigurationResponse retVal = ((AxisDoorControlPort)(this)).GetDoorConfiguration(inValue);
            return retVal.DoorConfiguration;
        }
        
        /// <summary>
        /// Implementation code for the DoorControlPort.BeginGetDoorConfiguration operation.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult AxisDoorControlPort.BeginGetDoorConfiguration(GetDoorConfigurationRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetDoorConfiguration(request, callback, asyncState);
        }
        
        /// <param name="Token">Tokens for the door configuration to read.</param>
        /// <param name="callback">Callback</param>
        /// <param name="asyncState">Async state</param>
        /// <returns>The result of the async invocation</returns>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginGetDoorConfiguration(string[] Token, System.AsyncCallback callback, object asyncState) {
            GetDoorConfigurationRequest inValue = new GetDoorConfigurationRequest();
            inValue.Token = Token;
            return ((AxisDoorControlPort)(this)).BeginGetDoorConfiguration(inValue, callback, asyncState);
        }
        
        /// <summary>
        /// Implementation code for the DoorControlPort.EndGetDoorConfiguration operation.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        GetDoorConfigurationResponse AxisDoorControlPort.EndGetDoorConfiguration(System.IAsyncResult result) {
            return base.Channel.EndGetDoorConfiguration(result);
        }
        
        /// <param name="result">The result of the asynchronous operation.</param>
        /// <returns>The requested door configurations.</returns>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public DoorConfiguration[] EndGetDoorConfiguration(System.IAsyncResult result) {
            GetDoorConfigurationResponse retVal = ((AxisDoorControlPort)(this)).EndGetDoorConfiguration(result);
            return retVal.DoorConfiguration;
        }
        
        private System.IAsyncResult OnBeginGetDoorConfiguration(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string[] Token = ((string[])(inValues[0]));
            return this.BeginGetDoorConfiguration(Token, callback, asyncState);
        }
        
        private object[] OnEndGetDoorConfiguration(System.IAsyncResult result) {
            DoorConfiguration[] retVal = this.EndGetDoorConfiguration(result);
            return new object[] {
                    retVal};
        }
        
        private void OnGetDoorConfigurationCompleted(object state) {
            if ((this.GetDoorConfigurationCompleted != null)) {
                ClientBase<AxisDoorControlPort>.InvokeAsyncCompletedEventArgs e = ((ClientBase<AxisDoorControlPort>.InvokeAsyncCompletedEventArgs)(state));
                this.GetDoorConfigurationCompleted(this, new GetDoorConfigurationCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <param name="Token">Tokens for the door configuration to read.</param>
        public void GetDoorConfigurationAsync(string[] Token) {
            this.GetDoorConfigurationAsync(Token, null);
        }
        
        /// <param name="Token">Tokens for the door configuration to read.</param>
        /// <param name="userState">Optional user supplied state in the async operation.</param>
        public void GetDoorConfigurationAsync(string[] Token, object userState) {
            if ((this.onBeginGetDoorConfigurationDelegate == null)) {
                this.onBeginGetDoorConfigurationDelegate = new System.ServiceModel.ClientBase<AxisDoorControlPort>.BeginOperationDelegate(this.OnBeginGetDoorConfiguration);
            }
            if ((this.onEndGetDoorConfigurationDelegate == null)) {
                this.onEndGetDoorConfigurationDelegate = new System.ServiceModel.ClientBase<AxisDoorControlPort>.EndOperationDelegate(this.OnEndGetDoorConfiguration);
            }
            if ((this.onGetDoorConfigurationCompletedDelegate == null)) {
                this.onGetDoorConfigurationCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetDoorConfigurationCompleted);
            }
            base.InvokeAsync(this.onBeginGetDoorConfigurationDelegate, new object[] {
                        Token}, this.onEndGetDoorConfigurationDelegate, this.onGetDoorConfigurationCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Implementation code for the DoorControlPort.SetDoorConfiguration operation.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        SetDoorConfigurationResponse AxisDoorControlPort.SetDoorConfiguration(SetDoorConfigurationRequest request) {
            return base.Channel.SetDoorConfiguration(request);
        }
        
        /// <param name="DoorConfiguration">The door configurations to add, update, or remove (if no arguments is false).</param>
        public string[] SetDoorConfiguration(DoorConfiguration[] DoorConfiguration) {
            SetDoorConfigurationRequest inValue = new SetDoorConfigurationRequest();
            inValue.DoorConfiguration = DoorConfiguration;
            SetDoorConfigurationResponse retVal = ((AxisDoorControlPort)(this)).SetDoorConfiguration(inValue);
            return retVal.Token;
        }
        
        /// <summary>
        /// Implementation code for the DoorControlPort.BeginSetDoorConfiguration operation.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult AxisDoorControlPort.BeginSetDoorConfiguration(SetDoorConfigurationRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginSetDoorConfiguration(request, callback, asyncState);
        }
        
        /// <param name="DoorConfiguration">The door configurations to add, update, or remove (if no arguments is false).</param>
        /// <param name="callback">Callback</param>
        /// <param name="asyncState">Async state</param>
        /// <returns>The result of the async invocation</returns>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginSetDoorConfiguration(DoorConfiguration[] DoorConfiguration, System.AsyncCallback callback, object asyncState) {
            SetDoorConfigurationRequest inValue = new SetDoorConfigurationRequest();
            inValue.DoorConfiguration = DoorConfiguration;
            return ((AxisDoorControlPort)(this)).BeginSetDoorConfiguration(inValue, callback, asyncState);
        }
        
        /// <summary>
        /// Implementation code for the DoorControlPort.EndSetDoorConfiguration operation.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        SetDoorConfigurationResponse AxisDoorControlPort.EndSetDoorConfiguration(System.IAsyncResult result) {
            return base.Channel.EndSetDoorConfiguration(result);
        }
        
        /// <param name="result">The result of the asynchronous operation.</param>
        /// <returns>The returned tokens. Items that have a token set to NULL have not been handled by the
        /// called and the single door configuration. All other items have the token for the added, updated, or
        /// removed door configuration.</returns>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public string[] EndSetDoorConfiguration(System.IAsyncResult result) {
            SetDoorConfigurationResponse retVal = ((AxisDoorControlPort)(this)).EndSetDoorConfiguration(result);
            return retVal.Token;
        }
        
        private System.IAsyncResult OnBeginSetDoorConfiguration(object[] inValues, System.AsyncCallback callback, object asyncState) {
            DoorConfiguration[] DoorConfiguration = ((DoorConfiguration[])(inValues[0]));
            return this.BeginSetDoorConfiguration(DoorConfiguration, callback, asyncState);
        }
        
        private object[] OnEndSetDoorConfiguration(System.IAsyncResult result) {
            string[] retVal = this.EndSetDoorConfiguration(result);
            return new object[] {
                    retVal};
        }
        
        private void OnSetDoorConfigurationCompleted(object state) {
            if ((this.SetDoorConfigurationCompleted != null)) {
                ClientBase<AxisDoorControlPort>.InvokeAsyncCompletedEventArgs e = ((ClientBase<AxisDoorControlPort>.InvokeAsyncCompletedEventArgs)(state));
                this.SetDoorConfigurationCompleted(this, new SetDoorConfigurationCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <param name="DoorConfiguration">The door configurations to add, update, or remove (if no arguments is false).</param>
        public void SetDoorConfigurationAsync(DoorConfiguration[] DoorConfiguration) {
            this.SetDoorConfigurationAsync(DoorConfiguration, null);
        }
        
        /// <param name="DoorConfiguration">The door configurations to add, update, or remove (if no arguments is false).</param>
        /// <param name="userState">Optional user supplied state in the async operation.</param>
        public void SetDoorConfigurationAsync(DoorConfiguration[] DoorConfiguration, object userState) {
            if ((this.onBeginSetDoorConfigurationDelegate == null)) {
                this.onBeginSetDoorConfigurationDelegate = new System.ServiceModel.ClientBase<AxisDoorControlPort>.BeginOperationDelegate(this.OnBeginSetDoorConfiguration);
            }
            if ((this.onEndSetDoorConfigurationDelegate == null)) {
                this.onEndSetDoorConfigurationDelegate = new System.ServiceModel.ClientBase<AxisDoorControlPort>.EndOperationDelegate(this.OnEndSetDoorConfiguration);
            }
            if ((this.onSetDoorConfigurationCompletedDelegate == null)) {
                this.onSetDoorConfigurationCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnSetDoorConfigurationCompleted);
            }
            base.InvokeAsync(this.onBeginSetDoorConfigurationDelegate, new object[] {
                        DoorConfiguration}, this.onEndSetDoorConfigurationDelegate, this.onSetDoorConfigurationCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Implementation code for the DoorControlPort.RemoveDoorConfiguration operation.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        RemoveDoorConfigurationResponse AxisDoorControlPort.RemoveDoorConfiguration(RemoveDoorConfigurationRequest request) {
            return base.Channel.RemoveDoorConfiguration(request);
        }
        
        /// <param name="Token">Tokens for the door configurations to remove.</param>
        public void RemoveDoorConfiguration(string[] Token) {
            RemoveDoorConfigurationRequest inValue = new RemoveDoorConfigurationRequest();
            inValue.Token = Token;
            ((AxisDoorControlPort)(this)).RemoveDoorConfiguration(inValue);
        }
        
        /// <summary>
        /// Implementation code for the DoorControlPort.BeginRemoveDoorConfiguration operation.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult AxisDoorControlPort.BeginRemoveDoorConfiguration(RemoveDoorConfigurationRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginRemoveDoorConfiguration(request, callback, asyncState);
        }
        
        /// <param name="Token">Tokens for the door configurations to remove.</param>
        /// <param name="callback">Callback</param>
        /// <param name="asyncState">Async state</param>
        /// <returns>The result of the async invocation</returns>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginRemoveDoorConfiguration(string[] Token, System.AsyncCallback callback, object asyncState) {
            RemoveDoorConfigurationRequest inValue = new RemoveDoorConfigurationRequest();
            inValue.Token = Token;
            return ((AxisDoorControlPort)(this)).BeginRemoveDoorConfiguration(inValue, callback, asyncState);
        }
        
        /// <summary>
        /// Implementation code for the DoorControlPort.EndRemoveDoorConfiguration operation.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        RemoveDoorConfigurationResponse AxisDoorControlPort.EndRemoveDoorConfiguration(System.IAsyncResult result) {
            return base.Channel.EndRemoveDoorConfiguration(result);
        }
        
        /// <param name="result">The result of the asynchronous operation.</param>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public void EndRemoveDoorConfiguration(System.IAsyncResult result) {
            ((AxisDoorControlPort)(this)).EndRemoveDoorConfiguration(result);
        }
        
        private System.IAsyncResult OnBeginRemoveDoorConfiguration(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string[] Token = ((string[])(inValues[0]));
            return this.BeginRemoveDoorConfiguration(Token, callback, asyncState);
        }
        
        private object[] OnEndRemoveDoorConfiguration(System.IAsyncResult result) {
            this.EndRemoveDoorConfiguration(result);
            return null;
        }
        
        private void OnRemoveDoorConfigurationCompleted(object state) {
            if ((this.RemoveDoorConfigurationCompleted != null)) {
                ClientBase<AxisDoorControlPort>.InvokeAsyncCompletedEventArgs e = ((ClientBase<AxisDoorControlPort>.InvokeAsyncCompletedEventArgs)(state));
                this.RemoveDoorConfigurationCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <param name="Token">Tokens for the door configurations to remove.</param>
        public void RemoveDoorConfigurationAsync(string[] Token) {
            this.RemoveDoorConfigurationAsync(Token, null);
        }
        
        /// <param name="Token">Tokens for the door configurations to remove.</param>
        /// <param name="userState">Optional user supplied state in the async operation.</param>
        public void RemoveDoorConfigurationAsync(string[] Token, object userState) {
            if ((this.onBeginRemoveDoorConfigurationDelegate == null)) {
                this.onBeginRemoveDoorConfigurationDelegate = new System.ServiceModel.ClientBase<AxisDoorControlPort>.BeginOperationDelegate(this.OnBeginRemoveDoorConfiguration);
            }
            if ((this.onEndRemoveDoorConfigurationDelegate == null)) {
                this.onEndRemoveDoorConfigurationDelegate = new System.ServiceModel.ClientBase<AxisDoorControlPort>.EndOperationDelegate(this.OnEndRemoveDoorConfiguration);
            }
            if ((this.onRemoveDoorConfigurationCompletedDelegate == null)) {
                this.onRemoveDoorConfigurationCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnRemoveDoorConfigurationCompleted);
            }
            base.InvokeAsync(this.onBeginRemoveDoorConfigurationDelegate, new object[] {
                        Token}, this.onEndRemoveDoorConfigurationDelegate, this.onRemoveDoorConfigurationCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Implementation code for the DoorControlPort.GetDoorConfigurationInfo operation.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        GetDoorConfigurationInfoResponse AxisDoorControlPort.GetDoorConfigurationInfo(GetDoorConfigurationInfoRequest request) {
            return base.Channel.GetDoorConfigurationInfo(request);
        }
        
        /// <param name="Token">Token for the door configuration to read.</param>
        public ConfigurationInfo[] GetDoorConfigurationInfo(string Token) {
            GetDoorConfigurationInfoRequest inValue = new GetDoorConfigurationInfoRequest();
            inValue.Token = Token;
            GetDoorConfigurationInfoResponse retVal = ((AxisDoorControlPort)(this)).GetDoorConfigurationInfo(inValue);
            return retVal.ConfigurationInfo;
        }
        
        /// <summary>
        /// Implementation code for the DoorControlPort.BeginGetDoorConfigurationInfo operation.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult AxisDoorControlPort.BeginGetDoorConfigurationInfo(GetDoorConfigurationInfoRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetDoorConfigurationInfo(request, callback, asyncState);
        }
        
        /// <param name="Token">Token for the door configuration to read.</param>
        /// <param name="callback">Callback</param>
        /// <param name="asyncState">Async state</param>
        /// <returns>The result of the async invocation</returns>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginGetDoorConfigurationInfo(string Token, System.AsyncCallback callback, object asyncState) {
            GetDoorConfigurationInfoRequest inValue = new GetDoorConfigurationInfoRequest();
            inValue.Token = Token;
            return ((AxisDoorControlPort)(this)).BeginGetDoorConfigurationInfo(inValue, callback, asyncState);
        }
        
        /// <summary>
        /// Implementation code for the DoorControlPort.EndGetDoorConfigurationInfo operation.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        GetDoorConfigurationInfoResponse AxisDoorControlPort.EndGetDoorConfigurationInfo(System.IAsyncResult result) {
            return base.Channel.EndGetDoorConfigurationInfo(result);
        }
        
        /// <param name="result">The result of the asynchronous operation.</param>
        /// <returns>The requested configuration information.</returns>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public ConfigurationInfo[] EndGetDoorConfigurationInfo(System.IAsyncResult result) {
            GetDoorConfigurationInfoResponse retVal = ((AxisDoorControlPort)(this)).EndGetDoorConfigurationInfo(result);
            return retVal.ConfigurationInfo;
        }
        
        private System.IAsyncResult OnBeginGetDoorConfigurationInfo(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string Token = ((string)(inValues[0]));
            return this.BeginGetDoorConfigurationInfo(Token, callback, asyncState);
        }
        
        private object[] OnEndGetDoorConfigurationInfo(System.IAsyncResult result) {
            ConfigurationInfo[] retVal = this.EndGetDoorConfigurationInfo(result);
            return new object[] {
                    retVal};
        }
        
        private void OnGetDoorConfigurationInfoCompleted(object state) {
            if ((this.GetDoorConfigurationInfoCompleted != null)) {
                ClientBase<AxisDoorControlPort>.InvokeAsyncCompletedEventArgs e = ((ClientBase<AxisDoorControlPort>.InvokeAsyncCompletedEventArgs)(state));
                this.GetDoorConfigurationInfoCompleted(this, new GetDoorConfigurationInfoCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <param name="Token">Token for the door configuration to read.</param>
        public void GetDoorConfigurationInfoAsync(string Token) {
            this.GetDoorConfigurationInfoAsync(Token, null);
        }
        
        /// <param name="Token">Token for the door configuration to read.</param>
        /// <param name="userState">Optional user supplied state in the async operation.</param>
        public void GetDoorConfigurationInfoAsync(string Token, object userState) {
            if ((this.onBeginGetDoorConfigurationInfoDelegate == null)) {
                this.onBeginGetDoorConfigurationInfoDelegate = new System.ServiceModel.ClientBase<AxisDoorControlPort>.BeginOperationDelegate(this.OnBeginGetDoorConfigurationInfo);
            }
            if ((this.onEndGetDoorConfigurationInfoDelegate == null)) {
                this.onEndGetDoorConfigurationInfoDelegate = new System.ServiceModel.ClientBase<AxisDoorControlPort>.EndOperationDelegate(this.OnEndGetDoorConfigurationInfo);
            }
            if ((this.onGetDoorConfigurationInfoCompletedDelegate == null)) {
                this.onGetDoorConfigurationInfoCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetDoorConfigurationInfoCompleted);
            }
            base.InvokeAsync(this.onBeginGetDoorConfigurationInfoDelegate, new object[] {
                        Token}, this.onEndGetDoorConfigurationInfoDelegate, this.onGetDoorConfigurationInfoCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Implementation code for the DoorControlPort.SetDoorScheduleConfiguration operation.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        SetDoorScheduleConfigurationResponse AxisDoorControlPort.SetDoorScheduleConfiguration(SetDoorScheduleConfigurationRequest request) {
            return base.Channel.SetDoorScheduleConfiguration(request);
        }
        
        /// <param name="DoorScheduleConfiguration">The door schedule configurations to add, update, or remove
        /// (if no arguments is false).</param>
        public string[] SetDoorScheduleConfiguration(DoorScheduleConfiguration[] DoorScheduleConfiguration) {
            SetDoorScheduleConfigurationRequest inValue = new SetDoorScheduleConfigurationRequest();
            inValue.DoorScheduleConfiguration = DoorScheduleConfiguration;
            SetDoorScheduleConfigurationResponse retVal = ((AxisDoorControlPort)(this)).SetDoorScheduleConfiguration(inValue);
            return retVal.Token;
        }
        
        /// <summary>
        /// Implementation code for the DoorControlPort.BeginSetDoorScheduleConfiguration operation.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult AxisDoorControlPort.BeginSetDoorScheduleConfiguration(SetDoorScheduleConfigurationRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginSetDoorScheduleConfiguration(request, callback, asyncState);
        }
        
        /// <param name="DoorScheduleConfiguration">The door schedule configurations to add, update, or remove
        /// (if no arguments is false).</param>
        /// <param name="callback">Callback</param>
        /// <param name="asyncState">Async state</param>
        /// <returns>The result of the async invocation</returns>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginSetDoorScheduleConfiguration(DoorScheduleConfiguration[] DoorScheduleConfiguration, System.AsyncCallback callback, object asyncState) {
            SetDoorScheduleConfigurationRequest inValue = new SetDoorScheduleConfigurationRequest();
            inValue.DoorScheduleConfiguration = DoorScheduleConfiguration;
            return ((AxisDoorControlPort)(this)).BeginSetDoorScheduleConfiguration(inValue, callback, asyncState);
        }
        
        /// <summary>
        /// Implementation code for the DoorControlPort.EndSetDoorScheduleConfiguration operation.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        SetDoorScheduleConfigurationResponse AxisDoorControlPort.EndSetDoorScheduleConfiguration(System.IAsyncResult result) {
            return base.Channel.EndSetDoorScheduleConfiguration(result);
        }
        
        /// <param name="result">The result of the asynchronous operation.</param>
        /// <returns>The returned tokens. Items that have a token set to NULL have not been handled by the
        /// called and the single door schedule configuration. All other items have the token for the added,
        /// updated, or removed door schedule configuration.</returns>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public string[] EndSetDoorScheduleConfiguration(System.IAsyncResult result) {
            SetDoorScheduleConfigurationResponse retVal = ((AxisDoorControlPort)(this)).EndSetDoorScheduleConfiguration(result);
            return retVal.Token;
        }
        
        private System.IAsyncResult OnBeginSetDoorScheduleConfiguration(object[] inValues, System.AsyncCallback callback, object asyncState) {
            DoorScheduleConfiguration[] DoorScheduleConfiguration = ((DoorScheduleConfiguration[])(inValues[0]));
            return this.BeginSetDoorScheduleConfiguration(DoorScheduleConfiguration, callback, asyncState);
        }
        
        private object[] OnEndSetDoorScheduleConfiguration(System.IAsyncResult result) {
            string[] retVal = this.EndSetDoorScheduleConfiguration(result);
            return new object[] {
                    retVal};
        }
        
        private void OnSetDoorScheduleConfigurationCompleted(object state) {
            if ((this.SetDoorScheduleConfigurationCompleted != null)) {
                ClientBase<AxisDoorControlPort>.InvokeAsyncCompletedEventArgs e = ((ClientBase<AxisDoorControlPort>.InvokeAsyncCompletedEventArgs)(state));
                this.SetDoorScheduleConfigurationCompleted(this, new SetDoorScheduleConfigurationCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <param name="DoorScheduleConfiguration">The door schedule configurations to add, update, or remove
        /// (if no arguments is false).</param>
        public void SetDoorScheduleConfigurationAsync(DoorScheduleConfiguration[] DoorScheduleConfiguration) {
            this.SetDoorScheduleConfigurationAsync(DoorScheduleConfiguration, null);
        }
        
        /// <param name="DoorScheduleConfiguration">The door schedule configurations to add, update, or remove
        /// (if no arguments is false).</param>
        /// <param name="userState">Optional user supplied state in the async operation.</param>
        public void SetDoorScheduleConfigurationAsync(DoorScheduleConfiguration[] DoorScheduleConfiguration, object userState) {
            if ((this.onBeginSetDoorScheduleConfigurationDelegate == null)) {
                this.onBeginSetDoorScheduleConfigurationDelegate = new System.ServiceModel.ClientBase<AxisDoorControlPort>.BeginOperationDelegate(this.OnBeginSetDoorScheduleConfiguration);
            }
            if ((this.onEndSetDoorScheduleConfigurationDelegate == null)) {
                this.onEndSetDoorScheduleConfigurationDelegate = new System.ServiceModel.ClientBase<AxisDoorControlPort>.EndOperationDelegate(this.OnEndSetDoorScheduleConfiguration);
            }
            if ((this.onSetDoorScheduleConfigurationCompletedDelegate == null)) {
                this.onSetDoorScheduleConfigurationCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnSetDoorScheduleConfigurationCompleted);
            }
            base.InvokeAsync(this.onBeginSetDoorScheduleConfigurationDelegate, new object[] {
                        DoorScheduleConfiguration}, this.onEndSetDoorScheduleConfigurationDelegate, this.onSetDoorScheduleConfigurationCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Implementation code for the DoorControlPort.GetDoorScheduleConfigurationList operation.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        GetDoorScheduleConfigurationListResponse AxisDoorControlPort.GetDoorScheduleConfigurationList(GetDoorScheduleConfigurationListRequest request) {
            return base.Channel.GetDoorScheduleConfigurationList(request);
        }
        
        /// <param name="Limit">Optional limit for the number of door configuration to return. If not
        /// specified, all items will be returned.</param>
        /// <param name="StartReference">Optional value used to continue a read operation (multi-cast search or
        /// paging). If not specified, the first items will be returned. When NextStartReference is null in the
        /// response, all items have been read.</param>
        /// <param name="DoorScheduleConfiguration">The returned list of door configurations.</param>
        public string GetDoorScheduleConfigurationList(int Limit, string StartReference, out DoorScheduleConfiguration[] DoorScheduleConfiguration) {
            GetDoorScheduleConfigurationListRequest inValue = new GetDoorScheduleConfigurationListRequest();
            inValue.Limit = Limit;
            inValue.StartReference = StartReference;
            GetDoorScheduleConfigurationListResponse retVal = ((AxisDoorControlPort)(this)).GetDoorScheduleConfigurationList(inValue);
            DoorScheduleConfiguration = retVal.DoorScheduleConfiguration;
            return retVal.NextStartReference;
        }
        
        /// <summary>
        /// Implementation code for the DoorControlPort.BeginGetDoorScheduleConfigurationList operation.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult AxisDoorControlPort.BeginGetDoorScheduleConfigurationList(GetDoorScheduleConfigurationListRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetDoorScheduleConfigurationList(request, callback, asyncState);
        }
        
        /// <param name="Limit">Optional limit for the number of door configuration to return. If not
        /// specified, all items will be returned.</param>
        /// <param name="StartReference">Optional value used to continue a read operation (multi-cast search or
        /// paging). If not specified, the first items will be returned. When NextStartReference is null in the
        /// response, all items have been read.</param>
        /// <param name="callback">Callback</param>
        /// <param name="asyncState">Async state</param>
        /// <returns>The result of the async invocation</returns>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginGetDoorScheduleConfigurationList(int Limit, string StartReference, System.AsyncCallback callback, object asyncState) {
            GetDoorScheduleConfigurationListRequest inValue = new GetDoorScheduleConfigurationListRequest();
            inValue.Limit = Limit;
            inValue.StartReference = StartReference;
            return ((AxisDoorControlPort)(this)).BeginGetDoorScheduleConfigurationList(inValue, callback, asyncState);
        }
        
        /// <summary>
        /// Implementation code for the DoorControlPort.EndGetDoorScheduleConfigurationList operation.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        GetDoorScheduleConfigurationListResponse AxisDoorControlPort.EndGetDoorScheduleConfigurationList(System.IAsyncResult result) {
            return base.Channel.EndGetDoorScheduleConfigurationList(result);
        }
        
        /// <param name="DoorScheduleConfiguration">The returned list of door configurations.</param>
        /// <param name="result">The result of the asynchronous operation.</param>
        /// <returns>The reference to continue reading from, or null when all items have been read.</returns>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public string EndGetDoorScheduleConfigurationList(System.IAsyncResult result, out DoorScheduleConfiguration[] DoorScheduleConfiguration) {
            GetDoorScheduleConfigurationListResponse retVal = ((AxisDoorControlPort)(this)).EndGetDoorScheduleConfigurationList(result);
            DoorScheduleConfiguration = retVal.DoorScheduleConfiguration;
            return retVal.NextStartReference;
        }
        
        private System.IAsyncResult OnBeginGetDoorScheduleConfigurationList(object[] inValues, System.AsyncCallback callback, object asyncState) {
            int Limit = ((int)(inValues[0]));
            string StartReference = ((string)(inValues[1]));
            return this.BeginGetDoorScheduleConfigurationList(Limit, StartReference, callback, asyncState);
        }
        
        private object[] OnEndGetDoorScheduleConfigurationList(System.IAsyncResult result) {
            DoorScheduleConfiguration[] DoorScheduleConfiguration = this.GetDefaultValueForInitialization<DoorScheduleConfiguration[]>();
            string retVal = this.EndGetDoorScheduleConfigurationList(result, out DoorScheduleConfiguration);
            return new object[] {
                    DoorScheduleConfiguration,
                    retVal};
        }
        
        private void OnGetDoorScheduleConfigurationListCompleted(object state) {
            if ((this.GetDoorScheduleConfigurationListCompleted != null)) {
                ClientBase<AxisDoorControlPort>.InvokeAsyncCompletedEventArgs e = ((ClientBase<AxisDoorControlPort>.InvokeAsyncCompletedEventArgs)(state));
                this.GetDoorScheduleConfigurationListCompleted(this, new GetDoorScheduleConfigurationListCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <param name="Limit">Optional limit for the number of door configuration to return. If not
        /// specified, all items will be returned.</param>
        /// <param name="StartReference">Optional value used to continue a read operation (multi-cast search or
        /// paging). If not specified, the first items will be returned. When NextStartReference is null in the
        /// response, all items have been read.</param>
        public void GetDoorScheduleConfigurationListAsync(int Limit, string StartReference) {
            this.GetDoorScheduleConfigurationListAsync(Limit, StartReference, null);
        }
        
        /// <param name="Limit">Optional limit for the number of door configuration to return. If not
        /// specified, all items will be returned.</param>
        /// <param name="StartReference">Optional value used to continue a read operation (multi-cast search or
        /// paging). If not specified, the first items will be returned. When NextStartReference is null in the
        /// response, all items have been read.</param>
        /// <param name="userState">Optional user supplied state in the async operation.</param>
        public void GetDoorScheduleConfigurationListAsync(int Limit, string StartReference, object userState) {
            if ((this.onBeginGetDoorScheduleConfigurationListDelegate == null)) {
                this.onBeginGetDoorScheduleConfigurationListDelegate = new System.ServiceModel.ClientBase<AxisDoorControlPort>.BeginOperationDelegate(this.OnBeginGetDoorScheduleConfigurationList);
            }
            if ((this.onEndGetDoorScheduleConfigurationListDelegate == null)) {
                this.onEndGetDoorScheduleConfigurationListDelegate = new System.ServiceModel.ClientBase<AxisDoorControlPort>.EndOperationDelegate(this.OnEndGetDoorScheduleConfigurationList);
            }
            if ((this.onGetDoorScheduleConfigurationListCompletedDelegate == null)) {
                this.onGetDoorScheduleConfigurationListCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetDoorScheduleConfigurationListCompleted);
            }
            base.InvokeAsync(this.onBeginGetDoorScheduleConfigurationListDelegate, new object[] {
                        Limit,
                        StartReference}, this.onEndGetDoorScheduleConfigurationListDelegate, this.onGetDoorScheduleConfigurationListCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Implementation code for the DoorControlPort.GetDoorScheduleConfiguration operation.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        GetDoorScheduleConfigurationResponse AxisDoorControlPort.GetDoorScheduleConfiguration(GetDoorScheduleConfigurationRequest request) {
            return base.Channel.GetDoorScheduleConfiguration(request);
        }
        
        /// <param name="Token">Tokens for the door configuration to read.</param>
        public DoorScheduleConfiguration[] GetDoorScheduleConfiguration(string[] Token) {
            GetDoorScheduleConfigurationRequest inValue = new GetDoorScheduleConfigurationRequest();
            inValue.Token = Token;
            GetDoorScheduleConfigurationResponse retVal = ((AxisDoorControlPort)(this)).GetDoorScheduleConfiguration(inValue);
            return retVal.DoorScheduleConfiguration;
        }
        
        /// <summary>
        /// Implementation code for the DoorControlPort.BeginGetDoorScheduleConfiguration operation.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult AxisDoorControlPort.BeginGetDoorScheduleConfiguration(GetDoorScheduleConfigurationRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetDoorScheduleConfiguration(request, callback, asyncState);
        }
        
        /// <param name="Token">Tokens for the door configuration to read.</param>
        /// <param name="callback">Callback</param>
        /// <param name="asyncState">Async state</param>
        /// <returns>The result of the async invocation</returns>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginGetDoorScheduleConfiguration(string[] Token, System.AsyncCallback callback, object asyncState) {
            GetDoorScheduleConfigurationRequest inValue = new GetDoorScheduleConfigurationRequest();
            inValue.Token = Token;
            return ((AxisDoorControlPort)(this)).BeginGetDoorScheduleConfiguration(inValue, callback, asyncState);
        }
        
        /// <summary>
        /// Implementation code for the DoorControlPort.EndGetDoorScheduleConfiguration operation.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        GetDoorScheduleConfigurationResponse AxisDoorControlPort.EndGetDoorScheduleConfiguration(System.IAsyncResult result) {
            return base.Channel.EndGetDoorScheduleConfiguration(result);
        }
        
        /// <param name="result">The result of the asynchronous operation.</param>
        /// <returns>The requested door configurations.</returns>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public DoorScheduleConfiguration[] EndGetDoorScheduleConfiguration(System.IAsyncResult result) {
            GetDoorScheduleConfigurationResponse retVal = ((AxisDoorControlPort)(this)).EndGetDoorScheduleConfiguration(result);
            return retVal.DoorScheduleConfiguration;
        }
        
        private System.IAsyncResult OnBeginGetDoorScheduleConfiguration(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string[] Token = ((string[])(inValues[0]));
            return this.BeginGetDoorScheduleConfiguration(Token, callback, asyncState);
        }
        
        private object[] OnEndGetDoorScheduleConfiguration(System.IAsyncResult result) {
            DoorScheduleConfiguration[] retVal = this.EndGetDoorScheduleConfiguration(result);
            return new object[] {
                    retVal};
        }
        
        private void OnGetDoorScheduleConfigurationCompleted(object state) {
            if ((this.GetDoorScheduleConfigurationCompleted != null)) {
                ClientBase<AxisDoorControlPort>.InvokeAsyncCompletedEventArgs e = ((ClientBase<AxisDoorControlPort>.InvokeAsyncCompletedEventArgs)(state));
                this.GetDoorScheduleConfigurationCompleted(this, new GetDoorScheduleConfigurationCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <param name="Token">Tokens for the door configuration to read.</param>
        public void GetDoorScheduleConfigurationAsync(string[] Token) {
            this.GetDoorScheduleConfigurationAsync(Token, null);
        }
        
        /// <param name="Token">Tokens for the door configuration to read.</param>
        /// <param name="userState">Optional user supplied state in the async operation.</param>
        public void GetDoorScheduleConfigurationAsync(string[] Token, object userState) {
            if ((this.onBeginGetDoorScheduleConfigurationDelegate == null)) {
                this.onBeginGetDoorScheduleConfigurationDelegate = new System.ServiceModel.ClientBase<AxisDoorControlPort>.BeginOperationDelegate(this.OnBeginGetDoorScheduleConfiguration);
            }
            if ((this.onEndGetDoorScheduleConfigurationDelegate == null)) {
                this.onEndGetDoorScheduleConfigurationDelegate = new System.ServiceModel.ClientBase<AxisDoorControlPort>.EndOperationDelegate(this.OnEndGetDoorScheduleConfiguration);
            }
            if ((this.onGetDoorScheduleConfigurationCompletedDelegate == null)) {
                this.onGetDoorScheduleConfigurationCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetDoorScheduleConfigurationCompleted);
            }
            base.InvokeAsync(this.onBeginGetDoorScheduleConfigurationDelegate, new object[] {
                        Token}, this.onEndGetDoorScheduleConfigurationDelegate, this.onGetDoorScheduleConfigurationCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Implementation code for the DoorControlPort.RemoveDoorScheduleConfiguration operation.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        RemoveDoorScheduleConfigurationResponse AxisDoorControlPort.RemoveDoorScheduleConfiguration(RemoveDoorScheduleConfigurationRequest request) {
            return base.Channel.RemoveDoorScheduleConfiguration(request);
        }
        
        /// <param name="Token">Tokens for the door configurations to remove.</param>
        public void RemoveDoorScheduleConfiguration(string[] Token) {
            RemoveDoorScheduleConfigurationRequest inValue = new RemoveDoorScheduleConfigurationRequest();
            inValue.Token = Token;
            ((AxisDoorControlPort)(this)).RemoveDoorScheduleConfiguration(inValue);
        }
        
        /// <summary>
        /// Implementation code for the DoorControlPort.BeginRemoveDoorScheduleConfiguration operation.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult AxisDoorControlPort.BeginRemoveDoorScheduleConfiguration(RemoveDoorScheduleConfigurationRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginRemoveDoorScheduleConfiguration(request, callback, asyncState);
        }
        
        /// <param name="Token">Tokens for the door configurations to remove.</param>
        /// <param name="callback">Callback</param>
        /// <param name="asyncState">Async state</param>
        /// <returns>The result of the async invocation</returns>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginRemoveDoorScheduleConfiguration(string[] Token, System.AsyncCallback callback, object asyncState) {
            RemoveDoorScheduleConfigurationRequest inValue = new RemoveDoorScheduleConfigurationRequest();
            inValue.Token = Token;
            return ((AxisDoorControlPort)(this)).BeginRemoveDoorScheduleConfiguration(inValue, callback, asyncState);
        }
        
        /// <summary>
        /// Implementation code for the DoorControlPort.EndRemoveDoorScheduleConfiguration operation.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        RemoveDoorScheduleConfigurationResponse AxisDoorControlPort.EndRemoveDoorScheduleConfiguration(System.IAsyncResult result) {
            return base.Channel.EndRemoveDoorScheduleConfiguration(result);
        }
        
        /// <param name="result">The result of the asynchronous operation.</param>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public void EndRemoveDoorScheduleConfiguration(System.IAsyncResult result) {
            ((AxisDoorControlPort)(this)).EndRemoveDoorScheduleConfiguration(result);
        }
        
        private System.IAsyncResult OnBeginRemoveDoorScheduleConfiguration(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string[] Token = ((string[])(inValues[0]));
            return this.BeginRemoveDoorScheduleConfiguration(Token, callback, asyncState);
        }
        
        private object[] OnEndRemoveDoorScheduleConfiguration(System.IAsyncResult result) {
            this.EndRemoveDoorScheduleConfiguration(result);
            return null;
        }
        
        private void OnRemoveDoorScheduleConfigurationCompleted(object state) {
            if ((this.RemoveDoorScheduleConfigurationCompleted != null)) {
                ClientBase<AxisDoorControlPort>.InvokeAsyncCompletedEventArgs e = ((ClientBase<AxisDoorControlPort>.InvokeAsyncCompletedEventArgs)(state));
                this.RemoveDoorScheduleConfigurationCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <param name="Token">Tokens for the door configurations to remove.</param>
        public void RemoveDoorScheduleConfigurationAsync(string[] Token) {
            this.RemoveDoorScheduleConfigurationAsync(Token, null);
        }
        
        /// <param name="Token">Tokens for the door configurations to remove.</param>
        /// <param name="userState">Optional user supplied state in the async operation.</param>
        public void RemoveDoorScheduleConfigurationAsync(string[] Token, object userState) {
            if ((this.onBeginRemoveDoorScheduleConfigurationDelegate == null)) {
                this.onBeginRemoveDoorScheduleConfigurationDelegate = new System.ServiceModel.ClientBase<AxisDoorControlPort>.BeginOperationDelegate(this.OnBeginRemoveDoorScheduleConfiguration);
            }
            if ((this.onEndRemoveDoorScheduleConfigurationDelegate == null)) {
                this.onEndRemoveDoorScheduleConfigurationDelegate = new System.ServiceModel.ClientBase<AxisDoorControlPort>.EndOperationDelegate(this.OnEndRemoveDoorScheduleConfiguration);
            }
            if ((this.onRemoveDoorScheduleConfigurationCompletedDelegate == null)) {
                this.onRemoveDoorScheduleConfigurationCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnRemoveDoorScheduleConfigurationCompleted);
            }
            base.InvokeAsync(this.onBeginRemoveDoorScheduleConfigurationDelegate, new object[] {
                        Token}, this.onEndRemoveDoorScheduleConfigurationDelegate, this.onRemoveDoorScheduleConfigurationCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Implementation code for the DoorControlPort.AccessDoorWithoutUnlock operation.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        AccessDoorWithoutUnlockResponse AxisDoorControlPort.AccessDoorWithoutUnlock(AccessDoorWithoutUnlockRequest request) {
            return base.Channel.AccessDoorWithoutUnlock(request);
        }
        
        /// <param name="Token">Token for the door.</param>
        /// <param name="UseExtendedTime">Indicates whether the times defined for extended unlock should be
        /// used. The default value of UseExtendedTime is false.</param>
        /// <param name="AccessTime">Optional time in seconds to keep the door accessible (default value is the
        /// time set in the current door instance).</param>
        /// <param name="OpenTooLongTime">Optional time in seconds before an open-too-long alarm is triggered
        /// (default value is the time set in the current door instance).</param>
        /// <param name="PreAlarmTime">Optional time before the access time expires that a warning is given. 0
        /// seconds is the default time, which means that the Pre-Alarm will start together with the Access
        /// time.</param>
        /// <param name="Extension">Optional extension.</param>
        public void AccessDoorWithoutUnlock(string Token, bool UseExtendedTime, string AccessTime, string OpenTooLongTime, string PreAlarmTime, AccessDoorWithoutUnlockExtension Extension) {
            AccessDoorWithoutUnlockRequest inValue = new AccessDoorWithoutUnlockRequest();
            inValue.Token = Token;
            inValue.UseExtendedTime = UseExtendedTime;
            inValue.AccessTime = AccessTime;
            inValue.OpenTooLongTime = OpenTooLongTime;
            inValue.PreAlarmTime = PreAlarmTime;
            inValue.Extension = Extension;
            ((AxisDoorControlPort)(this)).AccessDoorWithoutUnlock(inValue);
        }
        
        /// <summary>
        /// Implementation code for the DoorControlPort.BeginAccessDoorWithoutUnlock operation.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult AxisDoorControlPort.BeginAccessDoorWithoutUnlock(AccessDoorWithoutUnlockRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginAccessDoorWithoutUnlock(request, callback, asyncState);
        }
        
        /// <param name="Token">Token for the door.</param>
        /// <param name="UseExtendedTime">Indicates whether the times defined for extended unlock should be
        /// used. The default value of UseExtendedTime is false.</param>
        /// <param name="AccessTime">Optional time in seconds to keep the door accessible (default value is the
        /// time set in the current door instance).</param>
        /// <param name="OpenTooLongTime">Optional time in seconds before an open-too-long alarm is triggered
        /// (default value is the time set in the current door instance).</param>
        /// <param name="PreAlarmTime">Optional time before the access time expires that a warning is given. 0
        /// seconds is the default time, which means that the Pre-Alarm will start together with the Access
        /// time.</param>
        /// <param name="Extension">Optional extension.</param>
        /// <param name="callback">Callback</param>
        /// <param name="asyncState">Async state</param>
        /// <returns>The result of the async invocation</returns>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginAccessDoorWithoutUnlock(string Token, bool UseExtendedTime, string AccessTime, string OpenTooLongTime, string PreAlarmTime, AccessDoorWithoutUnlockExtension Extension, System.AsyncCallback callback, object asyncState) {
            AccessDoorWithoutUnlockRequest inValue = new AccessDoorWithoutUnlockRequest();
            inValue.Token = Token;
            inValue.UseExtendedTime = UseExtendedTime;
            inValue.AccessTime = AccessTime;
            inValue.OpenTooLongTime = OpenTooLongTime;
            inValue.PreAlarmTime = PreAlarmTime;
            inValue.Extension = Extension;
            return ((AxisDoorControlPort)(this)).BeginAccessDoorWithoutUnlock(inValue, callback, asyncState);
        }
        
        /// <summary>
        /// Implementation code for the DoorControlPort.EndAccessDoorWithoutUnlock operation.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        AccessDoorWithoutUnlockResponse AxisDoorControlPort.EndAccessDoorWithoutUnlock(System.IAsyncResult result) {
            return base.Channel.EndAccessDoorWithoutUnlock(result);
        }
        
        /// <param name="result">The result of the asynchronous operation.</param>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public void EndAccessDoorWithoutUnlock(System.IAsyncResult result) {
            ((AxisDoorControlPort)(this)).EndAccessDoorWithoutUnlock(result);
        }
        
        private System.IAsyncResult OnBeginAccessDoorWithoutUnlock(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string Token = ((string)(inValues[0]));
            bool UseExtendedTime = ((bool)(inValues[1]));
            string AccessTime = ((string)(inValues[2]));
            string OpenTooLongTime = ((string)(inValues[3]));
            string PreAlarmTime = ((string)(inValues[4]));
            AccessDoorWithoutUnlockExtension Extension = ((AccessDoorWithoutUnlockExtension)(inValues[5]));
            return this.BeginAccessDoorWithoutUnlock(Token, UseExtendedTime, AccessTime, OpenTooLongTime, PreAlarmTime, Extension, callback, asyncState);
        }
        
        private object[] OnEndAccessDoorWithoutUnlock(System.IAsyncResult result) {
            this.EndAccessDoorWithoutUnlock(result);
            return null;
        }
        
        private void OnAccessDoorWithoutUnlockCompleted(object state) {
            if ((this.AccessDoorWithoutUnlockCompleted != null)) {
                ClientBase<AxisDoorControlPort>.InvokeAsyncCompletedEventArgs e = ((ClientBase<AxisDoorControlPort>.InvokeAsyncCompletedEventArgs)(state));
                this.AccessDoorWithoutUnlockCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <param name="Token">Token for the door.</param>
        /// <param name="UseExtendedTime">Indicates whether the times defined for extended unlock should be
        /// used. The default value of UseExtendedTime is false.</param>
        /// <param name="AccessTime">Optional time in seconds to keep the door accessible (default value is the
        /// time set in the current door instance).</param>
        /// <param name="OpenTooLongTime">Optional time in seconds before an open-too-long alarm is triggered
        /// (default value is the time set in the current door instance).</param>
        /// <param name="PreAlarmTime">Optional time before the access time expires that a warning is given. 0
        /// seconds is the default time, which means that the Pre-Alarm will start together with the Access
        /// time.</param>
        /// <param name="Extension">Optional extension.</param>
        public void AccessDoorWithoutUnlockAsync(string Token, bool UseExtendedTime, string AccessTime, string OpenTooLongTime, string PreAlarmTime, AccessDoorWithoutUnlockExtension Extension) {
            this.AccessDoorWithoutUnlockAsync(Token, UseExtendedTime, AccessTime, OpenTooLongTime, PreAlarmTime, Extension, null);
        }
        
        /// <param name="Token">Token for the door.</param>
        /// <param name="UseExtendedTime">Indicates whether the times defined for extended unlock should be
        /// used. The default value of UseExtendedTime is false.</param>
        /// <param name="AccessTime">Optional time in seconds to keep the door accessible (default value is the
        /// time set in the current door instance).</param>
        /// <param name="OpenTooLongTime">Optional time in seconds before an open-too-long alarm is triggered
        /// (default value is the time set in the current door instance).</param>
        /// <param name="PreAlarmTime">Optional time before the access time expires that a warning is given. 0
        /// seconds is the default time, which means that the Pre-Alarm will start together with the Access
        /// time.</param>
        /// <param name="Extension">Optional extension.</param>
        /// <param name="userState">Optional user supplied state in the async operation.</param>
        public void AccessDoorWithoutUnlockAsync(string Token, bool UseExtendedTime, string AccessTime, string OpenTooLongTime, string PreAlarmTime, AccessDoorWithoutUnlockExtension Extension, object userState) {
            if ((this.onBeginAccessDoorWithoutUnlockDelegate == null)) {
                this.onBeginAccessDoorWithoutUnlockDelegate = new System.ServiceModel.ClientBase<AxisDoorControlPort>.BeginOperationDelegate(this.OnBeginAccessDoorWithoutUnlock);
            }
            if ((this.onEndAccessDoorWithoutUnlockDelegate == null)) {
                this.onEndAccessDoorWithoutUnlockDelegate = new System.ServiceModel.ClientBase<AxisDoorControlPort>.EndOperationDelegate(this.OnEndAccessDoorWithoutUnlock);
            }
            if ((this.onAccessDoorWithoutUnlockCompletedDelegate == null)) {
                this.onAccessDoorWithoutUnlockCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnAccessDoorWithoutUnlockCompleted);
            }
            base.InvokeAsync(this.onBeginAccessDoorWithoutUnlockDelegate, new object[] {
                        Token,
                        UseExtendedTime,
                        AccessTime,
                        OpenTooLongTime,
                        PreAlarmTime,
                        Extension}, this.onEndAccessDoorWithoutUnlockDelegate, this.onAccessDoorWithoutUnlockCompletedDelegate, userState);
        }
    }
}
