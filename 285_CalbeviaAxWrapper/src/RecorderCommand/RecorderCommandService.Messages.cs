// The message contracts of the recorder command service reference: each operation's fields as the SDK's
// client of the same contract (VideoOS.Platform.SDK.Proxy.RecorderServices) sends and reads them; its data types are used.
using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.ServiceModel;
using VideoOS.Platform.SDK.Proxy.RecorderServices.Net;

namespace Calbevia.AxWrapper.RecorderCommand
{
    [DebuggerStepThroughAttribute()]
    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [MessageContractAttribute(WrapperName = "GetVersion", WrapperNamespace = "http://videoos.net/2/MeltaLioCSRecorderCommand", IsWrapped = true)]
    internal class GetVersionRequest {
        
        public GetVersionRequest() {
        }
    }

    [DebuggerStepThroughAttribute()]
    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [MessageContractAttribute(WrapperName = "GetVersionResponse", WrapperNamespace = "http://videoos.net/2/MeltaLioCSRecorderCommand", IsWrapped = true)]
    internal class GetVersionResponse {
        
        [MessageBodyMemberAttribute(Namespace = "http://videoos.net/2/MeltaLioCSRecorderCommand", Order = 0)]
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
    [MessageContractAttribute(WrapperName = "PTZMoveAbsolute", WrapperNamespace = "http://videoos.net/2/MeltaLioCSRecorderCommand", IsWrapped = true)]
    internal class PTZMoveAbsoluteRequest {
        
        [MessageBodyMemberAttribute(Namespace = "http://videoos.net/2/MeltaLioCSRecorderCommand", Order = 0)]
        public string token;
        
        [MessageBodyMemberAttribute(Namespace = "http://videoos.net/2/MeltaLioCSRecorderCommand", Order = 1)]
        public System.Guid deviceId;
        
        [MessageBodyMemberAttribute(Namespace = "http://videoos.net/2/MeltaLioCSRecorderCommand", Order = 2)]
        public PTZArgs ptzArgs;
        
        public PTZMoveAbsoluteRequest() {
        }
        
        public PTZMoveAbsoluteRequest(string token, System.Guid deviceId, PTZArgs ptzArgs) {
            this.token = token;
            this.deviceId = deviceId;
            this.ptzArgs = ptzArgs;
        }
    }

    [DebuggerStepThroughAttribute()]
    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [MessageContractAttribute(WrapperName = "PTZMoveAbsoluteResponse", WrapperNamespace = "http://videoos.net/2/MeltaLioCSRecorderCommand", IsWrapped = true)]
    internal class PTZMoveAbsoluteResponse {
        
        public PTZMoveAbsoluteResponse() {
        }
    }

