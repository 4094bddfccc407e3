// The wsdl-style SOAP client of the recording server's command service, with event-based
// asynchronous calls (the older command service in Common/CommandApi uses it), and the completion
// arguments of the operations that answer a value. The operations are those of
// RecorderCommandServiceSoap (RecorderCommandService.cs).
namespace VideoOS.Common.Proxy.Recorder {
    using System.ComponentModel;
    using System.Web.Services;
    using System.Web.Services.Protocols;
    
    /// <summary>
    /// The "AuthorizationId" SOAP header of the recorder command service (the dual authorization id).
    /// </summary>
    [System.Xml.Serialization.XmlRootAttribute("AuthorizationId", Namespace="http://videoos.net/2/MeltaLioCSRecorderCommand")]
    public class AuthorizationIdHeader : SoapHeader {
        /// <summary>
        /// XmlText makes Value the text content of the AuthorizationId element itself, so the
        /// header is written as one element that holds the id, not as a nested Value child element.
        /// </summary>
        [System.Xml.Serialization.XmlTextAttribute()]
        public string Value;
    }
    
    [WebServiceBindingAttribute(Name="RecorderCommandServiceSoap", Namespace="http://videoos.net/2/MeltaLioCSRecorderCommand")]
    public partial class RecorderCommandService : SoapHttpClientProtocol {
        
        /// <summary>
        /// The SOAP header that carries the dual authorization id with each call (sent only when set).
        /// </summary>
        public AuthorizationIdHeader AuthorizationIdValue;
        
        /// <summary>
        /// The dual authorization id that the recording server checks with each call; null sends none.
        /// </summary>
        public string AuthorizationId {
            // The null-conditional read gives null when no header object exists. A caller
            // therefore sees the same null for an id that was never set and for one cleared by
            // assigning null.
            get { return AuthorizationIdValue?.Value; }
            // Every non-null assignment, even an empty string, builds a fresh header object, so
            // later requests from this instance carry an AuthorizationId element with that text.
            // Assigning null discards the header object, and later requests carry no such element.
            // Because the header lives on the instance, every call made through it shares whatever
            // id was set last.
            set { AuthorizationIdValue = value == null ? null : new AuthorizationIdHeader { Value = value }; }
        }
        
        /// <summary>
        /// Completion callback for OutputActivateAsync. It stays null until the first async call
        /// creates it. After that, one delegate bound to OnOutputActivateOperationCompleted is
        /// reused for every later OutputActivate call on this instance.
        /// </summary>
        private System.Threading.SendOrPostCallback OutputActivateOperationCompleted;
        
        /// <summary>
        /// Same lazy pattern for OutputDeactivate. It is created on the first OutputDeactivateAsync
        /// call and kept for the life of the client.
        /// </summary>
        private System.Threading.SendOrPostCallback OutputDeactivateOperationCompleted;
        
        /// <summary>
        /// Lazily created callback that turns the finished OutputTrigger call into the
        /// OutputTriggerCompleted event.
        /// </summary>
        private System.Threading.SendOrPostCallback OutputTriggerOperationCompleted;
        
        /// <summary>
        /// Callback for OutputGetStateAsync. Its handler builds the typed completion arguments so
        /// the IOState result can be read.
        /// </summary>
        private System.Threading.SendOrPostCallback OutputGetStateOperationCompleted;
        
        /// <summary>
        /// Callback for InputGetStateAsync, created once on first use. It also leads to a typed
        /// IOState completion.
        /// </summary>
        private System.Threading.SendOrPostCallback InputGetStateOperationCompleted;
        
        /// <summary>
        /// Lazily built callback for PTZCenterAsync. The operation answers no value, so its handler
        /// passes on only the error, cancel flag and user state.
        /// </summary>
        private System.Threading.SendOrPostCallback PTZCenterOperationCompleted;
        
        /// <summary>
        /// Callback for PTZRectangleAsync, created the first time that overload runs.
        /// </summary>
        private System.Threading.SendOrPostCallback PTZRectangleOperationCompleted;
        
        /// <summary>
        /// Callback for PTZMoveAbsoluteAsync. Every absolute move from this instance shares it.
        /// </summary>
        private System.Threading.SendOrPostCallback PTZMoveAbsoluteOperationCompleted;
        
        /// <summary>
        /// Callback for PTZMoveRelativeAsync, built on first use and then reused.
        /// </summary>
        private System.Threading.SendOrPostCallback PTZMoveRelativeOperationCompleted;
        
        /// <summary>
        /// Callback for PTZMoveStartAsync, lazily created.
        /// </summary>
        private System.Threading.SendOrPostCallback PTZMoveStartOperationCompleted;
        
        /// <summary>
        /// Callback for PTZMoveStopAsync, lazily created.
        /// </summary>
        private System.Threading.SendOrPostCallback PTZMoveStopOperationCompleted;
        
        /// <summary>
        /// Callback for PTZMoveHomeAsync, lazily created.
        /// </summary>
        private System.Threading.SendOrPostCallback PTZMoveHomeOperationCompleted;
        
        /// <summary>
        /// Callback for PTZGetAbsolutePositionAsync. Its handler wraps the PTZArgs answer in typed
        /// completion arguments.
        /// </summary>
        private System.Threading.SendOrPostCallback PTZGetAbsolutePositionOperationCompleted;
        
        /// <summary>
        /// Callback for PTZReserveSessionAsync, created on first use.
        /// </summary>
        private System.Threading.SendOrPostCallback PTZReserveSessionOperationCompleted;
        
        /// <summary>
        /// Callback for PTZReleaseSessionAsync, created on first use.
        /// </summary>
        private System.Threading.SendOrPostCallback PTZReleaseSessionOperationCompleted;
        
        /// <summary>
        /// Callback for PTZExtendedManualSessionAsync, created on first use.
        /// </summary>
        private System.Threading.SendOrPostCallback PTZExtendedManualSessionOperationCompleted;
        
        /// <summary>
        /// Callback for PTZGetSessionInfoAsync. It leads to a completion that carries a
        /// PtzSessionInfo.
        /// </summary>
        private System.Threading.SendOrPostCallback PTZGetSessionInfoOperationCompleted;
        
        /// <summary>
        /// Callback for PTZActivatePatrollingSchemaAsync, created on first use.
        /// </summary>
        private System.Threading.SendOrPostCallback PTZActivatePatrollingSchemaOperationCompleted;
        
        /// <summary>
        /// Callback for PTZDeactivatePatrollingSchemaAsync, created on first use.
        /// </summary>
        private System.Threading.SendOrPostCallback PTZDeactivatePatrollingSchemaOperationCompleted;
        
        /// <summary>
        /// Callback for PresetGetListAsync. It leads to a completion that carries the string array.
        /// </summary>
        private System.Threading.SendOrPostCallback PresetGetListOperationCompleted;
        
        /// <summary>
        /// Callback for PresetMoveToAsync, lazily created.
        /// </summary>
        private System.Threading.SendOrPostCallback PresetMoveToOperationCompleted;
        
        /// <summary>
        /// Callback for PresetSetAsync, lazily created.
        /// </summary>
        private System.Threading.SendOrPostCallback PresetSetOperationCompleted;
        
        /// <summary>
        /// Callback for SendDriverCommandAsync, which answers no value.
        /// </summary>
        private System.Threading.SendOrPostCallback SendDriverCommandOperationCompleted;
        
        /// <summary>
        /// Callback for SendDriverCommandWithResponseAsync. It leads to a completion whose Result
        /// is a string.
        /// </summary>
        private System.Threading.SendOrPostCallback SendDriverCommandWithResponseOperationCompleted;
        
        /// <summary>
        /// Callback for JPEGGetAtAsync. The three JPEG lookups each keep their own callback and
        /// event.
        /// </summary>
        private System.Threading.SendOrPostCallback JPEGGetAtOperationCompleted;
        
        /// <summary>
        /// Callback for JPEGGetAtOrBeforeAsync.
        /// </summary>
        private System.Threading.SendOrPostCallback JPEGGetAtOrBeforeOperationCompleted;
        
        /// <summary>
        /// Callback for JPEGGetAtOrAfterAsync.
        /// </summary>
        private System.Threading.SendOrPostCallback JPEGGetAtOrAfterOperationCompleted;
        
        /// <summary>
        /// Callback for SequencesGetTypesAsync. It leads to a SequenceType array result.
        /// </summary>
        private System.Threading.SendOrPostCallback SequencesGetTypesOperationCompleted;
        
        /// <summary>
        /// Callback for SequencesGetAsync.
        /// </summary>
        private System.Threading.SendOrPostCallback SequencesGetOperationCompleted;
        
        /// <summary>
        /// Callback for SequencesGetAroundAsync.
        /// </summary>
        private System.Threading.SendOrPostCallback SequencesGetAroundOperationCompleted;
        
        /// <summary>
        /// Callback for SequencesGetAroundWithSpanAsync.
        /// </summary>
        private System.Threading.SendOrPostCallback SequencesGetAroundWithSpanOperationCompleted;
        
        /// <summary>
        /// Callback for SmartSearchStartAsync. Its completion carries the Guid that the start call
        /// answers.
        /// </summary>
        private System.Threading.SendOrPostCallback SmartSearchStartOperationCompleted;
        
        /// <summary>
        /// Callback for SmartSearchGetStatusAsync.
        /// </summary>
        private System.Threading.SendOrPostCallback SmartSearchGetStatusOperationCompleted;
        
        /// <summary>
        /// Callback for SmartSearchGetResultAsync.
        /// </summary>
        private System.Threading.SendOrPostCallback SmartSearchGetResultOperationCompleted;
        
        /// <summary>
        /// Callback for SmartSearchCancelAsync, which answers no value.
        /// </summary>
        private System.Threading.SendOrPostCallback SmartSearchCancelOperationCompleted;
        
        /// <summary>
        /// Callback for TimeLineInformationGetAsync.
        /// </summary>
        private System.Threading.SendOrPostCallback TimeLineInformationGetOperationCompleted;
        
        /// <summary>
        /// Callback for StartRecordingAsync. Its completion unboxes a bool.
        /// </summary>
        private System.Threading.SendOrPostCallback StartRecordingOperationCompleted;
        
        /// <summary>
        /// Callback for IsManualRecordingAsync.
        /// </summary>
        private System.Threading.SendOrPostCallback IsManualRecordingOperationCompleted;
        
        /// <summary>
        /// Callback for StartManualRecordingAsync.
        /// </summary>
        private System.Threading.SendOrPostCallback StartManualRecordingOperationCompleted;
        
        /// <summary>
        /// Callback for StopManualRecordingAsync.
        /// </summary>
        private System.Threading.SendOrPostCallback StopManualRecordingOperationCompleted;
        
        /// <summary>
        /// Callback for MulticastStartAsync.
        /// </summary>
        private System.Threading.SendOrPostCallback MulticastStartOperationCompleted;
        
        /// <summary>
        /// Callback for MulticastContinueAsync.
        /// </summary>
        private System.Threading.SendOrPostCallback MulticastContinueOperationCompleted;
        
        /// <summary>
        /// Callback for MulticastStopAsync, the last of the lazily created completion delegates.
        /// </summary>
        private System.Threading.SendOrPostCallback MulticastStopOperationCompleted;
        
        /// <summary>
        /// The constructor assigns nothing. The endpoint Url and any credentials inherited from the
        /// protocol base must be set on the instance before the first request is sent.
        /// </summary>
        public RecorderCommandService() {
        }
        
        /// <summary>
        /// Raised once for each finished OutputActivateAsync call, on the synchronization context
        /// that was current when the call was started. If no handler is attached at that moment,
        /// the outcome, including any error, is dropped.
        /// </summary>
        public event OutputActivateCompletedEventHandler OutputActivateCompleted;
        
        /// <summary>
        /// Raised when an OutputDeactivateAsync call finishes. A failure shows up only through
        /// Error on the plain completion arguments.
        /// </summary>
        public event OutputDeactivateCompletedEventHandler OutputDeactivateCompleted;
        
        /// <summary>
        /// Raised when OutputTriggerAsync finishes. Handlers must check Error themselves, because
        /// no Result property exists to throw for them.
        /// </summary>
        public event OutputTriggerCompletedEventHandler OutputTriggerCompleted;
        
        /// <summary>
        /// Raised with OutputGetStateCompletedEventArgs. Reading Result rethrows a failure or a
        /// cancellation.
        /// </summary>
        public event OutputGetStateCompletedEventHandler OutputGetStateCompleted;
        
        /// <summary>
        /// Raised with InputGetStateCompletedEventArgs, in the same way as the output variant.
        /// </summary>
        public event InputGetStateCompletedEventHandler InputGetStateCompleted;
        
        /// <summary>
        /// Raised for finished PTZCenterAsync calls. It carries no value.
        /// </summary>
        public event PTZCenterCompletedEventHandler PTZCenterCompleted;
        
        /// <summary>
        /// Raised for finished PTZRectangleAsync calls.
        /// </summary>
        public event PTZRectangleCompletedEventHandler PTZRectangleCompleted;
        
        /// <summary>
        /// Raised for finished PTZMoveAbsoluteAsync calls.
        /// </summary>
        public event PTZMoveAbsoluteCompletedEventHandler PTZMoveAbsoluteCompleted;
        
        /// <summary>
        /// Raised for finished PTZMoveRelativeAsync calls.
        /// </summary>
        public event PTZMoveRelativeCompletedEventHandler PTZMoveRelativeCompleted;
        
        /// <summary>
        /// Raised for finished PTZMoveStartAsync calls.
        /// </summary>
        public event PTZMoveStartCompletedEventHandler PTZMoveStartCompleted;
        
        /// <summary>
        /// Raised for finished PTZMoveStopAsync calls.
        /// </summary>
        public event PTZMoveStopCompletedEventHandler PTZMoveStopCompleted;
        
        /// <summary>
        /// Raised for finished PTZMoveHomeAsync calls.
        /// </summary>
        public event PTZMoveHomeCompletedEventHandler PTZMoveHomeCompleted;
        
        /// <summary>
        /// Raised with the typed arguments whose Result is the PTZArgs the server answered.
        /// </summary>
        public event PTZGetAbsolutePositionCompletedEventHandler PTZGetAbsolutePositionCompleted;
        
        /// <summary>
        /// Raised for finished PTZReserveSessionAsync calls.
        /// </summary>
        public event PTZReserveSessionCompletedEventHandler PTZReserveSessionCompleted;
        
        /// <summary>
        /// Raised for finished PTZReleaseSessionAsync calls.
        /// </summary>
        public event PTZReleaseSessionCompletedEventHandler PTZReleaseSessionCompleted;
        
        /// <summary>
        /// Raised for finished PTZExtendedManualSessionAsync calls.
        /// </summary>
        public event PTZExtendedManualSessionCompletedEventHandler PTZExtendedManualSessionCompleted;
        
        /// <summary>
        /// Raised with arguments whose Result is a PtzSessionInfo.
        /// </summary>
        public event PTZGetSessionInfoCompletedEventHandler PTZGetSessionInfoCompleted;
        
        /// <summary>
        /// Raised for finished PTZActivatePatrollingSchemaAsync calls.
        /// </summary>
        public event PTZActivatePatrollingSchemaCompletedEventHandler PTZActivatePatrollingSchemaCompleted;
        
        /// <summary>
        /// Raised for finished PTZDeactivatePatrollingSchemaAsync calls.
        /// </summary>
        public event PTZDeactivatePatrollingSchemaCompletedEventHandler PTZDeactivatePatrollingSchemaCompleted;
        
        /// <summary>
        /// Raised with arguments whose Result is the string array from PresetGetList.
        /// </summary>
        public event PresetGetListCompletedEventHandler PresetGetListCompleted;
        
        /// <summary>
        /// Raised for finished PresetMoveToAsync calls.
        /// </summary>
        public event PresetMoveToCompletedEventHandler PresetMoveToCompleted;
        
        /// <summary>
        /// Raised for finished PresetSetAsync calls.
        /// </summary>
        public event PresetSetCompletedEventHandler PresetSetCompleted;
        
        /// <summary>
        /// Raised for finished SendDriverCommandAsync calls. Only the error, cancel flag and state
        /// reach the handler.
        /// </summary>
        public event SendDriverCommandCompletedEventHandler SendDriverCommandCompleted;
        
        /// <summary>
        /// Raised with arguments whose Result is the string answered by
        /// SendDriverCommandWithResponse.
        /// </summary>
        public event SendDriverCommandWithResponseCompletedEventHandler SendDriverCommandWithResponseCompleted;
        
        /// <summary>
        /// Raised with a JPEGData result for JPEGGetAtAsync.
        /// </summary>
        public event JPEGGetAtCompletedEventHandler JPEGGetAtCompleted;
        