    [DebuggerStepThroughAttribute()]
    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    internal class PTZMoveAbsoluteCompletedEventArgs : AsyncCompletedEventArgs {
        
        private object[] results;
        
        public PTZMoveAbsoluteCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public PTZMoveAbsoluteResponse Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((PTZMoveAbsoluteResponse)(this.results[0]));
            }
        }
    }

    [DebuggerStepThroughAttribute()]
    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [MessageContractAttribute(WrapperName = "PTZMoveRelative", WrapperNamespace = "http://videoos.net/2/MeltaLioCSRecorderCommand", IsWrapped = true)]
    internal class PTZMoveRelativeRequest {
        
        [MessageBodyMemberAttribute(Namespace = "http://videoos.net/2/MeltaLioCSRecorderCommand", Order = 0)]
        public string token;
        
        [MessageBodyMemberAttribute(Namespace = "http://videoos.net/2/MeltaLioCSRecorderCommand", Order = 1)]
        public System.Guid deviceId;
        
        [MessageBodyMemberAttribute(Namespace = "http://videoos.net/2/MeltaLioCSRecorderCommand", Order = 2)]
        public PTZArgs ptzArgs;
        
        public PTZMoveRelativeRequest() {
        }
        
        public PTZMoveRelativeRequest(string token, System.Guid deviceId, PTZArgs ptzArgs) {
            this.token = token;
            this.deviceId = deviceId;
            this.ptzArgs = ptzArgs;
        }
    }

    [DebuggerStepThroughAttribute()]
    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [MessageContractAttribute(WrapperName = "PTZMoveRelativeResponse", WrapperNamespace = "http://videoos.net/2/MeltaLioCSRecorderCommand", IsWrapped = true)]
    internal class PTZMoveRelativeResponse {
        
        public PTZMoveRelativeResponse() {
        }
    }

    [DebuggerStepThroughAttribute()]
    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    internal class PTZMoveRelativeCompletedEventArgs : AsyncCompletedEventArgs {
        
        private object[] results;
        
        public PTZMoveRelativeCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public PTZMoveRelativeResponse Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((PTZMoveRelativeResponse)(this.results[0]));
            }
        }
    }

    [DebuggerStepThroughAttribute()]
    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [MessageContractAttribute(WrapperName = "PTZMoveHome", WrapperNamespace = "http://videoos.net/2/MeltaLioCSRecorderCommand", IsWrapped = true)]
    internal class PTZMoveHomeRequest {
        
        [MessageBodyMemberAttribute(Namespace = "http://videoos.net/2/MeltaLioCSRecorderCommand", Order = 0)]
        public string token;
        
        [MessageBodyMemberAttribute(Namespace = "http://videoos.net/2/MeltaLioCSRecorderCommand", Order = 1)]
        public System.Guid deviceId;
        
        public PTZMoveHomeRequest() {
        }
        
        public PTZMoveHomeRequest(string token, System.Guid deviceId) {
            this.token = token;
            this.deviceId = deviceId;
        }
    }

    [DebuggerStepThroughAttribute()]
    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [MessageContractAttribute(WrapperName = "PTZMoveHomeResponse", WrapperNamespace = "http://videoos.net/2/MeltaLioCSRecorderCommand", IsWrapped = true)]
    internal class PTZMoveHomeResponse {
        
        public PTZMoveHomeResponse() {
        }
    }

    [DebuggerStepThroughAttribute()]
    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    internal class PTZMoveHomeCompletedEventArgs : AsyncCompletedEventArgs {
        
        private object[] results;
        
        public PTZMoveHomeCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public PTZMoveHomeResponse Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((PTZMoveHomeResponse)(this.results[0]));
            }
        }
    }

    [DebuggerStepThroughAttribute()]
    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [MessageContractAttribute(WrapperName = "PTZMoveStart", WrapperNamespace = "http://videoos.net/2/MeltaLioCSRecorderCommand", IsWrapped = true)]
    internal class PTZMoveStartRequest {
        
        [MessageBodyMemberAttribute(Namespace = "http://videoos.net/2/MeltaLioCSRecorderCommand", Order = 0)]
        public string token;
        
        [MessageBodyMemberAttribute(Namespace = "http://videoos.net/2/MeltaLioCSRecorderCommand", Order = 1)]
        public System.Guid deviceId;
        
        [MessageBodyMemberAttribute(Namespace = "http://videoos.net/2/MeltaLioCSRecorderCommand", Order = 2)]
        public PTZArgs ptzArgs;
        
        public PTZMoveStartRequest() {
        }
        
        public PTZMoveStartRequest(string token, System.Guid deviceId, PTZArgs ptzArgs) {
            this.token = token;
            this.deviceId = deviceId;
            this.ptzArgs = ptzArgs;
        }
    }

    [DebuggerStepThroughAttribute()]
    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [MessageContractAttribute(WrapperName = "PTZMoveStartResponse", WrapperNamespace = "http://videoos.net/2/MeltaLioCSRecorderCommand", IsWrapped = true)]
    internal class PTZMoveStartResponse {
        
        public PTZMoveStartResponse() {
        }
    }

    [DebuggerStepThroughAttribute()]
    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    internal class PTZMoveStartCompletedEventArgs : AsyncCompletedEventArgs {
        
        private object[] results;
        
        public PTZMoveStartCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public PTZMoveStartResponse Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((PTZMoveStartResponse)(this.results[0]));
            }
        }
    }

    [DebuggerStepThroughAttribute()]
    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [MessageContractAttribute(WrapperName = "PTZMoveStop", WrapperNamespace = "http://videoos.net/2/MeltaLioCSRecorderCommand", IsWrapped = true)]
    internal class PTZMoveStopRequest {
        
        [MessageBodyMemberAttribute(Namespace = "http://videoos.net/2/MeltaLioCSRecorderCommand", Order = 0)]
        public string token;
        
        [MessageBodyMemberAttribute(Namespace = "http://videoos.net/2/MeltaLioCSRecorderCommand", Order = 1)]
        public System.Guid deviceId;
        
        public PTZMoveStopRequest() {
        }
        
        public PTZMoveStopRequest(string token, System.Guid deviceId) {
            this.token = token;
            this.deviceId = deviceId;
        }
    }

    [DebuggerStepThroughAttribute()]
    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [MessageContractAttribute(WrapperName = "PTZMoveStopResponse", WrapperNamespace = "http://videoos.net/2/MeltaLioCSRecorderCommand", IsWrapped = true)]
    internal class PTZMoveStopResponse {
        
        public PTZMoveStopResponse() {
        }
    }

    [DebuggerStepThroughAttribute()]
    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    internal class PTZMoveStopCompletedEventArgs : AsyncCompletedEventArgs {
        
        private object[] results;
        
        public PTZMoveStopCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public PTZMoveStopResponse Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((PTZMoveStopResponse)(this.results[0]));
            }
        }
    }

    [DebuggerStepThroughAttribute()]
    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [MessageContractAttribute(WrapperName = "PTZCenter", WrapperNamespace = "http://videoos.net/2/MeltaLioCSRecorderCommand", IsWrapped = true)]
    internal class PTZCenterRequest {
        
        [MessageBodyMemberAttribute(Namespace = "http://videoos.net/2/MeltaLioCSRecorderCommand", Order = 0)]
        public string token;
        
        [MessageBodyMemberAttribute(Namespace = "http://videoos.net/2/MeltaLioCSRecorderCommand", Order = 1)]
        public System.Guid deviceId;
        
        [MessageBodyMemberAttribute(Namespace = "http://videoos.net/2/MeltaLioCSRecorderCommand", Order = 2)]
        public double refWidth;
        
        [MessageBodyMemberAttribute(Namespace = "http://videoos.net/2/MeltaLioCSRecorderCommand", Order = 3)]
        public double refHeight;
        
        [MessageBodyMemberAttribute(Namespace = "http://videoos.net/2/MeltaLioCSRecorderCommand", Order = 4)]
        public double centerX;
        
        [MessageBodyMemberAttribute(Namespace = "http://videoos.net/2/MeltaLioCSRecorderCommand", Order = 5)]
        public double centerY;
        
        [MessageBodyMemberAttribute(Namespace = "http://videoos.net/2/MeltaLioCSRecorderCommand", Order = 6)]
        public double zoom;
        
        public PTZCenterRequest() {
        }
        
        public PTZCenterRequest(string token, System.Guid deviceId, double refWidth, double refHeight, double centerX, double centerY, double zoom) {
            this.token = token;
            this.deviceId = deviceId;
            this.refWidth = refWidth;
            this.refHeight = refHeight;
            this.centerX = centerX;
            this.centerY = centerY;
            this.zoom = zoom;
        }
    }

    [DebuggerStepThroughAttribute()]
    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [MessageContractAttribute(WrapperName = "PTZCenterResponse", WrapperNamespace = "http://videoos.net/2/MeltaLioCSRecorderCommand", IsWrapped = true)]
    internal class PTZCenterResponse {
        
        public PTZCenterResponse() {
        }
    }

    [DebuggerStepThroughAttribute()]
    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    internal class PTZCenterCompletedEventArgs : AsyncCompletedEventArgs {
        
        private object[] results;
        
        public PTZCenterCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public PTZCenterResponse Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((PTZCenterResponse)(this.results[0]));
            }
        }
    }

    [DebuggerStepThroughAttribute()]
    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [MessageContractAttribute(WrapperName = "PTZRectangle", WrapperNamespace = "http://videoos.net/2/MeltaLioCSRecorderCommand", IsWrapped = true)]
    internal class PTZRectangleRequest {
        
        [MessageBodyMemberAttribute(Namespace = "http://videoos.net/2/MeltaLioCSRecorderCommand", Order = 0)]
        public string token;
        
        [MessageBodyMemberAttribute(Namespace = "http://videoos.net/2/MeltaLioCSRecorderCommand", Order = 1)]
        public System.Guid deviceId;
        
        [MessageBodyMemberAttribute(Namespace = "http://videoos.net/2/MeltaLioCSRecorderCommand", Order = 2)]
        public double refWidth;
        
        [MessageBodyMemberAttribute(Namespace = "http://videoos.net/2/MeltaLioCSRecorderCommand", Order = 3)]
        public double refHeight;
        
        [MessageBodyMemberAttribute(Namespace = "http://videoos.net/2/MeltaLioCSRecorderCommand", Order = 4)]
        public double left;
        
        [MessageBodyMemberAttribute(Namespace = "http://videoos.net/2/MeltaLioCSRecorderCommand", Order = 5)]
        public double top;
        
        [MessageBodyMemberAttribute(Namespace = "http://videoos.net/2/MeltaLioCSRecorderCommand", Order = 6)]
        public double bottom;
        
        [MessageBodyMemberAttribute(Namespace = "http://videoos.net/2/MeltaLioCSRecorderCommand", Order = 7)]
        public double right;
        
        public PTZRectangleRequest() {
        }
        
        public PTZRectangleRequest(string token, System.Guid deviceId, double refWidth, double refHeight, double left, double top, double bottom, double right) {
            this.token = token;
            this.deviceId = deviceId;
            this.refWidth = refWidth;
            this.refHeight = refHeight;
            this.left = left;
            this.top = top;
            this.bottom = bottom;
            this.right = right;
        }
    }

    [DebuggerStepThroughAttribute()]
    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [MessageContractAttribute(WrapperName = "PTZRectangleResponse", WrapperNamespace = "http://videoos.net/2/MeltaLioCSRecorderCommand", IsWrapped = true)]
    internal class PTZRectangleResponse {
        
        public PTZRectangleResponse() {
        }
    }

    [DebuggerStepThroughAttribute()]
    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    internal class PTZRectangleCompletedEventArgs : AsyncCompletedEventArgs {
        
        private object[] results;
        
        public PTZRectangleCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public PTZRectangleResponse Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((PTZRectangleResponse)(this.results[0]));
            }
        }
    }

    [DebuggerStepThroughAttribute()]
    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [MessageContractAttribute(WrapperName = "PTZGetAbsolutePosition", WrapperNamespace = "http://videoos.net/2/MeltaLioCSRecorderCommand", IsWrapped = true)]
    internal class PTZGetAbsolutePositionRequest {
        
        [MessageBodyMemberAttribute(Namespace = "http://videoos.net/2/MeltaLioCSRecorderCommand", Order = 0)]
        public string token;
        
        [MessageBodyMemberAttribute(Namespace = "http://videoos.net/2/MeltaLioCSRecorderCommand", Order = 1)]
        public System.Guid deviceId;
        
        public PTZGetAbsolutePositionRequest() {
        }
        
        public PTZGetAbsolutePositionRequest(string token, System.Guid deviceId) {
            this.token = token;
            this.deviceId = deviceId;
        }
    }

    [DebuggerStepThroughAttribute()]
    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [MessageContractAttribute(WrapperName = "PTZGetAbsolutePositionResponse", WrapperNamespace = "http://videoos.net/2/MeltaLioCSRecorderCommand", IsWrapped = true)]
    internal class PTZGetAbsolutePositionResponse {
        
        [MessageBodyMemberAttribute(Namespace = "http://videoos.net/2/MeltaLioCSRecorderCommand", Order = 0)]
        public PTZArgs PTZGetAbsolutePositionResult;
        
        public PTZGetAbsolutePositionResponse() {
        }
        
        public PTZGetAbsolutePositionResponse(PTZArgs PTZGetAbsolutePositionResult) {
            this.PTZGetAbsolutePositionResult = PTZGetAbsolutePositionResult;
        }
    }

    [DebuggerStepThroughAttribute()]
    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    internal class PTZGetAbsolutePositionCompletedEventArgs : AsyncCompletedEventArgs {
        
        private object[] results;
        
        public PTZGetAbsolutePositionCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public PTZGetAbsolutePositionResponse Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((PTZGetAbsolutePositionResponse)(this.results[0]));
            }
        }
    }

    [DebuggerStepThroughAttribute()]
    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [MessageContractAttribute(WrapperName = "PresetGetList", WrapperNamespace = "http://videoos.net/2/MeltaLioCSRecorderCommand", IsWrapped = true)]
    internal class PresetGetListRequest {
        
        [MessageBodyMemberAttribute(Namespace = "http://videoos.net/2/MeltaLioCSRecorderCommand", Order = 0)]
        public string token;
        
        [MessageBodyMemberAttribute(Namespace = "http://videoos.net/2/MeltaLioCSRecorderCommand", Order = 1)]
        public System.Guid deviceId;
        
        public PresetGetListRequest() {
        }
        
        public PresetGetListRequest(string token, System.Guid deviceId) {
            this.token = token;
            this.deviceId = deviceId;
        }
    }

    [DebuggerStepThroughAttribute()]
    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [MessageContractAttribute(WrapperName = "PresetGetListResponse", WrapperNamespace = "http://videoos.net/2/MeltaLioCSRecorderCommand", IsWrapped = true)]
    internal class PresetGetListResponse {
        
        [MessageBodyMemberAttribute(Namespace = "http://videoos.net/2/MeltaLioCSRecorderCommand", Order = 0)]
        public string[] PresetGetListResult;
        
        public PresetGetListResponse() {
        }
        
        public PresetGetListResponse(string[] PresetGetListResult) {
            this.PresetGetListResult = PresetGetListResult;
        }
    }

    [DebuggerStepThroughAttribute()]
    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    internal class PresetGetListCompletedEventArgs : AsyncCompletedEventArgs {
        
        private object[] results;
        
        public PresetGetListCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public PresetGetListResponse Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((PresetGetListResponse)(this.results[0]));
            }
        }
    }

    [DebuggerStepThroughAttribute()]
    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [MessageContractAttribute(WrapperName = "PresetMoveTo", WrapperNamespace = "http://videoos.net/2/MeltaLioCSRecorderCommand", IsWrapped = true)]
    internal class PresetMoveToRequest {
        
        [MessageBodyMemberAttribute(Namespace = "http://videoos.net/2/MeltaLioCSRecorderCommand", Order = 0)]
        public string token;
        
        [MessageBodyMemberAttribute(Namespace = "http://videoos.net/2/MeltaLioCSRecorderCommand", Order = 1)]
        public System.Guid deviceId;
        
        [MessageBodyMemberAttribute(Namespace = "http://videoos.net/2/MeltaLioCSRecorderCommand", Order = 2)]
        public string presetName;
        
        public PresetMoveToRequest() {
        }
        
        public PresetMoveToRequest(string token, System.Guid deviceId, string presetName) {
            this.token = token;
            this.deviceId = deviceId;
            this.presetName = presetName;
        }
    }

    [DebuggerStepThroughAttribute()]
    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [MessageContractAttribute(WrapperName = "PresetMoveToResponse", WrapperNamespace = "http://videoos.net/2/MeltaLioCSRecorderCommand", IsWrapped = true)]
    internal class PresetMoveToResponse {
        
        public PresetMoveToResponse() {
        }
    }

    [DebuggerStepThroughAttribute()]
    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    internal class PresetMoveToCompletedEventArgs : AsyncCompletedEventArgs {
        
        private object[] results;
        
        public PresetMoveToCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public PresetMoveToResponse Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((PresetMoveToResponse)(this.results[0]));
            }
        }
    }

    [DebuggerStepThroughAttribute()]
    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [MessageContractAttribute(WrapperName = "PresetSet", WrapperNamespace = "http://videoos.net/2/MeltaLioCSRecorderCommand", IsWrapped = true)]
    internal class PresetSetRequest {
        
        [MessageBodyMemberAttribute(Namespace = "http://videoos.net/2/MeltaLioCSRecorderCommand", Order = 0)]
        public string token;
        
        [MessageBodyMemberAttribute(Namespace = "http://videoos.net/2/MeltaLioCSRecorderCommand", Order = 1)]
        public System.Guid deviceId;
        
        [MessageBodyMemberAttribute(Namespace = "http://videoos.net/2/MeltaLioCSRecorderCommand", Order = 2)]
        public string presetName;
        
        public PresetSetRequest() {
        }
        
        public PresetSetRequest(string token, System.Guid deviceId, string presetName) {
            this.token = token;
            this.deviceId = deviceId;
            this.presetName = presetName;
        }
    }

    [DebuggerStepThroughAttribute()]
    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [MessageContractAttribute(WrapperName = "PresetSetResponse", WrapperNamespace = "http://videoos.net/2/MeltaLioCSRecorderCommand", IsWrapped = true)]
    internal class PresetSetResponse {
        
        public PresetSetResponse() {
        }
    }

    [DebuggerStepThroughAttribute()]
    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    internal class PresetSetCompletedEventArgs : AsyncCompletedEventArgs {
        
        private object[] results;
        
        public PresetSetCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public PresetSetResponse Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((PresetSetResponse)(this.results[0]));
            }
        }
    }

    [DebuggerStepThroughAttribute()]
    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [MessageContractAttribute(WrapperName = "OutputActivate", WrapperNamespace = "http://videoos.net/2/MeltaLioCSRecorderCommand", IsWrapped = true)]
    internal class OutputActivateRequest {
        
        [MessageBodyMemberAttribute(Namespace = "http://videoos.net/2/MeltaLioCSRecorderCommand", Order = 0)]
        public string token;
        
        [MessageBodyMemberAttribute(Namespace = "http://videoos.net/2/MeltaLioCSRecorderCommand", Order = 1)]
        public System.Guid deviceId;
        
        public OutputActivateRequest() {
        }
        
        public OutputActivateRequest(string token, System.Guid deviceId) {
            this.token = token;
            this.deviceId = deviceId;
        }
    }

    [DebuggerStepThroughAttribute()]
    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [MessageContractAttribute(WrapperName = "OutputActivateResponse", WrapperNamespace = "http://videoos.net/2/MeltaLioCSRecorderCommand", IsWrapped = true)]
    internal class OutputActivateResponse {
        
        public OutputActivateResponse() {
        }
    }

    [DebuggerStepThroughAttribute()]
    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    internal class OutputActivateCompletedEventArgs : AsyncCompletedEventArgs {
        
        private object[] results;
        
        public OutputActivateCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public OutputActivateResponse Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((OutputActivateResponse)(this.results[0]));
            }
        }
    }

    [DebuggerStepThroughAttribute()]
    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [MessageContractAttribute(WrapperName = "OutputDeactivate", WrapperNamespace = "http://videoos.net/2/MeltaLioCSRecorderCommand", IsWrapped = true)]
    internal class OutputDeactivateRequest {
        
        [MessageBodyMemberAttribute(Namespace = "http://videoos.net/2/MeltaLioCSRecorderCommand", Order = 0)]
        public string token;
        
        [MessageBodyMemberAttribute(Namespace = "http://videoos.net/2/MeltaLioCSRecorderCommand", Order = 1)]
        public System.Guid deviceId;
        
        public OutputDeactivateRequest() {
        }
        
        public OutputDeactivateRequest(string token, System.Guid deviceId) {
            this.token = token;
            this.deviceId = deviceId;
        }
    }

    [DebuggerStepThroughAttribute()]
    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [MessageContractAttribute(WrapperName = "OutputDeactivateResponse", WrapperNamespace = "http://videoos.net/2/MeltaLioCSRecorderCommand", IsWrapped = true)]
    internal class OutputDeactivateResponse {
        
        public OutputDeactivateResponse() {
        }
    }

    [DebuggerStepThroughAttribute()]
    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    internal class OutputDeactivateCompletedEventArgs : AsyncCompletedEventArgs {
        
        private object[] results;
        
        public OutputDeactivateCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public OutputDeactivateResponse Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((OutputDeactivateResponse)(this.results[0]));
            }
        }
    }

    [DebuggerStepThroughAttribute()]
    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [MessageContractAttribute(WrapperName = "OutputTrigger", WrapperNamespace = "http://videoos.net/2/MeltaLioCSRecorderCommand", IsWrapped = true)]
    internal class OutputTriggerRequest {
        
        [MessageBodyMemberAttribute(Namespace = "http://videoos.net/2/MeltaLioCSRecorderCommand", Order = 0)]
        public string token;
        
        [MessageBodyMemberAttribute(Namespace = "http://videoos.net/2/MeltaLioCSRecorderCommand", Order = 1)]
        public System.Guid deviceId;
        
        [MessageBodyMemberAttribute(Namespace = "http://videoos.net/2/MeltaLioCSRecorderCommand", Order = 2)]
        public TimeDuration duration;
        
        public OutputTriggerRequest() {
        }
        
        public OutputTriggerRequest(string token, System.Guid deviceId, TimeDuration duration) {
            this.token = token;
            this.deviceId = deviceId;
            this.duration = duration;
        }
    }

    [DebuggerStepThroughAttribute()]
    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [MessageContractAttribute(WrapperName = "OutputTriggerResponse", WrapperNamespace = "http://videoos.net/2/MeltaLioCSRecorderCommand", IsWrapped = true)]
    internal class OutputTriggerResponse {
        
        public OutputTriggerResponse() {
        }
    }

    [DebuggerStepThroughAttribute()]
    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    internal class OutputTriggerCompletedEventArgs : AsyncCompletedEventArgs {
        
        private object[] results;
        
        public OutputTriggerCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public OutputTriggerResponse Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((OutputTriggerResponse)(this.results[0]));
            }
        }
    }

    [DebuggerStepThroughAttribute()]
    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [MessageContractAttribute(WrapperName = "OutputGetState", WrapperNamespace = "http://videoos.net/2/MeltaLioCSRecorderCommand", IsWrapped = true)]
    internal class OutputGetStateRequest {
        
        [MessageBodyMemberAttribute(Namespace = "http://videoos.net/2/MeltaLioCSRecorderCommand", Order = 0)]
        public string token;
        
        [MessageBodyMemberAttribute(Namespace = "http://videoos.net/2/MeltaLioCSRecorderCommand", Order = 1)]
        public System.Guid deviceId;
        
        public OutputGetStateRequest() {
        }
        
        public OutputGetStateRequest(string token, System.Guid deviceId) {
            this.token = token;
            this.deviceId = deviceId;
        }
    }

    [DebuggerStepThroughAttribute()]
    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [MessageContractAttribute(WrapperName = "OutputGetStateResponse", WrapperNamespace = "http://videoos.net/2/MeltaLioCSRecorderCommand", IsWrapped = true)]
    internal class OutputGetStateResponse {
        
        [MessageBodyMemberAttribute(Namespace = "http://videoos.net/2/MeltaLioCSRecorderCommand", Order = 0)]
        public IOState OutputGetStateResult;
        
        public OutputGetStateResponse() {
        }
        
        public OutputGetStateResponse(IOState OutputGetStateResult) {
            this.OutputGetStateResult = OutputGetStateResult;
        }
    }

    [DebuggerStepThroughAttribute()]
    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    internal class OutputGetStateCompletedEventArgs : AsyncCompletedEventArgs {
        
        private object[] results;
        
        public OutputGetStateCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public OutputGetStateResponse Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((OutputGetStateResponse)(this.results[0]));
            }
        }
    }

    [DebuggerStepThroughAttribute()]
    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [MessageContractAttribute(WrapperName = "SequencesGetTypes", WrapperNamespace = "http://videoos.net/2/MeltaLioCSRecorderCommand", IsWrapped = true)]
    internal class SequencesGetTypesRequest {
        
        [MessageBodyMemberAttribute(Namespace = "http://videoos.net/2/MeltaLioCSRecorderCommand", Order = 0)]
        public string token;
        
        [MessageBodyMemberAttribute(Namespace = "http://videoos.net/2/MeltaLioCSRecorderCommand", Order = 1)]
        public System.Guid deviceId;
        
        public SequencesGetTypesRequest() {
        }
        
        public SequencesGetTypesRequest(string token, System.Guid deviceId) {
            this.token = token;
            this.deviceId = deviceId;
        }
    }

    [DebuggerStepThroughAttribute()]
    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [MessageContractAttribute(WrapperName = "SequencesGetTypesResponse", WrapperNamespace = "http://videoos.net/2/MeltaLioCSRecorderCommand", IsWrapped = true)]
    internal class SequencesGetTypesResponse {
        
        [MessageBodyMemberAttribute(Namespace = "http://videoos.net/2/MeltaLioCSRecorderCommand", Order = 0)]
        public SequenceType[] SequencesGetTypesResult;
        
        public SequencesGetTypesResponse() {
        }
        
        public SequencesGetTypesResponse(SequenceType[] SequencesGetTypesResult) {
            this.SequencesGetTypesResult = SequencesGetTypesResult;
        }
    }

    [DebuggerStepThroughAttribute()]
    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    internal class SequencesGetTypesCompletedEventArgs : AsyncCompletedEventArgs {
        
        private object[] results;
        
        public SequencesGetTypesCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public SequencesGetTypesResponse Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((SequencesGetTypesResponse)(this.results[0]));
            }
        }
    }

    [DebuggerStepThroughAttribute()]
    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [MessageContractAttribute(WrapperName = "SequencesGet", WrapperNamespace = "http://videoos.net/2/MeltaLioCSRecorderCommand", IsWrapped = true)]
    internal class SequencesGetRequest {
        
        [MessageBodyMemberAttribute(Namespace = "http://videoos.net/2/MeltaLioCSRecorderCommand", Order = 0)]
        public string token;
        
        [MessageBodyMemberAttribute(Namespace = "http://videoos.net/2/MeltaLioCSRecorderCommand", Order = 1)]
        public System.Guid deviceId;
        
        [MessageBodyMemberAttribute(Namespace = "http://videoos.net/2/MeltaLioCSRecorderCommand", Order = 2)]
        public System.Guid sequenceType;
        
        [MessageBodyMemberAttribute(Namespace = "http://videoos.net/2/MeltaLioCSRecorderCommand", Order = 3)]
        public System.DateTime minTime;
        
        [MessageBodyMemberAttribute(Namespace = "http://videoos.net/2/MeltaLioCSRecorderCommand", Order = 4)]
        public System.DateTime maxTime;
        
        [MessageBodyMemberAttribute(Namespace = "http://videoos.net/2/MeltaLioCSRecorderCommand", Order = 5)]
        public int maxCount;
        
        public SequencesGetRequest() {
        }
        
        public SequencesGetRequest(string token, System.Guid deviceId, System.Guid sequenceType, System.DateTime minTime, System.DateTime maxTime, int maxCount) {
            this.token = token;
            this.deviceId = deviceId;
            this.sequenceType = sequenceType;
            this.minTime = minTime;
            this.maxTime = maxTime;
            this.maxCount = maxCount;
        }
    }

    [DebuggerStepThroughAttribute()]
    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [MessageContractAttribute(WrapperName = "SequencesGetResponse", WrapperNamespace = "http://videoos.net/2/MeltaLioCSRecorderCommand", IsWrapped = true)]
    internal class SequencesGetResponse {
        
        [MessageBodyMemberAttribute(Namespace = "http://videoos.net/2/MeltaLioCSRecorderCommand", Order = 0)]
        public SequenceEntry[] SequencesGetResult;
        
        public SequencesGetResponse() {
        }
        
        public SequencesGetResponse(SequenceEntry[] SequencesGetResult) {
            this.SequencesGetResult = SequencesGetResult;
        }
    }

    [DebuggerStepThroughAttribute()]
    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    internal class SequencesGetCompletedEventArgs : AsyncCompletedEventArgs {
        
        private object[] results;
        
        public SequencesGetCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public SequencesGetResponse Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((SequencesGetResponse)(this.results[0]));
            }
        }
    }

    [DebuggerStepThroughAttribute()]
    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [MessageContractAttribute(WrapperName = "SequencesGetAround", WrapperNamespace = "http://videoos.net/2/MeltaLioCSRecorderCommand", IsWrapped = true)]
    internal class SequencesGetAroundRequest {
        
        [MessageBodyMemberAttribute(Namespace = "http://videoos.net/2/MeltaLioCSRecorderCommand", Order = 0)]
        public string token;
        
        [MessageBodyMemberAttribute(Namespace = "http://videoos.net/2/MeltaLioCSRecorderCommand", Order = 1)]
        public System.Guid deviceId;
        
        [MessageBodyMemberAttribute(Namespace = "http://videoos.net/2/MeltaLioCSRecorderCommand", Order = 2)]
        public System.Guid sequenceType;
        
        [MessageBodyMemberAttribute(Namespace = "http://videoos.net/2/MeltaLioCSRecorderCommand", Order = 3)]
        public System.DateTime centerTime;
        
        [MessageBodyMemberAttribute(Namespace = "http://videoos.net/2/MeltaLioCSRecorderCommand", Order = 4)]
        public int maxCountBefore;
        
        [MessageBodyMemberAttribute(Namespace = "http://videoos.net/2/MeltaLioCSRecorderCommand", Order = 5)]
        public int maxCountAfter;
        
        public SequencesGetAroundRequest() {
        }
        
        public SequencesGetAroundRequest(string token, System.Guid deviceId, System.Guid sequenceType, System.DateTime centerTime, int maxCountBefore, int maxCountAfter) {
            this.token = token;
            this.deviceId = deviceId;
            this.sequenceType = sequenceType;
            this.centerTime = centerTime;
            this.maxCountBefore = maxCountBefore;
            this.maxCountAfter = maxCountAfter;
        }
    }

    [DebuggerStepThroughAttribute()]
    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [MessageContractAttribute(WrapperName = "SequencesGetAroundResponse", WrapperNamespace = "http://videoos.net/2/MeltaLioCSRecorderCommand", IsWrapped = true)]
    internal class SequencesGetAroundResponse {
        
        [MessageBodyMemberAttribute(Namespace = "http://videoos.net/2/MeltaLioCSRecorderCommand", Order = 0)]
        public SequenceEntry[] SequencesGetAroundResult;
        
        public SequencesGetAroundResponse() {
        }
        
        public SequencesGetAroundResponse(SequenceEntry[] SequencesGetAroundResult) {
            this.SequencesGetAroundResult = SequencesGetAroundResult;
        }
    }

    [DebuggerStepThroughAttribute()]
    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    internal class SequencesGetAroundCompletedEventArgs : AsyncCompletedEventArgs {
        
        private object[] results;
        
        public SequencesGetAroundCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public SequencesGetAroundResponse Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((SequencesGetAroundResponse)(this.results[0]));
            }
        }
    }

    [DebuggerStepThroughAttribute()]
    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [MessageContractAttribute(WrapperName = "SequencesGetAroundWithSpan", WrapperNamespace = "http://videoos.net/2/MeltaLioCSRecorderCommand", IsWrapped = true)]
    internal class SequencesGetAroundWithSpanRequest {
        
        [MessageBodyMemberAttribute(Namespace = "http://videoos.net/2/MeltaLioCSRecorderCommand", Order = 0)]
        public string token;
        
        [MessageBodyMemberAttribute(Namespace = "http://videoos.net/2/MeltaLioCSRecorderCommand", Order = 1)]
        public System.Guid deviceId;
        
        [MessageBodyMemberAttribute(Namespace = "http://videoos.net/2/MeltaLioCSRecorderCommand", Order = 2)]
        public System.Guid sequenceType;
        
        [MessageBodyMemberAttribute(Namespace = "http://videoos.net/2/MeltaLioCSRecorderCommand", Order = 3)]
        public System.DateTime centerTime;
        
        [MessageBodyMemberAttribute(Namespace = "http://videoos.net/2/MeltaLioCSRecorderCommand", Order = 4)]
        public TimeDuration maxTimeBefore;
        
        [MessageBodyMemberAttribute(Namespace = "http://videoos.net/2/MeltaLioCSRecorderCommand", Order = 5)]
        public int maxCountBefore;
        
        [MessageBodyMemberAttribute(Namespace = "http://videoos.net/2/MeltaLioCSRecorderCommand", Order = 6)]
        public TimeDuration maxTimeAfter;
        
        [MessageBodyMemberAttribute(Namespace = "http://videoos.net/2/MeltaLioCSRecorderCommand", Order = 7)]
        public int maxCountAfter;
        
        public SequencesGetAroundWithSpanRequest() {
        }
        
        public SequencesGetAroundWithSpanRequest(string token, System.Guid deviceId, System.Guid sequenceType, System.DateTime centerTime, TimeDuration maxTimeBefore, int maxCountBefore, TimeDuration maxTimeAfter, int maxCountAfter) {
            this.token = token;
            this.deviceId = deviceId;
            this.sequenceType = sequenceType;
            this.centerTime = centerTime;
            this.maxTimeBefore = maxTimeBefore;
            this.maxCountBefore = maxCountBefore;
            this.maxTimeAfter = maxTimeAfter;
            this.maxCountAfter = maxCountAfter;
        }
    }

    [DebuggerStepThroughAttribute()]
    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [MessageContractAttribute(WrapperName = "SequencesGetAroundWithSpanResponse", WrapperNamespace = "http://videoos.net/2/MeltaLioCSRecorderCommand", IsWrapped = true)]
    internal class SequencesGetAroundWithSpanResponse {
        
        [MessageBodyMemberAttribute(Namespace = "http://videoos.net/2/MeltaLioCSRecorderCommand", Order = 0)]
        public SequenceEntry[] SequencesGetAroundWithSpanResult;
        
        public SequencesGetAroundWithSpanResponse() {
        }
        
        public SequencesGetAroundWithSpanResponse(SequenceEntry[] SequencesGetAroundWithSpanResult) {
            this.SequencesGetAroundWithSpanResult = SequencesGetAroundWithSpanResult;
        }
    }

    [DebuggerStepThroughAttribute()]
    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    internal class SequencesGetAroundWithSpanCompletedEventArgs : AsyncCompletedEventArgs {
        
        private object[] results;
        
        public SequencesGetAroundWithSpanCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public SequencesGetAroundWithSpanResponse Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((SequencesGetAroundWithSpanResponse)(this.results[0]));
            }
        }
    }

    [DebuggerStepThroughAttribute()]
    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [MessageContractAttribute(WrapperName = "TimeLineInformationGet", WrapperNamespace = "http://videoos.net/2/MeltaLioCSRecorderCommand", IsWrapped = true)]
    internal class TimeLineInformationGetRequest {
        
        [MessageBodyMemberAttribute(Namespace = "http://videoos.net/2/MeltaLioCSRecorderCommand", Order = 0)]
        public string token;
        
        [MessageBodyMemberAttribute(Namespace = "http://videoos.net/2/MeltaLioCSRecorderCommand", Order = 1)]
        public System.Guid deviceId;
        
        [MessageBodyMemberAttribute(Namespace = "http://videoos.net/2/MeltaLioCSRecorderCommand", Order = 2)]
        public System.Guid[] timeLineInformationTypes;
        
        [MessageBodyMemberAttribute(Namespace = "http://videoos.net/2/MeltaLioCSRecorderCommand", Order = 3)]
        public System.DateTime timeLineInformationBeginTime;
        
        [MessageBodyMemberAttribute(Namespace = "http://videoos.net/2/MeltaLioCSRecorderCommand", Order = 4)]
        public TimeDuration timeLineInformationInterval;
        
        [MessageBodyMemberAttribute(Namespace = "http://videoos.net/2/MeltaLioCSRecorderCommand", Order = 5)]
        public int timeLineInformationCount;
        
        public TimeLineInformationGetRequest() {
        }
        
        public TimeLineInformationGetRequest(string token, System.Guid deviceId, System.Guid[] timeLineInformationTypes, System.DateTime timeLineInformationBeginTime, TimeDuration timeLineInformationInterval, int timeLineInformationCount) {
            this.token = token;
            this.deviceId = deviceId;
            this.timeLineInformationTypes = timeLineInformationTypes;
            this.timeLineInformationBeginTime = timeLineInformationBeginTime;
            this.timeLineInformationInterval = timeLineInformationInterval;
            this.timeLineInformationCount = timeLineInformationCount;
        }
    }

    [DebuggerStepThroughAttribute()]
    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    internal class TimeLineInformationGetCompletedEventArgs : AsyncCompletedEventArgs {
        
        private object[] results;
        
        public TimeLineInformationGetCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public TimeLineInformationGetResponse Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((TimeLineInformationGetResponse)(this.results[0]));
            }
        }
    }

    [DebuggerStepThroughAttribute()]
    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    internal class SmartSearchStartCompletedEventArgs : AsyncCompletedEventArgs {
        
        private object[] results;
        
        public SmartSearchStartCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public SmartSearchStartResponse Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((SmartSearchStartResponse)(this.results[0]));
            }
        }
    }

    [DebuggerStepThroughAttribute()]
    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [MessageContractAttribute(WrapperName = "SmartSearchCancelResponse", WrapperNamespace = "http://videoos.net/2/MeltaLioCSRecorderCommand", IsWrapped = true)]
    internal class SmartSearchCancelResponse {
        
        public SmartSearchCancelResponse() {
        }
    }

    [DebuggerStepThroughAttribute()]
    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    internal class SmartSearchCancelCompletedEventArgs : AsyncCompletedEventArgs {
        
        private object[] results;
        
        public SmartSearchCancelCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public SmartSearchCancelResponse Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((SmartSearchCancelResponse)(this.results[0]));
            }
        }
    }

    [DebuggerStepThroughAttribute()]
    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [MessageContractAttribute(WrapperName = "SmartSearchGetStatusResponse", WrapperNamespace = "http://videoos.net/2/MeltaLioCSRecorderCommand", IsWrapped = true)]
    internal class SmartSearchGetStatusResponse {
        
        [MessageBodyMemberAttribute(Namespace = "http://videoos.net/2/MeltaLioCSRecorderCommand", Order = 0)]
        public SmartSearchStatus SmartSearchGetStatusResult;
        
        public SmartSearchGetStatusResponse() {
        }
        
        public SmartSearchGetStatusResponse(SmartSearchStatus SmartSearchGetStatusResult) {
            this.SmartSearchGetStatusResult = SmartSearchGetStatusResult;
        }
    }

    [DebuggerStepThroughAttribute()]
    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    internal class SmartSearchGetStatusCompletedEventArgs : AsyncCompletedEventArgs {
        
        private object[] results;
        
        public SmartSearchGetStatusCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public SmartSearchGetStatusResponse Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((SmartSearchGetStatusResponse)(this.results[0]));
            }
        }
    }

    [DebuggerStepThroughAttribute()]
    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [MessageContractAttribute(WrapperName = "SmartSearchGetResultResponse", WrapperNamespace = "http://videoos.net/2/MeltaLioCSRecorderCommand", IsWrapped = true)]
    internal class SmartSearchGetResultResponse {
        
        [MessageBodyMemberAttribute(Namespace = "http://videoos.net/2/MeltaLioCSRecorderCommand", Order = 0)]
        public SmartSearchResult SmartSearchGetResultResult;
        
        public SmartSearchGetResultResponse() {
        }
        
        public SmartSearchGetResultResponse(SmartSearchResult SmartSearchGetResultResult) {
            this.SmartSearchGetResultResult = SmartSearchGetResultResult;
        }
    }

    [DebuggerStepThroughAttribute()]
    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    internal class SmartSearchGetResultCompletedEventArgs : AsyncCompletedEventArgs {
        
        private object[] results;
        
        public SmartSearchGetResultCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public SmartSearchGetResultResponse Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((SmartSearchGetResultResponse)(this.results[0]));
            }
        }
    }

    [DebuggerStepThroughAttribute()]
    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [MessageContractAttribute(WrapperName = "ControlLiveStreamResponse", WrapperNamespace = "http://videoos.net/2/MeltaLioCSRecorderCommand", IsWrapped = true)]
    internal class ControlLiveStreamResponse {
        
        public ControlLiveStreamResponse() {
        }
    }

    [DebuggerStepThroughAttribute()]
    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    internal class ControlLiveStreamCompletedEventArgs : AsyncCompletedEventArgs {
        
        private object[] results;
        
        public ControlLiveStreamCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public ControlLiveStreamResponse Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((ControlLiveStreamResponse)(this.results[0]));
            }
        }
    }

    [DebuggerStepThroughAttribute()]
    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [MessageContractAttribute(WrapperName = "JPEGGetAtResponse", WrapperNamespace = "http://videoos.net/2/MeltaLioCSRecorderCommand", IsWrapped = true)]
    internal class JPEGGetAtResponse {
        
        [MessageBodyMemberAttribute(Namespace = "http://videoos.net/2/MeltaLioCSRecorderCommand", Order = 0)]
        public JPEGData JPEGGetAtResult;
        
        public JPEGGetAtResponse() {
        }
        
        public JPEGGetAtResponse(JPEGData JPEGGetAtResult) {
            this.JPEGGetAtResult = JPEGGetAtResult;
        }
    }

    [DebuggerStepThroughAttribute()]
    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    internal class JPEGGetAtCompletedEventArgs : AsyncCompletedEventArgs {
        
        private object[] results;
        
        public JPEGGetAtCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public JPEGGetAtResponse Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((JPEGGetAtResponse)(this.results[0]));
            }
        }
    }

    [DebuggerStepThroughAttribute()]
    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [MessageContractAttribute(WrapperName = "JPEGGetAtOrBeforeResponse", WrapperNamespace = "http://videoos.net/2/MeltaLioCSRecorderCommand", IsWrapped = true)]
    internal class JPEGGetAtOrBeforeResponse {
        
        [MessageBodyMemberAttribute(Namespace = "http://videoos.net/2/MeltaLioCSRecorderCommand", Order = 0)]
        public JPEGData JPEGGetAtOrBeforeResult;
        
        public JPEGGetAtOrBeforeResponse() {
        }
        
        public JPEGGetAtOrBeforeResponse(JPEGData JPEGGetAtOrBeforeResult) {
            this.JPEGGetAtOrBeforeResult = JPEGGetAtOrBeforeResult;
        }
    }

    [DebuggerStepThroughAttribute()]
    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    internal class JPEGGetAtOrBeforeCompletedEventArgs : AsyncCompletedEventArgs {
        
        private object[] results;
        
        public JPEGGetAtOrBeforeCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public JPEGGetAtOrBeforeResponse Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((JPEGGetAtOrBeforeResponse)(this.results[0]));
            }
        }
    }

    [DebuggerStepThroughAttribute()]
    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [MessageContractAttribute(WrapperName = "JPEGGetAtOrAfterResponse", WrapperNamespace = "http://videoos.net/2/MeltaLioCSRecorderCommand", IsWrapped = true)]
    internal class JPEGGetAtOrAfterResponse {
        
        [MessageBodyMemberAttribute(Namespace = "http://videoos.net/2/MeltaLioCSRecorderCommand", Order = 0)]
        public JPEGData JPEGGetAtOrAfterResult;
        
        public JPEGGetAtOrAfterResponse() {
        }
        
        public JPEGGetAtOrAfterResponse(JPEGData JPEGGetAtOrAfterResult) {
            this.JPEGGetAtOrAfterResult = JPEGGetAtOrAfterResult;
        }
    }

    [DebuggerStepThroughAttribute()]
    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    internal class JPEGGetAtOrAfterCompletedEventArgs : AsyncCompletedEventArgs {
        
        private object[] results;
        
        public JPEGGetAtOrAfterCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public JPEGGetAtOrAfterResponse Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((JPEGGetAtOrAfterResponse)(this.results[0]));
            }
        }
    }

    [DebuggerStepThroughAttribute()]
    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [MessageContractAttribute(WrapperName = "InputGetStateResponse", WrapperNamespace = "http://videoos.net/2/MeltaLioCSRecorderCommand", IsWrapped = true)]
    internal class InputGetStateResponse {
        
        [MessageBodyMemberAttribute(Namespace = "http://videoos.net/2/MeltaLioCSRecorderCommand", Order = 0)]
        public IOState InputGetStateResult;
        
        public InputGetStateResponse() {
        }
        
        public InputGetStateResponse(IOState InputGetStateResult) {
            this.InputGetStateResult = InputGetStateResult;
        }
    }

    [DebuggerStepThroughAttribute()]
    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    internal class InputGetStateCompletedEventArgs : AsyncCompletedEventArgs {
        
        private object[] results;
        
        public InputGetStateCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public InputGetStateResponse Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((InputGetStateResponse)(this.results[0]));
            }
        }
    }

    [DebuggerStepThroughAttribute()]
    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [MessageContractAttribute(WrapperName = "StartRecordingResponse", WrapperNamespace = "http://videoos.net/2/MeltaLioCSRecorderCommand", IsWrapped = true)]
    internal class StartRecordingResponse {
        
        [MessageBodyMemberAttribute(Namespace = "http://videoos.net/2/MeltaLioCSRecorderCommand", Order = 0)]
        public bool StartRecordingResult;
        
        public StartRecordingResponse() {
        }
        
        public StartRecordingResponse(bool StartRecordingResult) {
            this.StartRecordingResult = StartRecordingResult;
        }
    }

    [DebuggerStepThroughAttribute()]
    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    internal class StartRecordingCompletedEventArgs : AsyncCompletedEventArgs {
        
        private object[] results;
        
        public StartRecordingCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public StartRecordingResponse Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((StartRecordingResponse)(this.results[0]));
            }
        }
    }

    [DebuggerStepThroughAttribute()]
    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [MessageContractAttribute(WrapperName = "SendDriverCommandResponse", WrapperNamespace = "http://videoos.net/2/MeltaLioCSRecorderCommand", IsWrapped = true)]
    internal class SendDriverCommandResponse {
        
        public SendDriverCommandResponse() {
        }
    }

    [DebuggerStepThroughAttribute()]
    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    internal class SendDriverCommandCompletedEventArgs : AsyncCompletedEventArgs {
        
        private object[] results;
        
        public SendDriverCommandCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public SendDriverCommandResponse Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((SendDriverCommandResponse)(this.results[0]));
            }
        }
    }

    [DebuggerStepThroughAttribute()]
    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    internal class MulticastStartCompletedEventArgs : AsyncCompletedEventArgs {
        
        private object[] results;
        
        public MulticastStartCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public MulticastStartResponse Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((MulticastStartResponse)(this.results[0]));
            }
        }
    }

    [DebuggerStepThroughAttribute()]
    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [MessageContractAttribute(WrapperName = "MulticastContinueResponse", WrapperNamespace = "http://videoos.net/2/MeltaLioCSRecorderCommand", IsWrapped = true)]
    internal class MulticastContinueResponse {
        
        public MulticastContinueResponse() {
        }
    }

    [DebuggerStepThroughAttribute()]
    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    internal class MulticastContinueCompletedEventArgs : AsyncCompletedEventArgs {
        
        private object[] results;
        
        public MulticastContinueCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public MulticastContinueResponse Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((MulticastContinueResponse)(this.results[0]));
            }
        }
    }

    [DebuggerStepThroughAttribute()]
    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [MessageContractAttribute(WrapperName = "MulticastStopResponse", WrapperNamespace = "http://videoos.net/2/MeltaLioCSRecorderCommand", IsWrapped = true)]
    internal class MulticastStopResponse {
        
        public MulticastStopResponse() {
        }
    }

    [DebuggerStepThroughAttribute()]
    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    internal class MulticastStopCompletedEventArgs : AsyncCompletedEventArgs {
        
        private object[] results;
        
        public MulticastStopCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public MulticastStopResponse Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((MulticastStopResponse)(this.results[0]));
            }
        }
    }
}