        /// <summary>
        /// Raised with a JPEGData result for JPEGGetAtOrBeforeAsync.
        /// </summary>
        public event JPEGGetAtOrBeforeCompletedEventHandler JPEGGetAtOrBeforeCompleted;
        
        /// <summary>
        /// Raised with a JPEGData result for JPEGGetAtOrAfterAsync.
        /// </summary>
        public event JPEGGetAtOrAfterCompletedEventHandler JPEGGetAtOrAfterCompleted;
        
        /// <summary>
        /// Raised with a SequenceType array result.
        /// </summary>
        public event SequencesGetTypesCompletedEventHandler SequencesGetTypesCompleted;
        
        /// <summary>
        /// Raised with a SequenceEntry array result for SequencesGetAsync.
        /// </summary>
        public event SequencesGetCompletedEventHandler SequencesGetCompleted;
        
        /// <summary>
        /// Raised with a SequenceEntry array result for SequencesGetAroundAsync.
        /// </summary>
        public event SequencesGetAroundCompletedEventHandler SequencesGetAroundCompleted;
        
        /// <summary>
        /// Raised with a SequenceEntry array result for SequencesGetAroundWithSpanAsync.
        /// </summary>
        public event SequencesGetAroundWithSpanCompletedEventHandler SequencesGetAroundWithSpanCompleted;
        
        /// <summary>
        /// Raised with the Guid that SmartSearchStart answered.
        /// </summary>
        public event SmartSearchStartCompletedEventHandler SmartSearchStartCompleted;
        
        /// <summary>
        /// Raised with a SmartSearchStatus result.
        /// </summary>
        public event SmartSearchGetStatusCompletedEventHandler SmartSearchGetStatusCompleted;
        
        /// <summary>
        /// Raised with a SmartSearchResult result.
        /// </summary>
        public event SmartSearchGetResultCompletedEventHandler SmartSearchGetResultCompleted;
        
        /// <summary>
        /// Raised for finished SmartSearchCancelAsync calls. It carries no value.
        /// </summary>
        public event SmartSearchCancelCompletedEventHandler SmartSearchCancelCompleted;
        
        /// <summary>
        /// Raised with a TimeLineInformationData array result.
        /// </summary>
        public event TimeLineInformationGetCompletedEventHandler TimeLineInformationGetCompleted;
        
        /// <summary>
        /// Raised with the bool answered by StartRecording.
        /// </summary>
        public event StartRecordingCompletedEventHandler StartRecordingCompleted;
        
        /// <summary>
        /// Raised with a ManualRecordingInfo array result.
        /// </summary>
        public event IsManualRecordingCompletedEventHandler IsManualRecordingCompleted;
        
        /// <summary>
        /// Raised with a ManualRecordingResult array result for StartManualRecordingAsync.
        /// </summary>
        public event StartManualRecordingCompletedEventHandler StartManualRecordingCompleted;
        
        /// <summary>
        /// Raised with a ManualRecordingResult array result for StopManualRecordingAsync.
        /// </summary>
        public event StopManualRecordingCompletedEventHandler StopManualRecordingCompleted;
        
        /// <summary>
        /// Raised with a MulticastInfo array result.
        /// </summary>
        public event MulticastStartCompletedEventHandler MulticastStartCompleted;
        
        /// <summary>
        /// Raised for finished MulticastContinueAsync calls.
        /// </summary>
        public event MulticastContinueCompletedEventHandler MulticastContinueCompleted;
        
        /// <summary>
        /// Raised for finished MulticastStopAsync calls, the last of the completion events.
        /// </summary>
        public event MulticastStopCompletedEventHandler MulticastStopCompleted;
        
        /// <summary>
        /// The header attribute names the AuthorizationIdValue field, so each request reads that
        /// field when it is built. The document-literal, wrapped binding makes the request one
        /// element named after the operation, with one child per parameter, named after that
        /// parameter. Renaming a parameter therefore changes what goes over the wire.
        /// </summary>
        [SoapHeaderAttribute("AuthorizationIdValue")]
        [SoapDocumentMethodAttribute("http://videoos.net/2/MeltaLioCSRecorderCommand/OutputActivate", RequestNamespace="http://videoos.net/2/MeltaLioCSRecorderCommand", ResponseNamespace="http://videoos.net/2/MeltaLioCSRecorderCommand", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=SoapParameterStyle.Wrapped)]
        public void OutputActivate(string token, System.Guid deviceId) {
            // Invoke looks up this method by the name in the string, serializes the array
            // positionally against its parameters, and blocks until the response arrives. A SOAP
            // fault is thrown as an exception here. Because the operation answers nothing, nothing
            // is read from the returned array.
            object[] results = this.Invoke("OutputActivate", new object[] {token, deviceId});
            
        }
        
        /// <summary>
        /// Convenience overload that starts the call with a null user state. A call started this
        /// way cannot later be targeted by CancelAsync, because it has no state to match.
        /// </summary>
        public void OutputActivateAsync(string token, System.Guid deviceId) {
            this.OutputActivateAsync(token, deviceId, null);
        }
        
        /// <summary>
        /// The non-blocking form returns as soon as the request is queued. The outcome arrives
        /// later through OutputActivateCompleted, on the context that was current here.
        /// </summary>
        public void OutputActivateAsync(string token, System.Guid deviceId, object userState) {
            // The delegate is created only once. If two threads race here, both may assign one,
            // and the delegates are equivalent.
            if ((this.OutputActivateOperationCompleted == null)) {
                this.OutputActivateOperationCompleted = new System.Threading.SendOrPostCallback(this.OnOutputActivateOperationCompleted);
            }
            // InvokeAsync reuses the attributes of the synchronous OutputActivate method found by
            // this name, including the SOAP action and the header. The argument order must
            // therefore match that method's parameters.
            this.InvokeAsync("OutputActivate", new object[] {token, deviceId}, this.OutputActivateOperationCompleted, userState);
        }
        
        /// <summary>
        /// InvokeAsync alone calls this, always with an InvokeCompletedEventArgs, which makes the
        /// cast below hold.
        /// </summary>
        private void OnOutputActivateOperationCompleted(object arg) {
            // Checking for subscribers first avoids allocating the arguments when nobody listens.
            // A completion with no subscriber is silently lost.
            if ((this.OutputActivateCompleted != null)) {
                InvokeCompletedEventArgs invokeArgs = ((InvokeCompletedEventArgs)(arg));
                // Plain AsyncCompletedEventArgs carries the error, cancel flag and caller state
                // only, since OutputActivate has no return value to expose.
                this.OutputActivateCompleted(this, new AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Same binding as OutputActivate. Only the operation name and the SOAP action differ.
        /// </summary>
        [SoapHeaderAttribute("AuthorizationIdValue")]
        [SoapDocumentMethodAttribute("http://videoos.net/2/MeltaLioCSRecorderCommand/OutputDeactivate", RequestNamespace="http://videoos.net/2/MeltaLioCSRecorderCommand", ResponseNamespace="http://videoos.net/2/MeltaLioCSRecorderCommand", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=SoapParameterStyle.Wrapped)]
        public void OutputDeactivate(string token, System.Guid deviceId) {
            // Blocks until the reply arrives. Any fault surfaces as an exception thrown from
            // Invoke.
            object[] results = this.Invoke("OutputDeactivate", new object[] {token, deviceId});
            
        }
        
        /// <summary>
        /// Starts without a user state, so this call cannot be cancelled on its own.
        /// </summary>
        public void OutputDeactivateAsync(string token, System.Guid deviceId) {
            this.OutputDeactivateAsync(token, deviceId, null);
        }
        
        /// <summary>
        /// Passing a user state lets the caller tell completions apart and cancel this call. Two
        /// pending calls with the same non-null state are refused by the protocol base.
        /// </summary>
        public void OutputDeactivateAsync(string token, System.Guid deviceId, object userState) {
            // Lazy creation of the shared completion delegate on first use.
            if ((this.OutputDeactivateOperationCompleted == null)) {
                this.OutputDeactivateOperationCompleted = new System.Threading.SendOrPostCallback(this.OnOutputDeactivateOperationCompleted);
            }
            // Positional arguments must line up with OutputDeactivate's parameters: token first,
            // then deviceId.
            this.InvokeAsync("OutputDeactivate", new object[] {token, deviceId}, this.OutputDeactivateOperationCompleted, userState);
        }
        
        /// <summary>
        /// Translates the protocol's completion into the public event.
        /// </summary>
        private void OnOutputDeactivateOperationCompleted(object arg) {
            // No subscriber means no event and no allocation.
            if ((this.OutputDeactivateCompleted != null)) {
                InvokeCompletedEventArgs invokeArgs = ((InvokeCompletedEventArgs)(arg));
                // Forwards the error, cancel flag and user state unchanged.
                this.OutputDeactivateCompleted(this, new AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// OutputTrigger adds a third parameter, a TimeDuration, which is serialized as its own
        /// child element.
        /// </summary>
        [SoapHeaderAttribute("AuthorizationIdValue")]
        [SoapDocumentMethodAttribute("http://videoos.net/2/MeltaLioCSRecorderCommand/OutputTrigger", RequestNamespace="http://videoos.net/2/MeltaLioCSRecorderCommand", ResponseNamespace="http://videoos.net/2/MeltaLioCSRecorderCommand", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=SoapParameterStyle.Wrapped)]
        public void OutputTrigger(string token, System.Guid deviceId, TimeDuration duration) {
            // The TimeDuration object is serialized as given. Whatever fields it holds are written
            // by the XML serializer.
            object[] results = this.Invoke("OutputTrigger", new object[] {token, deviceId, duration});
            
        }
        
        /// <summary>
        /// Forwards to the stateful overload with null state.
        /// </summary>
        public void OutputTriggerAsync(string token, System.Guid deviceId, TimeDuration duration) {
            this.OutputTriggerAsync(token, deviceId, duration, null);
        }
        
        /// <summary>
        /// Queues the trigger request and returns immediately.
        /// </summary>
        public void OutputTriggerAsync(string token, System.Guid deviceId, TimeDuration duration, object userState) {
            // First use creates the callback, and later calls reuse it.
            if ((this.OutputTriggerOperationCompleted == null)) {
                this.OutputTriggerOperationCompleted = new System.Threading.SendOrPostCallback(this.OnOutputTriggerOperationCompleted);
            }
            // The three values are passed in declaration order. Reordering them would bind them to
            // the wrong request elements.
            this.InvokeAsync("OutputTrigger", new object[] {token, deviceId, duration}, this.OutputTriggerOperationCompleted, userState);
        }
        
        /// <summary>
        /// Completion path for OutputTrigger.
        /// </summary>
        private void OnOutputTriggerOperationCompleted(object arg) {
            // Skips the work when no handler is attached.
            if ((this.OutputTriggerCompleted != null)) {
                InvokeCompletedEventArgs invokeArgs = ((InvokeCompletedEventArgs)(arg));
                // The caller learns of failure only through Error on these arguments.
                this.OutputTriggerCompleted(this, new AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// The first operation here that answers a value. The response element is deserialized into
        /// an IOState.
        /// </summary>
        [SoapHeaderAttribute("AuthorizationIdValue")]
        [SoapDocumentMethodAttribute("http://videoos.net/2/MeltaLioCSRecorderCommand/OutputGetState", RequestNamespace="http://videoos.net/2/MeltaLioCSRecorderCommand", ResponseNamespace="http://videoos.net/2/MeltaLioCSRecorderCommand", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=SoapParameterStyle.Wrapped)]
        public IOState OutputGetState(string token, System.Guid deviceId) {
            // For a wrapped response, the return value comes back as the first element of the
            // results array.
            object[] results = this.Invoke("OutputGetState", new object[] {token, deviceId});
            // Casting element 0 gives the IOState. A fault never reaches this line, because Invoke
            // throws first.
            return (IOState)results[0];
        }
        
        /// <summary>
        /// Null-state shortcut to the overload below.
        /// </summary>
        public void OutputGetStateAsync(string token, System.Guid deviceId) {
            this.OutputGetStateAsync(token, deviceId, null);
        }
        
        /// <summary>
        /// Queues the state query. The answer is read from OutputGetStateCompletedEventArgs.Result.
        /// </summary>
        public void OutputGetStateAsync(string token, System.Guid deviceId, object userState) {
            // One-time creation of the completion delegate.
            if ((this.OutputGetStateOperationCompleted == null)) {
                this.OutputGetStateOperationCompleted = new System.Threading.SendOrPostCallback(this.OnOutputGetStateOperationCompleted);
            }
            // Same argument layout as the synchronous query.
            this.InvokeAsync("OutputGetState", new object[] {token, deviceId}, this.OutputGetStateOperationCompleted, userState);
        }
        
        /// <summary>
        /// Builds the typed completion for the state query.
        /// </summary>
        private void OnOutputGetStateOperationCompleted(object arg) {
            // Avoids building arguments that no one will read.
            if ((this.OutputGetStateCompleted != null)) {
                InvokeCompletedEventArgs invokeArgs = ((InvokeCompletedEventArgs)(arg));
                // The whole Results array is handed over. The typed arguments pick element 0 only
                // when Result is read, after checking for an error.
                this.OutputGetStateCompleted(this, new OutputGetStateCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Mirrors OutputGetState for inputs and answers the same IOState type.
        /// </summary>
        [SoapHeaderAttribute("AuthorizationIdValue")]
        [SoapDocumentMethodAttribute("http://videoos.net/2/MeltaLioCSRecorderCommand/InputGetState", RequestNamespace="http://videoos.net/2/MeltaLioCSRecorderCommand", ResponseNamespace="http://videoos.net/2/MeltaLioCSRecorderCommand", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=SoapParameterStyle.Wrapped)]
        public IOState InputGetState(string token, System.Guid deviceId) {
            // Blocks and then reads the deserialized IOState from position 0.
            object[] results = this.Invoke("InputGetState", new object[] {token, deviceId});
            // Unreachable on a fault, because Invoke has already thrown.
            return (IOState)results[0];
        }
        
        /// <summary>
        /// Null-state convenience overload.
        /// </summary>
        public void InputGetStateAsync(string token, System.Guid deviceId) {
            this.InputGetStateAsync(token, deviceId, null);
        }
        
        /// <summary>
        /// Non-blocking state query for an input.
        /// </summary>
        public void InputGetStateAsync(string token, System.Guid deviceId, object userState) {
            // Created once per client instance.
            if ((this.InputGetStateOperationCompleted == null)) {
                this.InputGetStateOperationCompleted = new System.Threading.SendOrPostCallback(this.OnInputGetStateOperationCompleted);
            }
            // The name string must match the synchronous method, or the protocol base cannot find
            // its binding.
            this.InvokeAsync("InputGetState", new object[] {token, deviceId}, this.InputGetStateOperationCompleted, userState);
        }
        
        /// <summary>
        /// Completion path for InputGetState.
        /// </summary>
        private void OnInputGetStateOperationCompleted(object arg) {
            // Only raises when a handler exists.
            if ((this.InputGetStateCompleted != null)) {
                InvokeCompletedEventArgs invokeArgs = ((InvokeCompletedEventArgs)(arg));
                // Uses InputGetStateCompletedEventArgs, whose Result throws if the call failed or
                // was cancelled.
                this.InputGetStateCompleted(this, new InputGetStateCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Seven parameters, five of them doubles. The compiler cannot catch two doubles passed in
        /// swapped places.
        /// </summary>
        [SoapHeaderAttribute("AuthorizationIdValue")]
        [SoapDocumentMethodAttribute("http://videoos.net/2/MeltaLioCSRecorderCommand/PTZCenter", RequestNamespace="http://videoos.net/2/MeltaLioCSRecorderCommand", ResponseNamespace="http://videoos.net/2/MeltaLioCSRecorderCommand", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=SoapParameterStyle.Wrapped)]
        public void PTZCenter(string token, System.Guid deviceId, double refWidth, double refHeight, double centerX, double centerY, double zoom) {
            // The values are sent exactly as given, with no range check or scaling on this side.
            object[] results = this.Invoke("PTZCenter", new object[] {token, deviceId, refWidth, refHeight, centerX, centerY, zoom});
            
        }
        
        /// <summary>
        /// Passes all seven values through with null state.
        /// </summary>
        public void PTZCenterAsync(string token, System.Guid deviceId, double refWidth, double refHeight, double centerX, double centerY, double zoom) {
            this.PTZCenterAsync(token, deviceId, refWidth, refHeight, centerX, centerY, zoom, null);
        }
        
        /// <summary>
        /// Queues the centering request.
        /// </summary>
        public void PTZCenterAsync(string token, System.Guid deviceId, double refWidth, double refHeight, double centerX, double centerY, double zoom, object userState) {
            // Lazy delegate creation on the first call.
            if ((this.PTZCenterOperationCompleted == null)) {
                this.PTZCenterOperationCompleted = new System.Threading.SendOrPostCallback(this.OnPTZCenterOperationCompleted);
            }
            // The array order must stay refWidth, refHeight, centerX, centerY, zoom to match the
            // synchronous signature.
            this.InvokeAsync("PTZCenter", new object[] {token, deviceId, refWidth, refHeight, centerX, centerY, zoom}, this.PTZCenterOperationCompleted, userState);
        }
        
        /// <summary>
        /// Completion path for PTZCenter.
        /// </summary>
        private void OnPTZCenterOperationCompleted(object arg) {
            // Skips when unsubscribed.
            if ((this.PTZCenterCompleted != null)) {
                InvokeCompletedEventArgs invokeArgs = ((InvokeCompletedEventArgs)(arg));
                // No result to expose, only outcome and state.
                this.PTZCenterCompleted(this, new AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Note that the parameter order is left, top, bottom, right. Callers used to left, top,
        /// right, bottom would mix the last two without any compiler error.
        /// </summary>
        [SoapHeaderAttribute("AuthorizationIdValue")]
        [SoapDocumentMethodAttribute("http://videoos.net/2/MeltaLioCSRecorderCommand/PTZRectangle", RequestNamespace="http://videoos.net/2/MeltaLioCSRecorderCommand", ResponseNamespace="http://videoos.net/2/MeltaLioCSRecorderCommand", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=SoapParameterStyle.Wrapped)]
        public void PTZRectangle(string token, System.Guid deviceId, double refWidth, double refHeight, double left, double top, double bottom, double right) {
            // Each double goes into the request element named after its parameter, in the order
            // listed.
            object[] results = this.Invoke("PTZRectangle", new object[] {token, deviceId, refWidth, refHeight, left, top, bottom, right});
            
        }
        
        /// <summary>
        /// Null-state overload that keeps the same bottom-before-right order.
        /// </summary>
        public void PTZRectangleAsync(string token, System.Guid deviceId, double refWidth, double refHeight, double left, double top, double bottom, double right) {
            this.PTZRectangleAsync(token, deviceId, refWidth, refHeight, left, top, bottom, right, null);
        }
        
        /// <summary>
        /// Queues the rectangle request.
        /// </summary>
        public void PTZRectangleAsync(string token, System.Guid deviceId, double refWidth, double refHeight, double left, double top, double bottom, double right, object userState) {
            // First-use creation of the callback.
            if ((this.PTZRectangleOperationCompleted == null)) {
                this.PTZRectangleOperationCompleted = new System.Threading.SendOrPostCallback(this.OnPTZRectangleOperationCompleted);
            }
            // This array must keep the exact order of the synchronous parameters, including bottom
            // before right.
            this.InvokeAsync("PTZRectangle", new object[] {token, deviceId, refWidth, refHeight, left, top, bottom, right}, this.PTZRectangleOperationCompleted, userState);
        }
        
        /// <summary>
        /// Completion path for PTZRectangle.
        /// </summary>
        private void OnPTZRectangleOperationCompleted(object arg) {
            // No handler, no event.
            if ((this.PTZRectangleCompleted != null)) {
                InvokeCompletedEventArgs invokeArgs = ((InvokeCompletedEventArgs)(arg));
                // The outcome only, because the operation answers nothing.
                this.PTZRectangleCompleted(this, new AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// The PTZArgs object is serialized whole as one parameter element. PTZGetAbsolutePosition
        /// answers with the same type.
        /// </summary>
        [SoapHeaderAttribute("AuthorizationIdValue")]
        [SoapDocumentMethodAttribute("http://videoos.net/2/MeltaLioCSRecorderCommand/PTZMoveAbsolute", RequestNamespace="http://videoos.net/2/MeltaLioCSRecorderCommand", ResponseNamespace="http://videoos.net/2/MeltaLioCSRecorderCommand", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=SoapParameterStyle.Wrapped)]
        public void PTZMoveAbsolute(string token, System.Guid deviceId, PTZArgs ptzArgs) {
            // Blocks until the move request is acknowledged or faults.
            object[] results = this.Invoke("PTZMoveAbsolute", new object[] {token, deviceId, ptzArgs});
            
        }
        
        /// <summary>
        /// Null-state shortcut.
        /// </summary>
        public void PTZMoveAbsoluteAsync(string token, System.Guid deviceId, PTZArgs ptzArgs) {
            this.PTZMoveAbsoluteAsync(token, deviceId, ptzArgs, null);
        }
        
        /// <summary>
        /// Queues the absolute move.
        /// </summary>
        public void PTZMoveAbsoluteAsync(string token, System.Guid deviceId, PTZArgs ptzArgs, object userState) {
            // Creates the callback on the first call.
            if ((this.PTZMoveAbsoluteOperationCompleted == null)) {
                this.PTZMoveAbsoluteOperationCompleted = new System.Threading.SendOrPostCallback(this.OnPTZMoveAbsoluteOperationCompleted);
            }
            // Token, device id and PTZArgs, in that order.
            this.InvokeAsync("PTZMoveAbsolute", new object[] {token, deviceId, ptzArgs}, this.PTZMoveAbsoluteOperationCompleted, userState);
        }
        
        /// <summary>
        /// Completion path for PTZMoveAbsolute.
        /// </summary>
        private void OnPTZMoveAbsoluteOperationCompleted(object arg) {
            // Skips when no one listens.
            if ((this.PTZMoveAbsoluteCompleted != null)) {
                InvokeCompletedEventArgs invokeArgs = ((InvokeCompletedEventArgs)(arg));
                // Forwards error, cancel flag and state.
                this.PTZMoveAbsoluteCompleted(this, new AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Takes the same PTZArgs type as the absolute move. Only the operation name tells the
        /// server how to read it.
        /// </summary>
        [SoapHeaderAttribute("AuthorizationIdValue")]
        [SoapDocumentMethodAttribute("http://videoos.net/2/MeltaLioCSRecorderCommand/PTZMoveRelative", RequestNamespace="http://videoos.net/2/MeltaLioCSRecorderCommand", ResponseNamespace="http://videoos.net/2/MeltaLioCSRecorderCommand", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=SoapParameterStyle.Wrapped)]
        public void PTZMoveRelative(string token, System.Guid deviceId, PTZArgs ptzArgs) {
            // Synchronous relative move that blocks until reply or fault.
            object[] results = this.Invoke("PTZMoveRelative", new object[] {token, deviceId, ptzArgs});
            
        }
        
        /// <summary>
        /// Null-state overload.
        /// </summary>
        public void PTZMoveRelativeAsync(string token, System.Guid deviceId, PTZArgs ptzArgs) {
            this.PTZMoveRelativeAsync(token, deviceId, ptzArgs, null);
        }
        
        /// <summary>
        /// Queues the relative move.
        /// </summary>
        public void PTZMoveRelativeAsync(string token, System.Guid deviceId, PTZArgs ptzArgs, object userState) {
            // One-time delegate creation.
            if ((this.PTZMoveRelativeOperationCompleted == null)) {
                this.PTZMoveRelativeOperationCompleted = new System.Threading.SendOrPostCallback(this.OnPTZMoveRelativeOperationCompleted);
            }
            // Argument order matches PTZMoveRelative's parameters.
            this.InvokeAsync("PTZMoveRelative", new object[] {token, deviceId, ptzArgs}, this.PTZMoveRelativeOperationCompleted, userState);
        }
        
        /// <summary>
        /// Completion path for PTZMoveRelative.
        /// </summary>
        private void OnPTZMoveRelativeOperationCompleted(object arg) {
            // Raises only with subscribers.
            if ((this.PTZMoveRelativeCompleted != null)) {
                InvokeCompletedEventArgs invokeArgs = ((InvokeCompletedEventArgs)(arg));
                // No value to expose.
                this.PTZMoveRelativeCompleted(this, new AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Also takes a PTZArgs. PTZMoveStop, below, takes only the device, with no arguments.
        /// </summary>
        [SoapHeaderAttribute("AuthorizationIdValue")]
        [SoapDocumentMethodAttribute("http://videoos.net/2/MeltaLioCSRecorderCommand/PTZMoveStart", RequestNamespace="http://videoos.net/2/MeltaLioCSRecorderCommand", ResponseNamespace="http://videoos.net/2/MeltaLioCSRecorderCommand", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=SoapParameterStyle.Wrapped)]
        public void PTZMoveStart(string token, System.Guid deviceId, PTZArgs ptzArgs) {
            // Blocks until the start request is answered.
            object[] results = this.Invoke("PTZMoveStart", new object[] {token, deviceId, ptzArgs});
            
        }
        
        /// <summary>
        /// Null-state overload.
        /// </summary>
        public void PTZMoveStartAsync(string token, System.Guid deviceId, PTZArgs ptzArgs) {
            this.PTZMoveStartAsync(token, deviceId, ptzArgs, null);
        }
        
        /// <summary>
        /// Queues the start request.
        /// </summary>
        public void PTZMoveStartAsync(string token, System.Guid deviceId, PTZArgs ptzArgs, object userState) {
            // Created on first use.
            if ((this.PTZMoveStartOperationCompleted == null)) {
                this.PTZMoveStartOperationCompleted = new System.Threading.SendOrPostCallback(this.OnPTZMoveStartOperationCompleted);
            }
            // Token, device id and PTZArgs, in that order.
            this.InvokeAsync("PTZMoveStart", new object[] {token, deviceId, ptzArgs}, this.PTZMoveStartOperationCompleted, userState);
        }
        
        /// <summary>
        /// Completion path for PTZMoveStart.
        /// </summary>
        private void OnPTZMoveStartOperationCompleted(object arg) {
            // Skipped without subscribers.
            if ((this.PTZMoveStartCompleted != null)) {
                InvokeCompletedEventArgs invokeArgs = ((InvokeCompletedEventArgs)(arg));
                // Outcome only.
                this.PTZMoveStartCompleted(this, new AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Needs only the token and the device id.
        /// </summary>
        [SoapHeaderAttribute("AuthorizationIdValue")]
        [SoapDocumentMethodAttribute("http://videoos.net/2/MeltaLioCSRecorderCommand/PTZMoveStop", RequestNamespace="http://videoos.net/2/MeltaLioCSRecorderCommand", ResponseNamespace="http://videoos.net/2/MeltaLioCSRecorderCommand", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=SoapParameterStyle.Wrapped)]
        public void PTZMoveStop(string token, System.Guid deviceId) {
            // Blocks until the stop request is answered or faults.
            object[] results = this.Invoke("PTZMoveStop", new object[] {token, deviceId});
            
        }
        
        /// <summary>
        /// Null-state overload.
        /// </summary>
        public void PTZMoveStopAsync(string token, System.Guid deviceId) {
            this.PTZMoveStopAsync(token, deviceId, null);
        }
        
        /// <summary>
        /// Queues the stop request.
        /// </summary>
        public void PTZMoveStopAsync(string token, System.Guid deviceId, object userState) {
            // Lazy callback creation.
            if ((this.PTZMoveStopOperationCompleted == null)) {
                this.PTZMoveStopOperationCompleted = new System.Threading.SendOrPostCallback(this.OnPTZMoveStopOperationCompleted);
            }
            // Two arguments, matching the synchronous signature.
            this.InvokeAsync("PTZMoveStop", new object[] {token, deviceId}, this.PTZMoveStopOperationCompleted, userState);
        }
        
        /// <summary>
        /// Completion path for PTZMoveStop.
        /// </summary>
        private void OnPTZMoveStopOperationCompleted(object arg) {
            // Only raised when handled.
            if ((this.PTZMoveStopCompleted != null)) {
                InvokeCompletedEventArgs invokeArgs = ((InvokeCompletedEventArgs)(arg));
                // Outcome only.
                this.PTZMoveStopCompleted(this, new AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Token and device id only, like PTZMoveStop.
        /// </summary>
        [SoapHeaderAttribute("AuthorizationIdValue")]
        [SoapDocumentMethodAttribute("http://videoos.net/2/MeltaLioCSRecorderCommand/PTZMoveHome", RequestNamespace="http://videoos.net/2/MeltaLioCSRecorderCommand", ResponseNamespace="http://videoos.net/2/MeltaLioCSRecorderCommand", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=SoapParameterStyle.Wrapped)]
        public void PTZMoveHome(string token, System.Guid deviceId) {
            // Blocks until the home request is answered.
            object[] results = this.Invoke("PTZMoveHome", new object[] {token, deviceId});
            
        }
        
        /// <summary>
        /// Null-state overload.
        /// </summary>
        public void PTZMoveHomeAsync(string token, System.Guid deviceId) {
            this.PTZMoveHomeAsync(token, deviceId, null);
        }
        
        /// <summary>
        /// Queues the home request.
        /// </summary>
        public void PTZMoveHomeAsync(string token, System.Guid deviceId, object userState) {
            // Created the first time.
            if ((this.PTZMoveHomeOperationCompleted == null)) {
                this.PTZMoveHomeOperationCompleted = new System.Threading.SendOrPostCallback(this.OnPTZMoveHomeOperationCompleted);
            }
            // Same two-argument layout.
            this.InvokeAsync("PTZMoveHome", new object[] {token, deviceId}, this.PTZMoveHomeOperationCompleted, userState);
        }
        
        /// <summary>
        /// Completion path for PTZMoveHome.
        /// </summary>
        private void OnPTZMoveHomeOperationCompleted(object arg) {
            // Skipped when unsubscribed.
            if ((this.PTZMoveHomeCompleted != null)) {
                InvokeCompletedEventArgs invokeArgs = ((InvokeCompletedEventArgs)(arg));
                // Outcome only.
                this.PTZMoveHomeCompleted(this, new AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Answers a PTZArgs, the same type the move operations accept. A position read here can be
        /// passed back to PTZMoveAbsolute.
        /// </summary>
        [SoapHeaderAttribute("AuthorizationIdValue")]
        [SoapDocumentMethodAttribute("http://videoos.net/2/MeltaLioCSRecorderCommand/PTZGetAbsolutePosition", RequestNamespace="http://videoos.net/2/MeltaLioCSRecorderCommand", ResponseNamespace="http://videoos.net/2/MeltaLioCSRecorderCommand", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=SoapParameterStyle.Wrapped)]
        public PTZArgs PTZGetAbsolutePosition(string token, System.Guid deviceId) {
            // Blocks, then takes the deserialized PTZArgs from slot 0 of the results.
            object[] results = this.Invoke("PTZGetAbsolutePosition", new object[] {token, deviceId});
            // A fault has already been thrown by Invoke before this cast runs.
            return (PTZArgs)results[0];
        }
        
        /// <summary>
        /// Null-state overload.
        /// </summary>
        public void PTZGetAbsolutePositionAsync(string token, System.Guid deviceId) {
            this.PTZGetAbsolutePositionAsync(token, deviceId, null);
        }
        
        /// <summary>
        /// Queues the position query.
        /// </summary>
        public void PTZGetAbsolutePositionAsync(string token, System.Guid deviceId, object userState) {
            // Created on the first query.
            if ((this.PTZGetAbsolutePositionOperationCompleted == null)) {
                this.PTZGetAbsolutePositionOperationCompleted = new System.Threading.SendOrPostCallback(this.OnPTZGetAbsolutePositionOperationCompleted);
            }
            // Token and device id.
            this.InvokeAsync("PTZGetAbsolutePosition", new object[] {token, deviceId}, this.PTZGetAbsolutePositionOperationCompleted, userState);
        }
        
        /// <summary>
        /// Builds the typed completion for the position query.
        /// </summary>
        private void OnPTZGetAbsolutePositionOperationCompleted(object arg) {
            // Skipped when no handler is attached.
            if ((this.PTZGetAbsolutePositionCompleted != null)) {
                InvokeCompletedEventArgs invokeArgs = ((InvokeCompletedEventArgs)(arg));
                // The typed arguments hold the Results array and expose element 0 as PTZArgs.
                this.PTZGetAbsolutePositionCompleted(this, new PTZGetAbsolutePositionCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Token and device id only. The operation answers nothing.
        /// </summary>
        [SoapHeaderAttribute("AuthorizationIdValue")]
        [SoapDocumentMethodAttribute("http://videoos.net/2/MeltaLioCSRecorderCommand/PTZReserveSession", RequestNamespace="http://videoos.net/2/MeltaLioCSRecorderCommand", ResponseNamespace="http://videoos.net/2/MeltaLioCSRecorderCommand", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=SoapParameterStyle.Wrapped)]
        public void PTZReserveSession(string token, System.Guid deviceId) {
            // Blocks until the reservation reply or a fault.
            object[] results = this.Invoke("PTZReserveSession", new object[] {token, deviceId});
            
        }
        
        /// <summary>
        /// Null-state overload.
        /// </summary>
        public void PTZReserveSessionAsync(string token, System.Guid deviceId) {
            this.PTZReserveSessionAsync(token, deviceId, null);
        }
        
        /// <summary>
        /// Queues the reservation.
        /// </summary>
        public void PTZReserveSessionAsync(string token, System.Guid deviceId, object userState) {
            // Lazy creation on first use.
            if ((this.PTZReserveSessionOperationCompleted == null)) {
                this.PTZReserveSessionOperationCompleted = new System.Threading.SendOrPostCallback(this.OnPTZReserveSessionOperationCompleted);
            }
            // Two arguments, as in the synchronous form.
            this.InvokeAsync("PTZReserveSession", new object[] {token, deviceId}, this.PTZReserveSessionOperationCompleted, userState);
        }
        
        /// <summary>
        /// Completion path for PTZReserveSession.
        /// </summary>
        private void OnPTZReserveSessionOperationCompleted(object arg) {
            // No handler, no event.
            if ((this.PTZReserveSessionCompleted != null)) {
                InvokeCompletedEventArgs invokeArgs = ((InvokeCompletedEventArgs)(arg));
                // Outcome only.
                this.PTZReserveSessionCompleted(this, new AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Counterpart call with the same parameters as the reservation.
        /// </summary>
        [SoapHeaderAttribute("AuthorizationIdValue")]
        [SoapDocumentMethodAttribute("http://videoos.net/2/MeltaLioCSRecorderCommand/PTZReleaseSession", RequestNamespace="http://videoos.net/2/MeltaLioCSRecorderCommand", ResponseNamespace="http://videoos.net/2/MeltaLioCSRecorderCommand", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=SoapParameterStyle.Wrapped)]
        public void PTZReleaseSession(string token, System.Guid deviceId) {
            // Blocks until the release is answered.
            object[] results = this.Invoke("PTZReleaseSession", new object[] {token, deviceId});
            
        }
        
        /// <summary>
        /// Null-state overload.
        /// </summary>
        public void PTZReleaseSessionAsync(string token, System.Guid deviceId) {
            this.PTZReleaseSessionAsync(token, deviceId, null);
        }
        
        /// <summary>
        /// Queues the release.
        /// </summary>
        public void PTZReleaseSessionAsync(string token, System.Guid deviceId, object userState) {
            // Created once.
            if ((this.PTZReleaseSessionOperationCompleted == null)) {
                this.PTZReleaseSessionOperationCompleted = new System.Threading.SendOrPostCallback(this.OnPTZReleaseSessionOperationCompleted);
            }
            // Token and device id.
            this.InvokeAsync("PTZReleaseSession", new object[] {token, deviceId}, this.PTZReleaseSessionOperationCompleted, userState);
        }
        
        /// <summary>
        /// Completion path for PTZReleaseSession.
        /// </summary>
        private void OnPTZReleaseSessionOperationCompleted(object arg) {
            // Raised only with subscribers.
            if ((this.PTZReleaseSessionCompleted != null)) {
                InvokeCompletedEventArgs invokeArgs = ((InvokeCompletedEventArgs)(arg));
                // Outcome only.
                this.PTZReleaseSessionCompleted(this, new AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Same two-parameter shape as the reserve and release calls.
        /// </summary>
        [SoapHeaderAttribute("AuthorizationIdValue")]
        [SoapDocumentMethodAttribute("http://videoos.net/2/MeltaLioCSRecorderCommand/PTZExtendedManualSession", RequestNamespace="http://videoos.net/2/MeltaLioCSRecorderCommand", ResponseNamespace="http://videoos.net/2/MeltaLioCSRecorderCommand", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=SoapParameterStyle.Wrapped)]
        public void PTZExtendedManualSession(string token, System.Guid deviceId) {
            // Blocks until the server replies.
            object[] results = this.Invoke("PTZExtendedManualSession", new object[] {token, deviceId});
            
        }
        
        /// <summary>
        /// Null-state overload.
        /// </summary>
        public void PTZExtendedManualSessionAsync(string token, System.Guid deviceId) {
            this.PTZExtendedManualSessionAsync(token, deviceId, null);
        }
        
        /// <summary>
        /// Queues the request.
        /// </summary>
        public void PTZExtendedManualSessionAsync(string token, System.Guid deviceId, object userState) {
            // Created on first use.
            if ((this.PTZExtendedManualSessionOperationCompleted == null)) {
                this.PTZExtendedManualSessionOperationCompleted = new System.Threading.SendOrPostCallback(this.OnPTZExtendedManualSessionOperationCompleted);
            }
            // Token and device id.
            this.InvokeAsync("PTZExtendedManualSession", new object[] {token, deviceId}, this.PTZExtendedManualSessionOperationCompleted, userState);
        }
        
        /// <summary>
        /// Completion path for PTZExtendedManualSession.
        /// </summary>
        private void OnPTZExtendedManualSessionOperationCompleted(object arg) {
            // Skipped when unsubscribed.
            if ((this.PTZExtendedManualSessionCompleted != null)) {
                InvokeCompletedEventArgs invokeArgs = ((InvokeCompletedEventArgs)(arg));
                // Outcome only.
                this.PTZExtendedManualSessionCompleted(this, new AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Answers a PtzSessionInfo that is deserialized from the response.
        /// </summary>
        [SoapHeaderAttribute("AuthorizationIdValue")]
        [SoapDocumentMethodAttribute("http://videoos.net/2/MeltaLioCSRecorderCommand/PTZGetSessionInfo", RequestNamespace="http://videoos.net/2/MeltaLioCSRecorderCommand", ResponseNamespace="http://videoos.net/2/MeltaLioCSRecorderCommand", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=SoapParameterStyle.Wrapped)]
        public PtzSessionInfo PTZGetSessionInfo(string token, System.Guid deviceId) {
            // Blocks, then reads slot 0 of the results.
            object[] results = this.Invoke("PTZGetSessionInfo", new object[] {token, deviceId});
            // Cast to PtzSessionInfo. A fault has already thrown by this point.
            return (PtzSessionInfo)results[0];
        }
        
        /// <summary>
        /// Null-state overload.
        /// </summary>
        public void PTZGetSessionInfoAsync(string token, System.Guid deviceId) {
            this.PTZGetSessionInfoAsync(token, deviceId, null);
        }
        
        /// <summary>
        /// Queues the session query.
        /// </summary>
        public void PTZGetSessionInfoAsync(string token, System.Guid deviceId, object userState) {
            // One-time delegate creation.
            if ((this.PTZGetSessionInfoOperationCompleted == null)) {
                this.PTZGetSessionInfoOperationCompleted = new System.Threading.SendOrPostCallback(this.OnPTZGetSessionInfoOperationCompleted);
            }
            // Token and device id.
            this.InvokeAsync("PTZGetSessionInfo", new object[] {token, deviceId}, this.PTZGetSessionInfoOperationCompleted, userState);
        }
        
        /// <summary>
        /// Builds the typed completion for the session query.
        /// </summary>
        private void OnPTZGetSessionInfoOperationCompleted(object arg) {
            // Skipped without subscribers.
            if ((this.PTZGetSessionInfoCompleted != null)) {
                InvokeCompletedEventArgs invokeArgs = ((InvokeCompletedEventArgs)(arg));
                // Result on these arguments yields the PtzSessionInfo, or throws if the call
                // failed.
                this.PTZGetSessionInfoCompleted(this, new PTZGetSessionInfoCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Takes a second Guid, patrollingProfileId, after the device id. Both are Guids, so
        /// swapping them compiles without complaint.
        /// </summary>
        [SoapHeaderAttribute("AuthorizationIdValue")]
        [SoapDocumentMethodAttribute("http://videoos.net/2/MeltaLioCSRecorderCommand/PTZActivatePatrollingSchema", RequestNamespace="http://videoos.net/2/MeltaLioCSRecorderCommand", ResponseNamespace="http://videoos.net/2/MeltaLioCSRecorderCommand", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=SoapParameterStyle.Wrapped)]
        public void PTZActivatePatrollingSchema(string token, System.Guid deviceId, System.Guid patrollingProfileId) {
            // Blocks until activation is answered.
            object[] results = this.Invoke("PTZActivatePatrollingSchema", new object[] {token, deviceId, patrollingProfileId});
            
        }
        
        /// <summary>
        /// Null-state overload.
        /// </summary>
        public void PTZActivatePatrollingSchemaAsync(string token, System.Guid deviceId, System.Guid patrollingProfileId) {
            this.PTZActivatePatrollingSchemaAsync(token, deviceId, patrollingProfileId, null);
        }
        
        /// <summary>
        /// Queues the activation.
        /// </summary>
        public void PTZActivatePatrollingSchemaAsync(string token, System.Guid deviceId, System.Guid patrollingProfileId, object userState) {
            // Created on first use.
            if ((this.PTZActivatePatrollingSchemaOperationCompleted == null)) {
                this.PTZActivatePatrollingSchemaOperationCompleted = new System.Threading.SendOrPostCallback(this.OnPTZActivatePatrollingSchemaOperationCompleted);
            }
            // Keep deviceId before patrollingProfileId, because both are Guids.
            this.InvokeAsync("PTZActivatePatrollingSchema", new object[] {token, deviceId, patrollingProfileId}, this.PTZActivatePatrollingSchemaOperationCompleted, userState);
        }
        
        /// <summary>
        /// Completion path for activation.
        /// </summary>
        private void OnPTZActivatePatrollingSchemaOperationCompleted(object arg) {
            // Only raised when handled.
            if ((this.PTZActivatePatrollingSchemaCompleted != null)) {
                InvokeCompletedEventArgs invokeArgs = ((InvokeCompletedEventArgs)(arg));
                // Outcome only.
                this.PTZActivatePatrollingSchemaCompleted(this, new AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Same parameters as activation.
        /// </summary>
        [SoapHeaderAttribute("AuthorizationIdValue")]
        [SoapDocumentMethodAttribute("http://videoos.net/2/MeltaLioCSRecorderCommand/PTZDeactivatePatrollingSchema", RequestNamespace="http://videoos.net/2/MeltaLioCSRecorderCommand", ResponseNamespace="http://videoos.net/2/MeltaLioCSRecorderCommand", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=SoapParameterStyle.Wrapped)]
        public void PTZDeactivatePatrollingSchema(string token, System.Guid deviceId, System.Guid patrollingProfileId) {
            // Blocks until deactivation is answered.
            object[] results = this.Invoke("PTZDeactivatePatrollingSchema", new object[] {token, deviceId, patrollingProfileId});
            
        }
        
        /// <summary>
        /// Null-state overload.
        /// </summary>
        public void PTZDeactivatePatrollingSchemaAsync(string token, System.Guid deviceId, System.Guid patrollingProfileId) {
            this.PTZDeactivatePatrollingSchemaAsync(token, deviceId, patrollingProfileId, null);
        }
        
        /// <summary>
        /// Queues the deactivation.
        /// </summary>
        public void PTZDeactivatePatrollingSchemaAsync(string token, System.Guid deviceId, System.Guid patrollingProfileId, object userState) {
            // Lazy callback creation.
            if ((this.PTZDeactivatePatrollingSchemaOperationCompleted == null)) {
                this.PTZDeactivatePatrollingSchemaOperationCompleted = new System.Threading.SendOrPostCallback(this.OnPTZDeactivatePatrollingSchemaOperationCompleted);
            }
            // Device id first, then profile id.
            this.InvokeAsync("PTZDeactivatePatrollingSchema", new object[] {token, deviceId, patrollingProfileId}, this.PTZDeactivatePatrollingSchemaOperationCompleted, userState);
        }
        
        /// <summary>
        /// Completion path for deactivation.
        /// </summary>
        private void OnPTZDeactivatePatrollingSchemaOperationCompleted(object arg) {
            // Skipped when unsubscribed.
            if ((this.PTZDeactivatePatrollingSchemaCompleted != null)) {
                InvokeCompletedEventArgs invokeArgs = ((InvokeCompletedEventArgs)(arg));
                // Outcome only.
                this.PTZDeactivatePatrollingSchemaCompleted(this, new AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Answers a string array. PresetMoveTo and PresetSet take a single string presetName.
        /// </summary>
        [SoapHeaderAttribute("AuthorizationIdValue")]
        [SoapDocumentMethodAttribute("http://videoos.net/2/MeltaLioCSRecorderCommand/PresetGetList", RequestNamespace="http://videoos.net/2/MeltaLioCSRecorderCommand", ResponseNamespace="http://videoos.net/2/MeltaLioCSRecorderCommand", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=SoapParameterStyle.Wrapped)]
        public string[] PresetGetList(string token, System.Guid deviceId) {
            // Blocks, then reads the deserialized array from slot 0.
            object[] results = this.Invoke("PresetGetList", new object[] {token, deviceId});
            // The server's reply decides the array; this code adds no null check or copy.
            return (string[])results[0];
        }
        
        /// <summary>
        /// Null-state overload.
        /// </summary>
        public void PresetGetListAsync(string token, System.Guid deviceId) {
            this.PresetGetListAsync(token, deviceId, null);
        }
        
        /// <summary>
        /// Queues the list query.
        /// </summary>
        public void PresetGetListAsync(string token, System.Guid deviceId, object userState) {
            // Created on first use.
            if ((this.PresetGetListOperationCompleted == null)) {
                this.PresetGetListOperationCompleted = new System.Threading.SendOrPostCallback(this.OnPresetGetListOperationCompleted);
            }
            // Token and device id.
            this.InvokeAsync("PresetGetList", new object[] {token, deviceId}, this.PresetGetListOperationCompleted, userState);
        }
        
        /// <summary>
        /// Builds the typed completion for the list query.
        /// </summary>
        private void OnPresetGetListOperationCompleted(object arg) {
            // Skipped without handlers.
            if ((this.PresetGetListCompleted != null)) {
                InvokeCompletedEventArgs invokeArgs = ((InvokeCompletedEventArgs)(arg));
                // Result exposes element 0 as a string array, after the error check.
                this.PresetGetListCompleted(this, new PresetGetListCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// The third parameter is a string presetName.
        /// </summary>
        [SoapHeaderAttribute("AuthorizationIdValue")]
        [SoapDocumentMethodAttribute("http://videoos.net/2/MeltaLioCSRecorderCommand/PresetMoveTo", RequestNamespace="http://videoos.net/2/MeltaLioCSRecorderCommand", ResponseNamespace="http://videoos.net/2/MeltaLioCSRecorderCommand", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=SoapParameterStyle.Wrapped)]
        public void PresetMoveTo(string token, System.Guid deviceId, string presetName) {
            // Blocks until the move is answered. The name is sent as given.
            object[] results = this.Invoke("PresetMoveTo", new object[] {token, deviceId, presetName});
            
        }
        
        /// <summary>
        /// Null-state overload.
        /// </summary>
        public void PresetMoveToAsync(string token, System.Guid deviceId, string presetName) {
            this.PresetMoveToAsync(token, deviceId, presetName, null);
        }
        
        /// <summary>
        /// Queues the preset move.
        /// </summary>
        public void PresetMoveToAsync(string token, System.Guid deviceId, string presetName, object userState) {
            // Created once.
            if ((this.PresetMoveToOperationCompleted == null)) {
                this.PresetMoveToOperationCompleted = new System.Threading.SendOrPostCallback(this.OnPresetMoveToOperationCompleted);
            }
            // Token, device id, then the preset name.
            this.InvokeAsync("PresetMoveTo", new object[] {token, deviceId, presetName}, this.PresetMoveToOperationCompleted, userState);
        }
        
        /// <summary>
        /// Completion path for PresetMoveTo.
        /// </summary>
        private void OnPresetMoveToOperationCompleted(object arg) {
            // Skipped when unsubscribed.
            if ((this.PresetMoveToCompleted != null)) {
                InvokeCompletedEventArgs invokeArgs = ((InvokeCompletedEventArgs)(arg));
                // Outcome only.
                this.PresetMoveToCompleted(this, new AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Same parameters as PresetMoveTo, under a different operation name.
        /// </summary>
        [SoapHeaderAttribute("AuthorizationIdValue")]
        [SoapDocumentMethodAttribute("http://videoos.net/2/MeltaLioCSRecorderCommand/PresetSet", RequestNamespace="http://videoos.net/2/MeltaLioCSRecorderCommand", ResponseNamespace="http://videoos.net/2/MeltaLioCSRecorderCommand", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=SoapParameterStyle.Wrapped)]
        public void PresetSet(string token, System.Guid deviceId, string presetName) {
            // Blocks until the set request is answered.
            object[] results = this.Invoke("PresetSet", new object[] {token, deviceId, presetName});
            
        }
        
        /// <summary>
        /// Null-state overload.
        /// </summary>
        public void PresetSetAsync(string token, System.Guid deviceId, string presetName) {
            this.PresetSetAsync(token, deviceId, presetName, null);
        }
        
        /// <summary>
        /// Queues the set request.
        /// </summary>
        public void PresetSetAsync(string token, System.Guid deviceId, string presetName, object userState) {
            // Lazy creation.
            if ((this.PresetSetOperationCompleted == null)) {
                this.PresetSetOperationCompleted = new System.Threading.SendOrPostCallback(this.OnPresetSetOperationCompleted);
            }
            // Same three-argument layout.
            this.InvokeAsync("PresetSet", new object[] {token, deviceId, presetName}, this.PresetSetOperationCompleted, userState);
        }
        
        /// <summary>
        /// Completion path for PresetSet.
        /// </summary>
        private void OnPresetSetOperationCompleted(object arg) {
            // Raised only with subscribers.
            if ((this.PresetSetCompleted != null)) {
                InvokeCompletedEventArgs invokeArgs = ((InvokeCompletedEventArgs)(arg));
                // Outcome only.
                this.PresetSetCompleted(this, new AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Sends one free-form command string. The variant below adds a parameter and answers a
        /// string.
        /// </summary>
        [SoapHeaderAttribute("AuthorizationIdValue")]
        [SoapDocumentMethodAttribute("http://videoos.net/2/MeltaLioCSRecorderCommand/SendDriverCommand", RequestNamespace="http://videoos.net/2/MeltaLioCSRecorderCommand", ResponseNamespace="http://videoos.net/2/MeltaLioCSRecorderCommand", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=SoapParameterStyle.Wrapped)]
        public void SendDriverCommand(string token, System.Guid deviceId, string command) {
            // Blocks until acknowledged, and reads no value back.
            object[] results = this.Invoke("SendDriverCommand", new object[] {token, deviceId, command});
            
        }
        
        /// <summary>
        /// Null-state overload.
        /// </summary>
        public void SendDriverCommandAsync(string token, System.Guid deviceId, string command) {
            this.SendDriverCommandAsync(token, deviceId, command, null);
        }
        
        /// <summary>
        /// Queues the driver command.
        /// </summary>
        public void SendDriverCommandAsync(string token, System.Guid deviceId, string command, object userState) {
            // Created on first use.
            if ((this.SendDriverCommandOperationCompleted == null)) {
                this.SendDriverCommandOperationCompleted = new System.Threading.SendOrPostCallback(this.OnSendDriverCommandOperationCompleted);
            }
            // Token, device id, command.
            this.InvokeAsync("SendDriverCommand", new object[] {token, deviceId, command}, this.SendDriverCommandOperationCompleted, userState);
        }
        
        /// <summary>
        /// Completion path for SendDriverCommand.
        /// </summary>
        private void OnSendDriverCommandOperationCompleted(object arg) {
            // Skipped when unsubscribed.
            if ((this.SendDriverCommandCompleted != null)) {
                InvokeCompletedEventArgs invokeArgs = ((InvokeCompletedEventArgs)(arg));
                // Outcome only.
                this.SendDriverCommandCompleted(this, new AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Adds a string parameter after the command and answers a string.
        /// </summary>
        [SoapHeaderAttribute("AuthorizationIdValue")]
        [SoapDocumentMethodAttribute("http://videoos.net/2/MeltaLioCSRecorderCommand/SendDriverCommandWithResponse", RequestNamespace="http://videoos.net/2/MeltaLioCSRecorderCommand", ResponseNamespace="http://videoos.net/2/MeltaLioCSRecorderCommand", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=SoapParameterStyle.Wrapped)]
        public string SendDriverCommandWithResponse(string token, System.Guid deviceId, string command, string parameter) {
            // Blocks, then takes the answered string from slot 0.
            object[] results = this.Invoke("SendDriverCommandWithResponse", new object[] {token, deviceId, command, parameter});
            // Whatever text the server answered, possibly null, is returned without checks.
            return (string)results[0];
        }
        
        /// <summary>
        /// Null-state overload.
        /// </summary>
        public void SendDriverCommandWithResponseAsync(string token, System.Guid deviceId, string command, string parameter) {
            this.SendDriverCommandWithResponseAsync(token, deviceId, command, parameter, null);
        }
        
        /// <summary>
        /// Queues the command.
        /// </summary>
        public void SendDriverCommandWithResponseAsync(string token, System.Guid deviceId, string command, string parameter, object userState) {
            // Created on first use.
            if ((this.SendDriverCommandWithResponseOperationCompleted == null)) {
                this.SendDriverCommandWithResponseOperationCompleted = new System.Threading.SendOrPostCallback(this.OnSendDriverCommandWithResponseOperationCompleted);
            }
            // Four arguments: command comes before parameter, both strings, so their order
            // matters.
            this.InvokeAsync("SendDriverCommandWithResponse", new object[] {token, deviceId, command, parameter}, this.SendDriverCommandWithResponseOperationCompleted, userState);
        }
        
        /// <summary>
        /// Builds the typed completion.
        /// </summary>
        private void OnSendDriverCommandWithResponseOperationCompleted(object arg) {
            // Skipped when no handler is attached.
            if ((this.SendDriverCommandWithResponseCompleted != null)) {
                InvokeCompletedEventArgs invokeArgs = ((InvokeCompletedEventArgs)(arg));
                // Result exposes element 0 as a string.
                this.SendDriverCommandWithResponseCompleted(this, new SendDriverCommandWithResponseCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Takes a DateTime, which the XML serializer writes according to its Kind. The three JPEG
        /// lookups share this shape and differ only by operation name.
        /// </summary>
        [SoapHeaderAttribute("AuthorizationIdValue")]
        [SoapDocumentMethodAttribute("http://videoos.net/2/MeltaLioCSRecorderCommand/JPEGGetAt", RequestNamespace="http://videoos.net/2/MeltaLioCSRecorderCommand", ResponseNamespace="http://videoos.net/2/MeltaLioCSRecorderCommand", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=SoapParameterStyle.Wrapped)]
        public JPEGData JPEGGetAt(string token, System.Guid deviceId, System.DateTime time) {
            // Blocks, then reads the JPEGData from slot 0.
            object[] results = this.Invoke("JPEGGetAt", new object[] {token, deviceId, time});
            // Reached only when Invoke did not throw.
            return (JPEGData)results[0];
        }
        
        /// <summary>
        /// Null-state overload.
        /// </summary>
        public void JPEGGetAtAsync(string token, System.Guid deviceId, System.DateTime time) {
            this.JPEGGetAtAsync(token, deviceId, time, null);
        }
        
        /// <summary>
        /// Queues the image request.
        /// </summary>
        public void JPEGGetAtAsync(string token, System.Guid deviceId, System.DateTime time, object userState) {
            // Created on first use.
            if ((this.JPEGGetAtOperationCompleted == null)) {
                this.JPEGGetAtOperationCompleted = new System.Threading.SendOrPostCallback(this.OnJPEGGetAtOperationCompleted);
            }
            // Token, device id, time.
            this.InvokeAsync("JPEGGetAt", new object[] {token, deviceId, time}, this.JPEGGetAtOperationCompleted, userState);
        }
        
        /// <summary>
        /// Builds the typed completion for JPEGGetAt.
        /// </summary>
        private void OnJPEGGetAtOperationCompleted(object arg) {
            // Skipped without subscribers.
            if ((this.JPEGGetAtCompleted != null)) {
                InvokeCompletedEventArgs invokeArgs = ((InvokeCompletedEventArgs)(arg));
                // Result yields the JPEGData, or throws on error or cancellation.
                this.JPEGGetAtCompleted(this, new JPEGGetAtCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Same parameters and return type as JPEGGetAt.
        /// </summary>
        [SoapHeaderAttribute("AuthorizationIdValue")]
        [SoapDocumentMethodAttribute("http://videoos.net/2/MeltaLioCSRecorderCommand/JPEGGetAtOrBefore", RequestNamespace="http://videoos.net/2/MeltaLioCSRecorderCommand", ResponseNamespace="http://videoos.net/2/MeltaLioCSRecorderCommand", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=SoapParameterStyle.Wrapped)]
        public JPEGData JPEGGetAtOrBefore(string token, System.Guid deviceId, System.DateTime time) {
            // Blocks, then reads slot 0.
            object[] results = this.Invoke("JPEGGetAtOrBefore", new object[] {token, deviceId, time});
            // Cast to JPEGData after a successful call.
            return (JPEGData)results[0];
        }
        
        /// <summary>
        /// Null-state overload.
        /// </summary>
        public void JPEGGetAtOrBeforeAsync(string token, System.Guid deviceId, System.DateTime time) {
            this.JPEGGetAtOrBeforeAsync(token, deviceId, time, null);
        }
        
        /// <summary>
        /// Queues the request.
        /// </summary>
        public void JPEGGetAtOrBeforeAsync(string token, System.Guid deviceId, System.DateTime time, object userState) {
            // Lazy creation.
            if ((this.JPEGGetAtOrBeforeOperationCompleted == null)) {
                this.JPEGGetAtOrBeforeOperationCompleted = new System.Threading.SendOrPostCallback(this.OnJPEGGetAtOrBeforeOperationCompleted);
            }
            // Token, device id, time.
            this.InvokeAsync("JPEGGetAtOrBefore", new object[] {token, deviceId, time}, this.JPEGGetAtOrBeforeOperationCompleted, userState);
        }
        
        /// <summary>
        /// Builds the typed completion for JPEGGetAtOrBefore.
        /// </summary>
        private void OnJPEGGetAtOrBeforeOperationCompleted(object arg) {
            // Skipped without handlers.
            if ((this.JPEGGetAtOrBeforeCompleted != null)) {
                InvokeCompletedEventArgs invokeArgs = ((InvokeCompletedEventArgs)(arg));
                // Result is read from element 0 of the results.
                this.JPEGGetAtOrBeforeCompleted(this, new JPEGGetAtOrBeforeCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// The third JPEG lookup, with the same parameters.
        /// </summary>
        [SoapHeaderAttribute("AuthorizationIdValue")]
        [SoapDocumentMethodAttribute("http://videoos.net/2/MeltaLioCSRecorderCommand/JPEGGetAtOrAfter", RequestNamespace="http://videoos.net/2/MeltaLioCSRecorderCommand", ResponseNamespace="http://videoos.net/2/MeltaLioCSRecorderCommand", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=SoapParameterStyle.Wrapped)]
        public JPEGData JPEGGetAtOrAfter(string token, System.Guid deviceId, System.DateTime time) {
            // Blocks, then reads slot 0.
            object[] results = this.Invoke("JPEGGetAtOrAfter", new object[] {token, deviceId, time});
            // Cast to JPEGData.
            return (JPEGData)results[0];
        }
        
        /// <summary>
        /// Null-state overload.
        /// </summary>
        public void JPEGGetAtOrAfterAsync(string token, System.Guid deviceId, System.DateTime time) {
            this.JPEGGetAtOrAfterAsync(token, deviceId, time, null);
        }
        
        /// <summary>
        /// Queues the request.
        /// </summary>
        public void JPEGGetAtOrAfterAsync(string token, System.Guid deviceId, System.DateTime time, object userState) {
            // Created once.
            if ((this.JPEGGetAtOrAfterOperationCompleted == null)) {
                this.JPEGGetAtOrAfterOperationCompleted = new System.Threading.SendOrPostCallback(this.OnJPEGGetAtOrAfterOperationCompleted);
            }
            // Token, device id, time.
            this.InvokeAsync("JPEGGetAtOrAfter", new object[] {token, deviceId, time}, this.JPEGGetAtOrAfterOperationCompleted, userState);
        }
        
        /// <summary>
        /// Builds the typed completion for JPEGGetAtOrAfter.
        /// </summary>
        private void OnJPEGGetAtOrAfterOperationCompleted(object arg) {
            // Skipped when unsubscribed.
            if ((this.JPEGGetAtOrAfterCompleted != null)) {
                InvokeCompletedEventArgs invokeArgs = ((InvokeCompletedEventArgs)(arg));
                // Result yields the JPEGData.
                this.JPEGGetAtOrAfterCompleted(this, new JPEGGetAtOrAfterCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Answers an array of SequenceType. The sequence queries below take a sequenceType Guid.
        /// </summary>
        [SoapHeaderAttribute("AuthorizationIdValue")]
        [SoapDocumentMethodAttribute("http://videoos.net/2/MeltaLioCSRecorderCommand/SequencesGetTypes", RequestNamespace="http://videoos.net/2/MeltaLioCSRecorderCommand", ResponseNamespace="http://videoos.net/2/MeltaLioCSRecorderCommand", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=SoapParameterStyle.Wrapped)]
        public SequenceType[] SequencesGetTypes(string token, System.Guid deviceId) {
            // Blocks, then reads the array from slot 0.
            object[] results = this.Invoke("SequencesGetTypes", new object[] {token, deviceId});
            // Returned as deserialized.
            return (SequenceType[])results[0];
        }
        
        /// <summary>
        /// Null-state overload.
        /// </summary>
        public void SequencesGetTypesAsync(string token, System.Guid deviceId) {
            this.SequencesGetTypesAsync(token, deviceId, null);
        }
        
        /// <summary>
        /// Queues the type query.
        /// </summary>
        public void SequencesGetTypesAsync(string token, System.Guid deviceId, object userState) {
            // Created on first use.
            if ((this.SequencesGetTypesOperationCompleted == null)) {
                this.SequencesGetTypesOperationCompleted = new System.Threading.SendOrPostCallback(this.OnSequencesGetTypesOperationCompleted);
            }
            // Token and device id.
            this.InvokeAsync("SequencesGetTypes", new object[] {token, deviceId}, this.SequencesGetTypesOperationCompleted, userState);
        }
        
        /// <summary>
        /// Builds the typed completion.
        /// </summary>
        private void OnSequencesGetTypesOperationCompleted(object arg) {
            // Skipped without subscribers.
            if ((this.SequencesGetTypesCompleted != null)) {
                InvokeCompletedEventArgs invokeArgs = ((InvokeCompletedEventArgs)(arg));
                // Result yields the SequenceType array.
                this.SequencesGetTypesCompleted(this, new SequencesGetTypesCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Takes a time window as minTime and maxTime plus maxCount. Both bounds are DateTime, so
        /// swapping them compiles.
        /// </summary>
        [SoapHeaderAttribute("AuthorizationIdValue")]
        [SoapDocumentMethodAttribute("http://videoos.net/2/MeltaLioCSRecorderCommand/SequencesGet", RequestNamespace="http://videoos.net/2/MeltaLioCSRecorderCommand", ResponseNamespace="http://videoos.net/2/MeltaLioCSRecorderCommand", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=SoapParameterStyle.Wrapped)]
        public SequenceEntry[] SequencesGet(string token, System.Guid deviceId, System.Guid sequenceType, System.DateTime minTime, System.DateTime maxTime, int maxCount) {
            // Arguments are serialized in declaration order; this side checks neither that minTime
            // precedes maxTime nor the sign of maxCount.
            object[] results = this.Invoke("SequencesGet", new object[] {token, deviceId, sequenceType, minTime, maxTime, maxCount});
            // The SequenceEntry array from slot 0.
            return (SequenceEntry[])results[0];
        }
        
        /// <summary>
        /// Null-state overload.
        /// </summary>
        public void SequencesGetAsync(string token, System.Guid deviceId, System.Guid sequenceType, System.DateTime minTime, System.DateTime maxTime, int maxCount) {
            this.SequencesGetAsync(token, deviceId, sequenceType, minTime, maxTime, maxCount, null);
        }
        
        /// <summary>
        /// Queues the query.
        /// </summary>
        public void SequencesGetAsync(string token, System.Guid deviceId, System.Guid sequenceType, System.DateTime minTime, System.DateTime maxTime, int maxCount, object userState) {
            // Lazy creation.
            if ((this.SequencesGetOperationCompleted == null)) {
                this.SequencesGetOperationCompleted = new System.Threading.SendOrPostCallback(this.OnSequencesGetOperationCompleted);
            }
            // Six arguments in the same order as the synchronous method.
            this.InvokeAsync("SequencesGet", new object[] {token, deviceId, sequenceType, minTime, maxTime, maxCount}, this.SequencesGetOperationCompleted, userState);
        }
        
        /// <summary>
        /// Builds the typed completion.
        /// </summary>
        private void OnSequencesGetOperationCompleted(object arg) {
            // Skipped when unsubscribed.
            if ((this.SequencesGetCompleted != null)) {
                InvokeCompletedEventArgs invokeArgs = ((InvokeCompletedEventArgs)(arg));
                // Result yields the SequenceEntry array.
                this.SequencesGetCompleted(this, new SequencesGetCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Takes a centerTime plus two int counts, one for before and one for after. The two ints
        /// are easy to swap.
        /// </summary>
        [SoapHeaderAttribute("AuthorizationIdValue")]
        [SoapDocumentMethodAttribute("http://videoos.net/2/MeltaLioCSRecorderCommand/SequencesGetAround", RequestNamespace="http://videoos.net/2/MeltaLioCSRecorderCommand", ResponseNamespace="http://videoos.net/2/MeltaLioCSRecorderCommand", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=SoapParameterStyle.Wrapped)]
        public SequenceEntry[] SequencesGetAround(string token, System.Guid deviceId, System.Guid sequenceType, System.DateTime centerTime, int maxCountBefore, int maxCountAfter) {
            // Blocks, then reads the entries from slot 0.
            object[] results = this.Invoke("SequencesGetAround", new object[] {token, deviceId, sequenceType, centerTime, maxCountBefore, maxCountAfter});
            // Cast to a SequenceEntry array.
            return (SequenceEntry[])results[0];
        }
        
        /// <summary>
        /// Null-state overload.
        /// </summary>
        public void SequencesGetAroundAsync(string token, System.Guid deviceId, System.Guid sequenceType, System.DateTime centerTime, int maxCountBefore, int maxCountAfter) {
            this.SequencesGetAroundAsync(token, deviceId, sequenceType, centerTime, maxCountBefore, maxCountAfter, null);
        }
        
        /// <summary>
        /// Queues the query.
        /// </summary>
        public void SequencesGetAroundAsync(string token, System.Guid deviceId, System.Guid sequenceType, System.DateTime centerTime, int maxCountBefore, int maxCountAfter, object userState) {
            // Created on first use.
            if ((this.SequencesGetAroundOperationCompleted == null)) {
                this.SequencesGetAroundOperationCompleted = new System.Threading.SendOrPostCallback(this.OnSequencesGetAroundOperationCompleted);
            }
            // maxCountBefore precedes maxCountAfter, as in the synchronous method.
            this.InvokeAsync("SequencesGetAround", new object[] {token, deviceId, sequenceType, centerTime, maxCountBefore, maxCountAfter}, this.SequencesGetAroundOperationCompleted, userState);
        }
        
        /// <summary>
        /// Builds the typed completion.
        /// </summary>
        private void OnSequencesGetAroundOperationCompleted(object arg) {
            // Skipped without handlers.
            if ((this.SequencesGetAroundCompleted != null)) {
                InvokeCompletedEventArgs invokeArgs = ((InvokeCompletedEventArgs)(arg));
                // Result yields the SequenceEntry array.
                this.SequencesGetAroundCompleted(this, new SequencesGetAroundCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Extends SequencesGetAround with a TimeDuration limit on each side. The order alternates:
        /// time before, count before, time after, count after.
        /// </summary>
        [SoapHeaderAttribute("AuthorizationIdValue")]
        [SoapDocumentMethodAttribute("http://videoos.net/2/MeltaLioCSRecorderCommand/SequencesGetAroundWithSpan", RequestNamespace="http://videoos.net/2/MeltaLioCSRecorderCommand", ResponseNamespace="http://videoos.net/2/MeltaLioCSRecorderCommand", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=SoapParameterStyle.Wrapped)]
        public SequenceEntry[] SequencesGetAroundWithSpan(string token, System.Guid deviceId, System.Guid sequenceType, System.DateTime centerTime, TimeDuration maxTimeBefore, int maxCountBefore, TimeDuration maxTimeAfter, int maxCountAfter) {
            // All eight values go out in this order. Keep the alternating pattern if the signature
            // changes.
            object[] results = this.Invoke("SequencesGetAroundWithSpan", new object[] {token, deviceId, sequenceType, centerTime, maxTimeBefore, maxCountBefore, maxTimeAfter, maxCountAfter});
            // Cast to a SequenceEntry array.
            return (SequenceEntry[])results[0];
        }
        
        /// <summary>
        /// Null-state overload that keeps the same alternating order.
        /// </summary>
        public void SequencesGetAroundWithSpanAsync(string token, System.Guid deviceId, System.Guid sequenceType, System.DateTime centerTime, TimeDuration maxTimeBefore, int maxCountBefore, TimeDuration maxTimeAfter, int maxCountAfter) {
            this.SequencesGetAroundWithSpanAsync(token, deviceId, sequenceType, centerTime, maxTimeBefore, maxCountBefore, maxTimeAfter, maxCountAfter, null);
        }
        
        /// <summary>
        /// Queues the query.
        /// </summary>
        public void SequencesGetAroundWithSpanAsync(string token, System.Guid deviceId, System.Guid sequenceType, System.DateTime centerTime, TimeDuration maxTimeBefore, int maxCountBefore, TimeDuration maxTimeAfter, int maxCountAfter, object userState) {
            // Lazy creation.
            if ((this.SequencesGetAroundWithSpanOperationCompleted == null)) {
                this.SequencesGetAroundWithSpanOperationCompleted = new System.Threading.SendOrPostCallback(this.OnSequencesGetAroundWithSpanOperationCompleted);
            }
            // Same eight-argument order as the synchronous method.
            this.InvokeAsync("SequencesGetAroundWithSpan", new object[] {token, deviceId, sequenceType, centerTime, maxTimeBefore, maxCountBefore, maxTimeAfter, maxCountAfter}, this.SequencesGetAroundWithSpanOperationCompleted, userState);
        }
        
        /// <summary>
        /// Builds the typed completion.
        /// </summary>
        private void OnSequencesGetAroundWithSpanOperationCompleted(object arg) {
            // Skipped when unsubscribed.
            if ((this.SequencesGetAroundWithSpanCompleted != null)) {
                InvokeCompletedEventArgs invokeArgs = ((InvokeCompletedEventArgs)(arg));
                // Result yields the SequenceEntry array.
                this.SequencesGetAroundWithSpanCompleted(this, new SequencesGetAroundWithSpanCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Answers a Guid, the same type that SmartSearchGetStatus, SmartSearchGetResult and
        /// SmartSearchCancel take as smartSearchId. The nine parameters mix times, an int
        /// sensitivity, a TimeDuration, an ImageMask, a bool and a Size.
        /// </summary>
        [SoapHeaderAttribute("AuthorizationIdValue")]
        [SoapDocumentMethodAttribute("http://videoos.net/2/MeltaLioCSRecorderCommand/SmartSearchStart", RequestNamespace="http://videoos.net/2/MeltaLioCSRecorderCommand", ResponseNamespace="http://videoos.net/2/MeltaLioCSRecorderCommand", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=SoapParameterStyle.Wrapped)]
        public System.Guid SmartSearchStart(string token, System.Guid deviceId, System.DateTime searchBeginTime, System.DateTime searchEndTime, int sensitivity, TimeDuration searchInterval, ImageMask searchMask, bool ignoreInitialMotion, Size resultMotionMaskSize) {
            // All nine values are serialized in the order shown. The server's answer comes back in
            // slot 0.
            object[] results = this.Invoke("SmartSearchStart", new object[] {token, deviceId, searchBeginTime, searchEndTime, sensitivity, searchInterval, searchMask, ignoreInitialMotion, resultMotionMaskSize});
            // Unboxing to Guid. Invoke throws on a fault before this line.
            return (System.Guid)results[0];
        }
        
        /// <summary>
        /// Null-state overload that passes all nine values through.
        /// </summary>
        public void SmartSearchStartAsync(string token, System.Guid deviceId, System.DateTime searchBeginTime, System.DateTime searchEndTime, int sensitivity, TimeDuration searchInterval, ImageMask searchMask, bool ignoreInitialMotion, Size resultMotionMaskSize) {
            this.SmartSearchStartAsync(token, deviceId, searchBeginTime, searchEndTime, sensitivity, searchInterval, searchMask, ignoreInitialMotion, resultMotionMaskSize, null);
        }
        
        /// <summary>
        /// Queues the start. The Guid is read from the typed completion's Result.
        /// </summary>
        public void SmartSearchStartAsync(string token, System.Guid deviceId, System.DateTime searchBeginTime, System.DateTime searchEndTime, int sensitivity, TimeDuration searchInterval, ImageMask searchMask, bool ignoreInitialMotion, Size resultMotionMaskSize, object userState) {
            // Created on first use.
            if ((this.SmartSearchStartOperationCompleted == null)) {
                this.SmartSearchStartOperationCompleted = new System.Threading.SendOrPostCallback(this.OnSmartSearchStartOperationCompleted);
            }
            // Argument order must match the synchronous signature exactly.
            this.InvokeAsync("SmartSearchStart", new object[] {token, deviceId, searchBeginTime, searchEndTime, sensitivity, searchInterval, searchMask, ignoreInitialMotion, resultMotionMaskSize}, this.SmartSearchStartOperationCompleted, userState);
        }
        
        /// <summary>
        /// Builds the typed completion for the start.
        /// </summary>
        private void OnSmartSearchStartOperationCompleted(object arg) {
            // Skipped without handlers.
            if ((this.SmartSearchStartCompleted != null)) {
                InvokeCompletedEventArgs invokeArgs = ((InvokeCompletedEventArgs)(arg));
                // Result unboxes the Guid, after the error check.
                this.SmartSearchStartCompleted(this, new SmartSearchStartCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Takes no device id, only the token and a smartSearchId Guid.
        /// </summary>
        [SoapHeaderAttribute("AuthorizationIdValue")]
        [SoapDocumentMethodAttribute("http://videoos.net/2/MeltaLioCSRecorderCommand/SmartSearchGetStatus", RequestNamespace="http://videoos.net/2/MeltaLioCSRecorderCommand", ResponseNamespace="http://videoos.net/2/MeltaLioCSRecorderCommand", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=SoapParameterStyle.Wrapped)]
        public SmartSearchStatus SmartSearchGetStatus(string token, System.Guid smartSearchId) {
            // Blocks, then reads the SmartSearchStatus from slot 0.
            object[] results = this.Invoke("SmartSearchGetStatus", new object[] {token, smartSearchId});
            // Cast after a successful call.
            return (SmartSearchStatus)results[0];
        }
        
        /// <summary>
        /// Null-state overload.
        /// </summary>
        public void SmartSearchGetStatusAsync(string token, System.Guid smartSearchId) {
            this.SmartSearchGetStatusAsync(token, smartSearchId, null);
        }
        
        /// <summary>
        /// Queues the status query.
        /// </summary>
        public void SmartSearchGetStatusAsync(string token, System.Guid smartSearchId, object userState) {
            // Lazy creation.
            if ((this.SmartSearchGetStatusOperationCompleted == null)) {
                this.SmartSearchGetStatusOperationCompleted = new System.Threading.SendOrPostCallback(this.OnSmartSearchGetStatusOperationCompleted);
            }
            // Token and smartSearchId.
            this.InvokeAsync("SmartSearchGetStatus", new object[] {token, smartSearchId}, this.SmartSearchGetStatusOperationCompleted, userState);
        }
        
        /// <summary>
        /// Builds the typed completion.
        /// </summary>
        private void OnSmartSearchGetStatusOperationCompleted(object arg) {
            // Skipped when unsubscribed.
            if ((this.SmartSearchGetStatusCompleted != null)) {
                InvokeCompletedEventArgs invokeArgs = ((InvokeCompletedEventArgs)(arg));
                // Result yields the SmartSearchStatus.
                this.SmartSearchGetStatusCompleted(this, new SmartSearchGetStatusCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Adds a bool continueSearch, which is sent as given.
        /// </summary>
        [SoapHeaderAttribute("AuthorizationIdValue")]
        [SoapDocumentMethodAttribute("http://videoos.net/2/MeltaLioCSRecorderCommand/SmartSearchGetResult", RequestNamespace="http://videoos.net/2/MeltaLioCSRecorderCommand", ResponseNamespace="http://videoos.net/2/MeltaLioCSRecorderCommand", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=SoapParameterStyle.Wrapped)]
        public SmartSearchResult SmartSearchGetResult(string token, System.Guid smartSearchId, bool continueSearch) {
            // Blocks, then reads the SmartSearchResult from slot 0.
            object[] results = this.Invoke("SmartSearchGetResult", new object[] {token, smartSearchId, continueSearch});
            // Cast after success.
            return (SmartSearchResult)results[0];
        }
        
        /// <summary>
        /// Null-state overload.
        /// </summary>
        public void SmartSearchGetResultAsync(string token, System.Guid smartSearchId, bool continueSearch) {
            this.SmartSearchGetResultAsync(token, smartSearchId, continueSearch, null);
        }
        
        /// <summary>
        /// Queues the result query.
        /// </summary>
        public void SmartSearchGetResultAsync(string token, System.Guid smartSearchId, bool continueSearch, object userState) {
            // Created on first use.
            if ((this.SmartSearchGetResultOperationCompleted == null)) {
                this.SmartSearchGetResultOperationCompleted = new System.Threading.SendOrPostCallback(this.OnSmartSearchGetResultOperationCompleted);
            }
            // Token, id, then the bool.
            this.InvokeAsync("SmartSearchGetResult", new object[] {token, smartSearchId, continueSearch}, this.SmartSearchGetResultOperationCompleted, userState);
        }
        
        /// <summary>
        /// Builds the typed completion.
        /// </summary>
        private void OnSmartSearchGetResultOperationCompleted(object arg) {
            // Skipped without subscribers.
            if ((this.SmartSearchGetResultCompleted != null)) {
                InvokeCompletedEventArgs invokeArgs = ((InvokeCompletedEventArgs)(arg));
                // Result yields the SmartSearchResult.
                this.SmartSearchGetResultCompleted(this, new SmartSearchGetResultCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Takes the same smartSearchId and answers nothing.
        /// </summary>
        [SoapHeaderAttribute("AuthorizationIdValue")]
        [SoapDocumentMethodAttribute("http://videoos.net/2/MeltaLioCSRecorderCommand/SmartSearchCancel", RequestNamespace="http://videoos.net/2/MeltaLioCSRecorderCommand", ResponseNamespace="http://videoos.net/2/MeltaLioCSRecorderCommand", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=SoapParameterStyle.Wrapped)]
        public void SmartSearchCancel(string token, System.Guid smartSearchId) {
            // Blocks until the cancel request is answered. This is a server operation, separate
            // from CancelAsync below.
            object[] results = this.Invoke("SmartSearchCancel", new object[] {token, smartSearchId});
            
        }
        
        /// <summary>
        /// Null-state overload.
        /// </summary>
        public void SmartSearchCancelAsync(string token, System.Guid smartSearchId) {
            this.SmartSearchCancelAsync(token, smartSearchId, null);
        }
        
        /// <summary>
        /// Queues the server-side cancel.
        /// </summary>
        public void SmartSearchCancelAsync(string token, System.Guid smartSearchId, object userState) {
            // Lazy creation.
            if ((this.SmartSearchCancelOperationCompleted == null)) {
                this.SmartSearchCancelOperationCompleted = new System.Threading.SendOrPostCallback(this.OnSmartSearchCancelOperationCompleted);
            }
            // Token and smartSearchId.
            this.InvokeAsync("SmartSearchCancel", new object[] {token, smartSearchId}, this.SmartSearchCancelOperationCompleted, userState);
        }
        
        /// <summary>
        /// Completion path for SmartSearchCancel.
        /// </summary>
        private void OnSmartSearchCancelOperationCompleted(object arg) {
            // Skipped when unsubscribed.
            if ((this.SmartSearchCancelCompleted != null)) {
                InvokeCompletedEventArgs invokeArgs = ((InvokeCompletedEventArgs)(arg));
                // Outcome only.
                this.SmartSearchCancelCompleted(this, new AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Sends a Guid array of types, a begin time, an interval TimeDuration and a count. It
        /// answers a TimeLineInformationData array.
        /// </summary>
        [SoapHeaderAttribute("AuthorizationIdValue")]
        [SoapDocumentMethodAttribute("http://videoos.net/2/MeltaLioCSRecorderCommand/TimeLineInformationGet", RequestNamespace="http://videoos.net/2/MeltaLioCSRecorderCommand", ResponseNamespace="http://videoos.net/2/MeltaLioCSRecorderCommand", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=SoapParameterStyle.Wrapped)]
        public TimeLineInformationData[] TimeLineInformationGet(string token, System.Guid deviceId, System.Guid[] timeLineInformationTypes, System.DateTime timeLineInformationBeginTime, TimeDuration timeLineInformationInterval, int timeLineInformationCount) {
            // The Guid array is serialized as one repeated-element parameter. The other values
            // follow in order.
            object[] results = this.Invoke("TimeLineInformationGet", new object[] {token, deviceId, timeLineInformationTypes, timeLineInformationBeginTime, timeLineInformationInterval, timeLineInformationCount});
            // Cast to the TimeLineInformationData array.
            return (TimeLineInformationData[])results[0];
        }
        
        /// <summary>
        /// Null-state overload.
        /// </summary>
        public void TimeLineInformationGetAsync(string token, System.Guid deviceId, System.Guid[] timeLineInformationTypes, System.DateTime timeLineInformationBeginTime, TimeDuration timeLineInformationInterval, int timeLineInformationCount) {
            this.TimeLineInformationGetAsync(token, deviceId, timeLineInformationTypes, timeLineInformationBeginTime, timeLineInformationInterval, timeLineInformationCount, null);
        }
        
        /// <summary>
        /// Queues the timeline query.
        /// </summary>
        public void TimeLineInformationGetAsync(string token, System.Guid deviceId, System.Guid[] timeLineInformationTypes, System.DateTime timeLineInformationBeginTime, TimeDuration timeLineInformationInterval, int timeLineInformationCount, object userState) {
            // Created on first use.
            if ((this.TimeLineInformationGetOperationCompleted == null)) {
                this.TimeLineInformationGetOperationCompleted = new System.Threading.SendOrPostCallback(this.OnTimeLineInformationGetOperationCompleted);
            }
            // Six arguments in the synchronous order.
            this.InvokeAsync("TimeLineInformationGet", new object[] {token, deviceId, timeLineInformationTypes, timeLineInformationBeginTime, timeLineInformationInterval, timeLineInformationCount}, this.TimeLineInformationGetOperationCompleted, userState);
        }
        
        /// <summary>
        /// Builds the typed completion.
        /// </summary>
        private void OnTimeLineInformationGetOperationCompleted(object arg) {
            // Skipped without handlers.
            if ((this.TimeLineInformationGetCompleted != null)) {
                InvokeCompletedEventArgs invokeArgs = ((InvokeCompletedEventArgs)(arg));
                // Result yields the timeline array.
                this.TimeLineInformationGetCompleted(this, new TimeLineInformationGetCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// The length is a long counted in microseconds. For example, 30 seconds is 30 × 1,000,000
        /// = 30,000,000. The operation answers a bool.
        /// </summary>
        [SoapHeaderAttribute("AuthorizationIdValue")]
        [SoapDocumentMethodAttribute("http://videoos.net/2/MeltaLioCSRecorderCommand/StartRecording", RequestNamespace="http://videoos.net/2/MeltaLioCSRecorderCommand", ResponseNamespace="http://videoos.net/2/MeltaLioCSRecorderCommand", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=SoapParameterStyle.Wrapped)]
        public bool StartRecording(string token, System.Guid deviceId, long recordingTimeMicroSeconds) {
            // Blocks, then reads the bool from slot 0.
            object[] results = this.Invoke("StartRecording", new object[] {token, deviceId, recordingTimeMicroSeconds});
            // Unboxing to bool. It is reached only on success.
            return (bool)results[0];
        }
        
        /// <summary>
        /// Null-state overload.
        /// </summary>
        public void StartRecordingAsync(string token, System.Guid deviceId, long recordingTimeMicroSeconds) {
            this.StartRecordingAsync(token, deviceId, recordingTimeMicroSeconds, null);
        }
        
        /// <summary>
        /// Queues the recording request.
        /// </summary>
        public void StartRecordingAsync(string token, System.Guid deviceId, long recordingTimeMicroSeconds, object userState) {
            // Lazy creation.
            if ((this.StartRecordingOperationCompleted == null)) {
                this.StartRecordingOperationCompleted = new System.Threading.SendOrPostCallback(this.OnStartRecordingOperationCompleted);
            }
            // Token, device id, then the microsecond length.
            this.InvokeAsync("StartRecording", new object[] {token, deviceId, recordingTimeMicroSeconds}, this.StartRecordingOperationCompleted, userState);
        }
        
        /// <summary>
        /// Builds the typed completion.
        /// </summary>
        private void OnStartRecordingOperationCompleted(object arg) {
            // Skipped when unsubscribed.
            if ((this.StartRecordingCompleted != null)) {
                InvokeCompletedEventArgs invokeArgs = ((InvokeCompletedEventArgs)(arg));
                // Result unboxes the bool.
                this.StartRecordingCompleted(this, new StartRecordingCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Takes a Guid array of devices, not a single device, and answers one ManualRecordingInfo
        /// array.
        /// </summary>
        [SoapHeaderAttribute("AuthorizationIdValue")]
        [SoapDocumentMethodAttribute("http://videoos.net/2/MeltaLioCSRecorderCommand/IsManualRecording", RequestNamespace="http://videoos.net/2/MeltaLioCSRecorderCommand", ResponseNamespace="http://videoos.net/2/MeltaLioCSRecorderCommand", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=SoapParameterStyle.Wrapped)]
        public ManualRecordingInfo[] IsManualRecording(string token, System.Guid[] deviceIds) {
            // The whole array goes out in one request, so a single call covers many devices.
            object[] results = this.Invoke("IsManualRecording", new object[] {token, deviceIds});
            // Cast to the ManualRecordingInfo array.
            return (ManualRecordingInfo[])results[0];
        }
        
        /// <summary>
        /// Null-state overload.
        /// </summary>
        public void IsManualRecordingAsync(string token, System.Guid[] deviceIds) {
            this.IsManualRecordingAsync(token, deviceIds, null);
        }
        
        /// <summary>
        /// Queues the query.
        /// </summary>
        public void IsManualRecordingAsync(string token, System.Guid[] deviceIds, object userState) {
            // Created on first use.
            if ((this.IsManualRecordingOperationCompleted == null)) {
                this.IsManualRecordingOperationCompleted = new System.Threading.SendOrPostCallback(this.OnIsManualRecordingOperationCompleted);
            }
            // Token and the device id array.
            this.InvokeAsync("IsManualRecording", new object[] {token, deviceIds}, this.IsManualRecordingOperationCompleted, userState);
        }
        
        /// <summary>
        /// Builds the typed completion.
        /// </summary>
        private void OnIsManualRecordingOperationCompleted(object arg) {
            // Skipped without handlers.
            if ((this.IsManualRecordingCompleted != null)) {
                InvokeCompletedEventArgs invokeArgs = ((InvokeCompletedEventArgs)(arg));
                // Result yields the ManualRecordingInfo array.
                this.IsManualRecordingCompleted(this, new IsManualRecordingCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Also works on a Guid array and answers a ManualRecordingResult array.
        /// </summary>
        [SoapHeaderAttribute("AuthorizationIdValue")]
        [SoapDocumentMethodAttribute("http://videoos.net/2/MeltaLioCSRecorderCommand/StartManualRecording", RequestNamespace="http://videoos.net/2/MeltaLioCSRecorderCommand", ResponseNamespace="http://videoos.net/2/MeltaLioCSRecorderCommand", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=SoapParameterStyle.Wrapped)]
        public ManualRecordingResult[] StartManualRecording(string token, System.Guid[] deviceIds) {
            // One request carries every device id.
            object[] results = this.Invoke("StartManualRecording", new object[] {token, deviceIds});
            // Cast to the ManualRecordingResult array.
            return (ManualRecordingResult[])results[0];
        }
        
        /// <summary>
        /// Null-state overload.
        /// </summary>
        public void StartManualRecordingAsync(string token, System.Guid[] deviceIds) {
            this.StartManualRecordingAsync(token, deviceIds, null);
        }
        
        /// <summary>
        /// Queues the start request.
        /// </summary>
        public void StartManualRecordingAsync(string token, System.Guid[] deviceIds, object userState) {
            // Lazy creation.
            if ((this.StartManualRecordingOperationCompleted == null)) {
                this.StartManualRecordingOperationCompleted = new System.Threading.SendOrPostCallback(this.OnStartManualRecordingOperationCompleted);
            }
            // Token and the device id array.
            this.InvokeAsync("StartManualRecording", new object[] {token, deviceIds}, this.StartManualRecordingOperationCompleted, userState);
        }
        
        /// <summary>
        /// Builds the typed completion.
        /// </summary>
        private void OnStartManualRecordingOperationCompleted(object arg) {
            // Skipped when unsubscribed.
            if ((this.StartManualRecordingCompleted != null)) {
                InvokeCompletedEventArgs invokeArgs = ((InvokeCompletedEventArgs)(arg));
                // Result yields the ManualRecordingResult array.
                this.StartManualRecordingCompleted(this, new StartManualRecordingCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Same shape and result type as StartManualRecording.
        /// </summary>
        [SoapHeaderAttribute("AuthorizationIdValue")]
        [SoapDocumentMethodAttribute("http://videoos.net/2/MeltaLioCSRecorderCommand/StopManualRecording", RequestNamespace="http://videoos.net/2/MeltaLioCSRecorderCommand", ResponseNamespace="http://videoos.net/2/MeltaLioCSRecorderCommand", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=SoapParameterStyle.Wrapped)]
        public ManualRecordingResult[] StopManualRecording(string token, System.Guid[] deviceIds) {
            // One request for all listed devices.
            object[] results = this.Invoke("StopManualRecording", new object[] {token, deviceIds});
            // Cast to the ManualRecordingResult array.
            return (ManualRecordingResult[])results[0];
        }
        
        /// <summary>
        /// Null-state overload.
        /// </summary>
        public void StopManualRecordingAsync(string token, System.Guid[] deviceIds) {
            this.StopManualRecordingAsync(token, deviceIds, null);
        }
        
        /// <summary>
        /// Queues the stop request.
        /// </summary>
        public void StopManualRecordingAsync(string token, System.Guid[] deviceIds, object userState) {
            // Created on first use.
            if ((this.StopManualRecordingOperationCompleted == null)) {
                this.StopManualRecordingOperationCompleted = new System.Threading.SendOrPostCallback(this.OnStopManualRecordingOperationCompleted);
            }
            // Token and the device id array.
            this.InvokeAsync("StopManualRecording", new object[] {token, deviceIds}, this.StopManualRecordingOperationCompleted, userState);
        }
        
        /// <summary>
        /// Builds the typed completion.
        /// </summary>
        private void OnStopManualRecordingOperationCompleted(object arg) {
            // Skipped without handlers.
            if ((this.StopManualRecordingCompleted != null)) {
                InvokeCompletedEventArgs invokeArgs = ((InvokeCompletedEventArgs)(arg));
                // Result yields the ManualRecordingResult array.
                this.StopManualRecordingCompleted(this, new StopManualRecordingCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Takes a device id array and a ClientCapabilities object, and answers a MulticastInfo
        /// array. MulticastContinue and MulticastStop take Guid arrays of session ids.
        /// </summary>
        [SoapHeaderAttribute("AuthorizationIdValue")]
        [SoapDocumentMethodAttribute("http://videoos.net/2/MeltaLioCSRecorderCommand/MulticastStart", RequestNamespace="http://videoos.net/2/MeltaLioCSRecorderCommand", ResponseNamespace="http://videoos.net/2/MeltaLioCSRecorderCommand", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=SoapParameterStyle.Wrapped)]
        public MulticastInfo[] MulticastStart(string token, System.Guid[] deviceIds, ClientCapabilities clientCapabilities) {
            // Blocks, then reads the MulticastInfo array from slot 0.
            object[] results = this.Invoke("MulticastStart", new object[] {token, deviceIds, clientCapabilities});
            // Cast after success.
            return (MulticastInfo[])results[0];
        }
        
        /// <summary>
        /// Null-state overload.
        /// </summary>
        public void MulticastStartAsync(string token, System.Guid[] deviceIds, ClientCapabilities clientCapabilities) {
            this.MulticastStartAsync(token, deviceIds, clientCapabilities, null);
        }
        
        /// <summary>
        /// Queues the multicast start.
        /// </summary>
        public void MulticastStartAsync(string token, System.Guid[] deviceIds, ClientCapabilities clientCapabilities, object userState) {
            // Lazy creation.
            if ((this.MulticastStartOperationCompleted == null)) {
                this.MulticastStartOperationCompleted = new System.Threading.SendOrPostCallback(this.OnMulticastStartOperationCompleted);
            }
            // Token, device ids, capabilities.
            this.InvokeAsync("MulticastStart", new object[] {token, deviceIds, clientCapabilities}, this.MulticastStartOperationCompleted, userState);
        }
        
        /// <summary>
        /// Builds the typed completion.
        /// </summary>
        private void OnMulticastStartOperationCompleted(object arg) {
            // Skipped when unsubscribed.
            if ((this.MulticastStartCompleted != null)) {
                InvokeCompletedEventArgs invokeArgs = ((InvokeCompletedEventArgs)(arg));
                // Result yields the MulticastInfo array.
                this.MulticastStartCompleted(this, new MulticastStartCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Takes a Guid array of session ids and answers nothing.
        /// </summary>
        [SoapHeaderAttribute("AuthorizationIdValue")]
        [SoapDocumentMethodAttribute("http://videoos.net/2/MeltaLioCSRecorderCommand/MulticastContinue", RequestNamespace="http://videoos.net/2/MeltaLioCSRecorderCommand", ResponseNamespace="http://videoos.net/2/MeltaLioCSRecorderCommand", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=SoapParameterStyle.Wrapped)]
        public void MulticastContinue(string token, System.Guid[] multicastSessionIds) {
            // Blocks until the continue request is answered.
            object[] results = this.Invoke("MulticastContinue", new object[] {token, multicastSessionIds});
            
        }
        
        /// <summary>
        /// Null-state overload.
        /// </summary>
        public void MulticastContinueAsync(string token, System.Guid[] multicastSessionIds) {
            this.MulticastContinueAsync(token, multicastSessionIds, null);
        }
        
        /// <summary>
        /// Queues the continue request.
        /// </summary>
        public void MulticastContinueAsync(string token, System.Guid[] multicastSessionIds, object userState) {
            // Created on first use.
            if ((this.MulticastContinueOperationCompleted == null)) {
                this.MulticastContinueOperationCompleted = new System.Threading.SendOrPostCallback(this.OnMulticastContinueOperationCompleted);
            }
            // Token and session id array.
            this.InvokeAsync("MulticastContinue", new object[] {token, multicastSessionIds}, this.MulticastContinueOperationCompleted, userState);
        }
        
        /// <summary>
        /// Completion path for MulticastContinue.
        /// </summary>
        private void OnMulticastContinueOperationCompleted(object arg) {
            // Skipped when unsubscribed.
            if ((this.MulticastContinueCompleted != null)) {
                InvokeCompletedEventArgs invokeArgs = ((InvokeCompletedEventArgs)(arg));
                // Outcome only.
                this.MulticastContinueCompleted(this, new AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Same parameters as MulticastContinue.
        /// </summary>
        [SoapHeaderAttribute("AuthorizationIdValue")]
        [SoapDocumentMethodAttribute("http://videoos.net/2/MeltaLioCSRecorderCommand/MulticastStop", RequestNamespace="http://videoos.net/2/MeltaLioCSRecorderCommand", ResponseNamespace="http://videoos.net/2/MeltaLioCSRecorderCommand", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=SoapParameterStyle.Wrapped)]
        public void MulticastStop(string token, System.Guid[] multicastSessionIds) {
            // Blocks until the stop request is answered.
            object[] results = this.Invoke("MulticastStop", new object[] {token, multicastSessionIds});
            
        }
        
        /// <summary>
        /// Null-state overload.
        /// </summary>
        public void MulticastStopAsync(string token, System.Guid[] multicastSessionIds) {
            this.MulticastStopAsync(token, multicastSessionIds, null);
        }
        
        /// <summary>
        /// Queues the stop request.
        /// </summary>
        public void MulticastStopAsync(string token, System.Guid[] multicastSessionIds, object userState) {
            // Lazy creation.
            if ((this.MulticastStopOperationCompleted == null)) {
                this.MulticastStopOperationCompleted = new System.Threading.SendOrPostCallback(this.OnMulticastStopOperationCompleted);
            }
            // Token and session id array.
            this.InvokeAsync("MulticastStop", new object[] {token, multicastSessionIds}, this.MulticastStopOperationCompleted, userState);
        }
        
        /// <summary>
        /// Completion path for MulticastStop.
        /// </summary>
        private void OnMulticastStopOperationCompleted(object arg) {
            // Skipped without handlers.
            if ((this.MulticastStopCompleted != null)) {
                InvokeCompletedEventArgs invokeArgs = ((InvokeCompletedEventArgs)(arg));
                // Outcome only.
                this.MulticastStopCompleted(this, new AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// The base method is protected, and this public `new` member exposes it. It cancels the
        /// pending async call started with the same user state, whose event then reports Cancelled.
        /// Calls started with null state cannot be matched this way.
        /// </summary>
        public new void CancelAsync(object userState) {
            base.CancelAsync(userState);
        }
    }
    
    public partial class OutputGetStateCompletedEventArgs : AsyncCompletedEventArgs {
        
        /// <summary>
        /// The raw results array from the protocol. It is read only through Result.
        /// </summary>
        private object[] results;
        
        /// <summary>
        /// Internal constructor, so only this assembly builds these arguments.
        /// </summary>
        internal OutputGetStateCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            // The array is stored as it comes, without copying or checking it.
            this.results = results;
        }
        
        /// <summary>
        /// Typed view of the IOState answer.
        /// </summary>
        public IOState Result {
            get {
                // Throws first if the call failed or was cancelled. In those cases the array
                // cannot be trusted to hold an answer.
                this.RaiseExceptionIfNecessary();
                // On success, element 0 is the deserialized return value.
                return ((IOState)(this.results[0]));
            }
        }
    }
    
    public partial class InputGetStateCompletedEventArgs : AsyncCompletedEventArgs {
        
        /// <summary>
        /// Raw results array for the input state query.
        /// </summary>
        private object[] results;
        
        /// <summary>
        /// Internal, built by the completion handler.
        /// </summary>
        internal InputGetStateCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            // Stored without copying.
            this.results = results;
        }
        
        /// <summary>
        /// Typed IOState view.
        /// </summary>
        public IOState Result {
            get {
                // Error or cancellation makes this throw before any indexing.
                this.RaiseExceptionIfNecessary();
                // Element 0 holds the IOState.
                return ((IOState)(this.results[0]));
            }
        }
    }
    
    public partial class PTZGetAbsolutePositionCompletedEventArgs : AsyncCompletedEventArgs {
        
        /// <summary>
        /// Raw results array for the position query.
        /// </summary>
        private object[] results;
        
        /// <summary>
        /// Internal constructor.
        /// </summary>
        internal PTZGetAbsolutePositionCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            // Stored as is.
            this.results = results;
        }
        
        /// <summary>
        /// Typed PTZArgs view.
        /// </summary>
        public PTZArgs Result {
            get {
                // Throws on error or cancel.
                this.RaiseExceptionIfNecessary();
                // Element 0 holds the PTZArgs.
                return ((PTZArgs)(this.results[0]));
            }
        }
    }
    
    public partial class PTZGetSessionInfoCompletedEventArgs : AsyncCompletedEventArgs {
        
        /// <summary>
        /// Raw results array for the session query.
        /// </summary>
        private object[] results;
        
        /// <summary>
        /// Internal constructor.
        /// </summary>
        internal PTZGetSessionInfoCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            // Stored as is.
            this.results = results;
        }
        
        /// <summary>
        /// Typed PtzSessionInfo view.
        /// </summary>
        public PtzSessionInfo Result {
            get {
                // Throws on error or cancel.
                this.RaiseExceptionIfNecessary();
                // Element 0 holds the session info.
                return ((PtzSessionInfo)(this.results[0]));
            }
        }
    }
    
    public partial class PresetGetListCompletedEventArgs : AsyncCompletedEventArgs {
        
        /// <summary>
        /// Raw results array for the preset list.
        /// </summary>
        private object[] results;
        
        /// <summary>
        /// Internal constructor.
        /// </summary>
        internal PresetGetListCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            // Stored as is.
            this.results = results;
        }
        
        /// <summary>
        /// Typed string array view.
        /// </summary>
        public string[] Result {
            get {
                // Throws on error or cancel.
                this.RaiseExceptionIfNecessary();
                // Element 0 holds the list. Each read returns the same array object.
                return ((string[])(this.results[0]));
            }
        }
    }
    
    public partial class SendDriverCommandWithResponseCompletedEventArgs : AsyncCompletedEventArgs {
        
        /// <summary>
        /// Raw results array for the driver command reply.
        /// </summary>
        private object[] results;
        
        /// <summary>
        /// Internal constructor.
        /// </summary>
        internal SendDriverCommandWithResponseCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            // Stored as is.
            this.results = results;
        }
        
        /// <summary>
        /// Typed string view.
        /// </summary>
        public string Result {
            get {
                // Throws on error or cancel.
                this.RaiseExceptionIfNecessary();
                // Element 0 holds the reply string.
                return ((string)(this.results[0]));
            }
        }
    }
    
    public partial class JPEGGetAtCompletedEventArgs : AsyncCompletedEventArgs {
        
        /// <summary>
        /// Raw results array for JPEGGetAt.
        /// </summary>
        private object[] results;
        
        /// <summary>
        /// Internal constructor.
        /// </summary>
        internal JPEGGetAtCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            // Stored as is.
            this.results = results;
        }
        
        /// <summary>
        /// Typed JPEGData view.
        /// </summary>
        public JPEGData Result {
            get {
                // Throws on error or cancel.
                this.RaiseExceptionIfNecessary();
                // Element 0 holds the image data.
                return ((JPEGData)(this.results[0]));
            }
        }
    }
    
    public partial class JPEGGetAtOrBeforeCompletedEventArgs : AsyncCompletedEventArgs {
        
        /// <summary>
        /// Raw results array for JPEGGetAtOrBefore.
        /// </summary>
        private object[] results;
        
        /// <summary>
        /// Internal constructor.
        /// </summary>
        internal JPEGGetAtOrBeforeCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            // Stored as is.
            this.results = results;
        }
        
        /// <summary>
        /// Typed JPEGData view.
        /// </summary>
        public JPEGData Result {
            get {
                // Throws on error or cancel.
                this.RaiseExceptionIfNecessary();
                // Element 0 holds the image data.
                return ((JPEGData)(this.results[0]));
            }
        }
    }
    
    public partial class JPEGGetAtOrAfterCompletedEventArgs : AsyncCompletedEventArgs {
        
        /// <summary>
        /// Raw results array for JPEGGetAtOrAfter.
        /// </summary>
        private object[] results;
        
        /// <summary>
        /// Internal constructor.
        /// </summary>
        internal JPEGGetAtOrAfterCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            // Stored as is.
            this.results = results;
        }
        
        /// <summary>
        /// Typed JPEGData view.
        /// </summary>
        public JPEGData Result {
            get {
                // Throws on error or cancel.
                this.RaiseExceptionIfNecessary();
                // Element 0 holds the image data.
                return ((JPEGData)(this.results[0]));
            }
        }
    }
    
    public partial class SequencesGetTypesCompletedEventArgs : AsyncCompletedEventArgs {
        
        /// <summary>
        /// Raw results array for the sequence type query.
        /// </summary>
        private object[] results;
        
        /// <summary>
        /// Internal constructor.
        /// </summary>
        internal SequencesGetTypesCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            // Stored as is.
            this.results = results;
        }
        
        /// <summary>
        /// Typed SequenceType array view.
        /// </summary>
        public SequenceType[] Result {
            get {
                // Throws on error or cancel.
                this.RaiseExceptionIfNecessary();
                // Element 0 holds the array.
                return ((SequenceType[])(this.results[0]));
            }
        }
    }
    
    public partial class SequencesGetCompletedEventArgs : AsyncCompletedEventArgs {
        
        /// <summary>
        /// Raw results array for SequencesGet.
        /// </summary>
        private object[] results;
        
        /// <summary>
        /// Internal constructor.
        /// </summary>
        internal SequencesGetCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            // Stored as is.
            this.results = results;
        }
        
        /// <summary>
        /// Typed SequenceEntry array view.
        /// </summary>
        public SequenceEntry[] Result {
            get {
                // Throws on error or cancel.
                this.RaiseExceptionIfNecessary();
                // Element 0 holds the entries.
                return ((SequenceEntry[])(this.results[0]));
            }
        }
    }
    
    public partial class SequencesGetAroundCompletedEventArgs : AsyncCompletedEventArgs {
        
        /// <summary>
        /// Raw results array for SequencesGetAround.
        /// </summary>
        private object[] results;
        
        /// <summary>
        /// Internal constructor.
        /// </summary>
        internal SequencesGetAroundCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            // Stored as is.
            this.results = results;
        }
        
        /// <summary>
        /// Typed SequenceEntry array view.
        /// </summary>
        public SequenceEntry[] Result {
            get {
                // Throws on error or cancel.
                this.RaiseExceptionIfNecessary();
                // Element 0 holds the entries.
                return ((SequenceEntry[])(this.results[0]));
            }
        }
    }
    
    public partial class SequencesGetAroundWithSpanCompletedEventArgs : AsyncCompletedEventArgs {
        
        /// <summary>
        /// Raw results array for SequencesGetAroundWithSpan.
        /// </summary>
        private object[] results;
        
        /// <summary>
        /// Internal constructor.
        /// </summary>
        internal SequencesGetAroundWithSpanCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            // Stored as is.
            this.results = results;
        }
        
        /// <summary>
        /// Typed SequenceEntry array view.
        /// </summary>
        public SequenceEntry[] Result {
            get {
                // Throws on error or cancel.
                this.RaiseExceptionIfNecessary();
                // Element 0 holds the entries.
                return ((SequenceEntry[])(this.results[0]));
            }
        }
    }
    
    public partial class SmartSearchStartCompletedEventArgs : AsyncCompletedEventArgs {
        
        /// <summary>
        /// Raw results array for the search start.
        /// </summary>
        private object[] results;
        
        /// <summary>
        /// Internal constructor.
        /// </summary>
        internal SmartSearchStartCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            // Stored as is.
            this.results = results;
        }
        
        /// <summary>
        /// Typed Guid view. Being a value type, it is unboxed on each read.
        /// </summary>
        public System.Guid Result {
            get {
                // The check must come first, because unboxing a missing value would fail.
                this.RaiseExceptionIfNecessary();
                // Element 0 holds the boxed Guid.
                return ((System.Guid)(this.results[0]));
            }
        }
    }
    
    public partial class SmartSearchGetStatusCompletedEventArgs : AsyncCompletedEventArgs {
        
        /// <summary>
        /// Raw results array for the status query.
        /// </summary>
        private object[] results;
        
        /// <summary>
        /// Internal constructor.
        /// </summary>
        internal SmartSearchGetStatusCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            // Stored as is.
            this.results = results;
        }
        
        /// <summary>
        /// Typed SmartSearchStatus view.
        /// </summary>
        public SmartSearchStatus Result {
            get {
                // Throws on error or cancel.
                this.RaiseExceptionIfNecessary();
                // Element 0 holds the status.
                return ((SmartSearchStatus)(this.results[0]));
            }
        }
    }
    
    public partial class SmartSearchGetResultCompletedEventArgs : AsyncCompletedEventArgs {
        
        /// <summary>
        /// Raw results array for the result query.
        /// </summary>
        private object[] results;
        
        /// <summary>
        /// Internal constructor.
        /// </summary>
        internal SmartSearchGetResultCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            // Stored as is.
            this.results = results;
        }
        
        /// <summary>
        /// Typed SmartSearchResult view.
        /// </summary>
        public SmartSearchResult Result {
            get {
                // Throws on error or cancel.
                this.RaiseExceptionIfNecessary();
                // Element 0 holds the result.
                return ((SmartSearchResult)(this.results[0]));
            }
        }
    }
    
    public partial class TimeLineInformationGetCompletedEventArgs : AsyncCompletedEventArgs {
        
        /// <summary>
        /// Raw results array for the timeline query.
        /// </summary>
        private object[] results;
        
        /// <summary>
        /// Internal constructor.
        /// </summary>
        internal TimeLineInformationGetCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            // Stored as is.
            this.results = results;
        }
        
        /// <summary>
        /// Typed TimeLineInformationData array view.
        /// </summary>
        public TimeLineInformationData[] Result {
            get {
                // Throws on error or cancel.
                this.RaiseExceptionIfNecessary();
                // Element 0 holds the array.
                return ((TimeLineInformationData[])(this.results[0]));
            }
        }
    }
    
    public partial class StartRecordingCompletedEventArgs : AsyncCompletedEventArgs {
        
        /// <summary>
        /// Raw results array for StartRecording.
        /// </summary>
        private object[] results;
        
        /// <summary>
        /// Internal constructor.
        /// </summary>
        internal StartRecordingCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            // Stored as is.
            this.results = results;
        }
        
        /// <summary>
        /// Typed bool view, unboxed on each read.
        /// </summary>
        public bool Result {
            get {
                // Must run before unboxing, since a failed call has no bool to read.
                this.RaiseExceptionIfNecessary();
                // Element 0 holds the boxed bool.
                return ((bool)(this.results[0]));
            }
        }
    }
    
    public partial class IsManualRecordingCompletedEventArgs : AsyncCompletedEventArgs {
        
        /// <summary>
        /// Raw results array for IsManualRecording.
        /// </summary>
        private object[] results;
        
        /// <summary>
        /// Internal constructor.
        /// </summary>
        internal IsManualRecordingCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            // Stored as is.
            this.results = results;
        }
        
        /// <summary>
        /// Typed ManualRecordingInfo array view.
        /// </summary>
        public ManualRecordingInfo[] Result {
            get {
                // Throws on error or cancel.
                this.RaiseExceptionIfNecessary();
                // Element 0 holds the array.
                return ((ManualRecordingInfo[])(this.results[0]));
            }
        }
    }
    
    public partial class StartManualRecordingCompletedEventArgs : AsyncCompletedEventArgs {
        
        /// <summary>
        /// Raw results array for StartManualRecording.
        /// </summary>
        private object[] results;
        
        /// <summary>
        /// Internal constructor.
        /// </summary>
        internal StartManualRecordingCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            // Stored as is.
            this.results = results;
        }
        
        /// <summary>
        /// Typed ManualRecordingResult array view.
        /// </summary>
        public ManualRecordingResult[] Result {
            get {
                // Throws on error or cancel.
                this.RaiseExceptionIfNecessary();
                // Element 0 holds the array.
                return ((ManualRecordingResult[])(this.results[0]));
            }
        }
    }
    
    public partial class StopManualRecordingCompletedEventArgs : AsyncCompletedEventArgs {
        
        /// <summary>
        /// Raw results array for StopManualRecording.
        /// </summary>
        private object[] results;
        
        /// <summary>
        /// Internal constructor.
        /// </summary>
        internal StopManualRecordingCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            // Stored as is.
            this.results = results;
        }
        
        /// <summary>
        /// Typed ManualRecordingResult array view.
        /// </summary>
        public ManualRecordingResult[] Result {
            get {
                // Throws on error or cancel.
                this.RaiseExceptionIfNecessary();
                // Element 0 holds the array.
                return ((ManualRecordingResult[])(this.results[0]));
            }
        }
    }
    
    public partial class MulticastStartCompletedEventArgs : AsyncCompletedEventArgs {
        
        /// <summary>
        /// Raw results array for MulticastStart.
        /// </summary>
        private object[] results;
        
        /// <summary>
        /// Internal constructor.
        /// </summary>
        internal MulticastStartCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            // Stored as is.
            this.results = results;
        }
        
        /// <summary>
        /// Typed MulticastInfo array view.
        /// </summary>
        public MulticastInfo[] Result {
            get {
                // Throws on error or cancel.
                this.RaiseExceptionIfNecessary();
                // Element 0 holds the array.
                return ((MulticastInfo[])(this.results[0]));
            }
        }
    }
    
    public partial class GetVersionCompletedEventArgs : AsyncCompletedEventArgs {
        
        /// <summary>
        /// Raw results array for a reply that carries an int.
        /// </summary>
        private object[] results;
        
        /// <summary>
        /// Internal constructor with the same signature as the other completion arguments.
        /// </summary>
        internal GetVersionCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            // Stored as is.
            this.results = results;
        }
        
        /// <summary>
        /// Typed int view, unboxed on each read.
        /// </summary>
        public int Result {
            get {
                // Throws on error or cancel, before the unboxing.
                this.RaiseExceptionIfNecessary();
                // Element 0 holds the boxed int.
                return ((int)(this.results[0]));
            }
        }
    }
    
    public partial class GetRetentionTimeLimitCompletedEventArgs : AsyncCompletedEventArgs {
        
        /// <summary>
        /// Raw results array for a reply that carries a DateTime.
        /// </summary>
        private object[] results;
        
        /// <summary>
        /// Internal constructor.
        /// </summary>
        internal GetRetentionTimeLimitCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            // Stored as is.
            this.results = results;
        }
        
        /// <summary>
        /// Typed DateTime view, unboxed on each read.
        /// </summary>
        public System.DateTime Result {
            get {
                // Throws on error or cancel.
                this.RaiseExceptionIfNecessary();
                // Element 0 holds the boxed DateTime, with whatever Kind deserialization gave it.
                return ((System.DateTime)(this.results[0]));
            }
        }
    }
    
    public partial class JPEGGetLiveCompletedEventArgs : AsyncCompletedEventArgs {
        
        /// <summary>
        /// Raw results array for a reply that carries JPEGData.
        /// </summary>
        private object[] results;
        
        /// <summary>
        /// Internal constructor.
        /// </summary>
        internal JPEGGetLiveCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            // Stored as is.
            this.results = results;
        }
        
        /// <summary>
        /// Typed JPEGData view, like the three JPEG lookups above.
        /// </summary>
        public JPEGData Result {
            get {
                // Throws on error or cancel.
                this.RaiseExceptionIfNecessary();
                // Element 0 holds the image data.
                return ((JPEGData)(this.results[0]));
            }
        }
    }
}
