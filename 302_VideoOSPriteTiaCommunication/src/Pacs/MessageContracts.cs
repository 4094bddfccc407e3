#pragma warning disable 1591

namespace VideoOS.PriteTia.Communication.Pacs {
    
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="AddPeers", WrapperNamespace="http://www.axis.com/vapix/ws/connection", IsWrapped=true)]
    public partial class AddPeersRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.axis.com/vapix/ws/connection", Order=0)]
        [System.Xml.Serialization.XmlElementAttribute("Peer")]
        public PeerInfo[] Peer;
        
        public AddPeersRequest() {
        }
        
        public AddPeersRequest(PeerInfo[] Peer) {
            this.Peer = Peer;
        }
    }
    
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="AddPeersResponse", WrapperNamespace="http://www.axis.com/vapix/ws/connection", IsWrapped=true)]
    public partial class AddPeersResponse {
        
        public AddPeersResponse() {
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public partial class GetAccessControllerCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;
        public GetAccessControllerCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
            this.results = results;
        }
        public AccessController[] Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((AccessController[])(this.results[0]));
            }
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public partial class GetAccessControllerInfoCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;
        public GetAccessControllerInfoCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
            this.results = results;
        }
        public AccessControllerInfo[] Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((AccessControllerInfo[])(this.results[0]));
            }
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public partial class GetAccessControllerInfoListCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;
        public GetAccessControllerInfoListCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
            this.results = results;
        }
        public AccessControllerInfo[] AccessControllerInfo {
            get {
                base.RaiseExceptionIfNecessary();
                return ((AccessControllerInfo[])(this.results[0]));
            }
        }
        public string Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((string)(this.results[1]));
            }
        }
    }
    
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="GetAccessControllerInfo", WrapperNamespace="http://www.onvif.org/ver10/accesscontrol/wsdl", IsWrapped=true)]
    public partial class GetAccessControllerInfoRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.onvif.org/ver10/accesscontrol/wsdl", Order=0)]
        [System.Xml.Serialization.XmlElementAttribute("Token")]
        public string[] Token;
        
        public GetAccessControllerInfoRequest() {
        }
        
        public GetAccessControllerInfoRequest(string[] Token) {
            this.Token = Token;
        }
    }
    
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="GetAccessControllerInfoResponse", WrapperNamespace="http://www.onvif.org/ver10/accesscontrol/wsdl", IsWrapped=true)]
    public partial class GetAccessControllerInfoResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.onvif.org/ver10/accesscontrol/wsdl", Order=0)]
        [System.Xml.Serialization.XmlElementAttribute("AccessControllerInfo")]
        public AccessControllerInfo[] AccessControllerInfo;
        
        public GetAccessControllerInfoResponse() {
        }
        
        public GetAccessControllerInfoResponse(AccessControllerInfo[] AccessControllerInfo) {
            this.AccessControllerInfo = AccessControllerInfo;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public partial class GetAccessControllerListCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;
        public GetAccessControllerListCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
            this.results = results;
        }
        public AccessController[] AccessController {
            get {
                base.RaiseExceptionIfNecessary();
                return ((AccessController[])(this.results[0]));
            }
        }
        public string Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((string)(this.results[1]));
            }
        }
    }
    
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="GetAccessControllerResponse", WrapperNamespace="http://www.onvif.org/ver10/accesscontrol/wsdl", IsWrapped=true)]
    public partial class GetAccessControllerResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.onvif.org/ver10/accesscontrol/wsdl", Order=0)]
        [System.Xml.Serialization.XmlElementAttribute("AccessController")]
        public AccessController[] AccessController;
        
        public GetAccessControllerResponse() {
        }
        
        public GetAccessControllerResponse(AccessController[] AccessController) {
            this.AccessController = AccessController;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public partial class GetAccessPointCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;
        public GetAccessPointCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
            this.results = results;
        }
        public AccessPoint[] Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((AccessPoint[])(this.results[0]));
            }
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public partial class GetAccessPointInfoCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;
        public GetAccessPointInfoCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
            this.results = results;
        }
        public AccessPointInfo[] Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((AccessPointInfo[])(this.results[0]));
            }
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public partial class GetAccessPointInfoListCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;
        public GetAccessPointInfoListCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
            this.results = results;
        }
        public AccessPointInfo[] AccessPointInfo {
            get {
                base.RaiseExceptionIfNecessary();
                return ((AccessPointInfo[])(this.results[0]));
            }
        }
        public string Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((string)(this.results[1]));
            }
        }
    }
    
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="GetAccessPointInfo", WrapperNamespace="http://www.onvif.org/ver10/accesscontrol/wsdl", IsWrapped=true)]
    public partial class GetAccessPointInfoRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.onvif.org/ver10/accesscontrol/wsdl", Order=0)]
        [System.Xml.Serialization.XmlElementAttribute("Token")]
        public string[] Token;
        
        public GetAccessPointInfoRequest() {
        }
        
        public GetAccessPointInfoRequest(string[] Token) {
            this.Token = Token;
        }
    }
    
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="GetAccessPointInfoResponse", WrapperNamespace="http://www.onvif.org/ver10/accesscontrol/wsdl", IsWrapped=true)]
    public partial class GetAccessPointInfoResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.onvif.org/ver10/accesscontrol/wsdl", Order=0)]
        [System.Xml.Serialization.XmlElementAttribute("AccessPointInfo")]
        public AccessPointInfo[] AccessPointInfo;
        
        public GetAccessPointInfoResponse() {
        }
        
        public GetAccessPointInfoResponse(AccessPointInfo[] AccessPointInfo) {
            this.AccessPointInfo = AccessPointInfo;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public partial class GetAccessPointListCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;
        public GetAccessPointListCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
            this.results = results;
        }
        public AccessPoint[] AccessPoint {
            get {
                base.RaiseExceptionIfNecessary();
                return ((AccessPoint[])(this.results[0]));
            }
        }
        public string Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((string)(this.results[1]));
            }
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public partial class GetAccessPointStateCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;
        public GetAccessPointStateCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
            this.results = results;
        }
        public AccessPointState Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((AccessPointState)(this.results[0]));
            }
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public partial class GetAccessProfileCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;
        public GetAccessProfileCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
            this.results = results;
        }
        public AccessProfile[] Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((AccessProfile[])(this.results[0]));
            }
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public partial class GetAccessProfileInfoCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;
        public GetAccessProfileInfoCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
            this.results = results;
        }
        public AccessProfileInfo[] Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((AccessProfileInfo[])(this.results[0]));
            }
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public partial class GetAccessProfileInfoListCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;
        public GetAccessProfileInfoListCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
            this.results = results;
        }
        public AccessProfileInfo[] _AccessProfileInfo {
            get {
                base.RaiseExceptionIfNecessary();
                return ((AccessProfileInfo[])(this.results[0]));
            }
        }
        public string Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((string)(this.results[1]));
            }
        }
    }
    
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="GetAccessProfileInfoList", WrapperNamespace="http://www.onvif.org/ver10/accesscontrol/wsdl", IsWrapped=true)]
    public partial class GetAccessProfileInfoListRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.onvif.org/ver10/accesscontrol/wsdl", Order=0)]
        public int Limit;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.onvif.org/ver10/accesscontrol/wsdl", Order=1)]
        public string StartReference;
        
        public GetAccessProfileInfoListRequest() {
        }
        
        public GetAccessProfileInfoListRequest(int Limit, string StartReference) {
            this.Limit = Limit;
            this.StartReference = StartReference;
        }
    }
    
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="GetAccessProfileInfoListResponse", WrapperNamespace="http://www.onvif.org/ver10/accesscontrol/wsdl", IsWrapped=true)]
    public partial class GetAccessProfileInfoListResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.onvif.org/ver10/accesscontrol/wsdl", Order=0)]
        public string NextStartReference;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.onvif.org/ver10/accesscontrol/wsdl", Order=1)]
        [System.Xml.Serialization.XmlElementAttribute("AccessProfileInfo")]
        public AccessProfileInfo[] AccessProfileInfo;
        
        public GetAccessProfileInfoListResponse() {
        }
        
        public GetAccessProfileInfoListResponse(string NextStartReference, AccessProfileInfo[] AccessProfileInfo) {
            this.NextStartReference = NextStartReference;
            this.AccessProfileInfo = AccessProfileInfo;
        }
    }
    
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="GetAccessProfileInfo", WrapperNamespace="http://www.onvif.org/ver10/accesscontrol/wsdl", IsWrapped=true)]
    public partial class GetAccessProfileInfoRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.onvif.org/ver10/accesscontrol/wsdl", Order=0)]
        [System.Xml.Serialization.XmlElementAttribute("Token")]
        public string[] Token;
        
        public GetAccessProfileInfoRequest() {
        }
        
        public GetAccessProfileInfoRequest(string[] Token) {
            this.Token = Token;
        }
    }
    
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="GetAccessProfileInfoResponse", WrapperNamespace="http://www.onvif.org/ver10/accesscontrol/wsdl", IsWrapped=true)]
    public partial class GetAccessProfileInfoResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.onvif.org/ver10/accesscontrol/wsdl", Order=0)]
        [System.Xml.Serialization.XmlElementAttribute("AccessProfileInfo")]
        public AccessProfileInfo[] AccessProfileInfo;
        
        public GetAccessProfileInfoResponse() {
        }
        
        public GetAccessProfileInfoResponse(AccessProfileInfo[] AccessProfileInfo) {
            this.AccessProfileInfo = AccessProfileInfo;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public partial class GetAccessProfileListCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;
        public GetAccessProfileListCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
            this.results = results;
        }
        public object AccessProfile {
            get {
                base.RaiseExceptionIfNecessary();
                return ((object)(this.results[0]));
            }
        }
        public string Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((string)(this.results[1]));
            }
        }
    }
    
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="GetAccessProfileList", WrapperNamespace="http://www.onvif.org/ver10/accesscontrol/wsdl", IsWrapped=true)]
    public partial class GetAccessProfileListRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.onvif.org/ver10/accesscontrol/wsdl", Order=0)]
        public int Limit;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.onvif.org/ver10/accesscontrol/wsdl", Order=1)]
        public string StartReference;
        
        public GetAccessProfileListRequest() {
        }
        
        public GetAccessProfileListRequest(int Limit, string StartReference) {
            this.Limit = Limit;
            this.StartReference = StartReference;
        }
    }
    
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="GetAccessProfileListResponse", WrapperNamespace="http://www.onvif.org/ver10/accesscontrol/wsdl", IsWrapped=true)]
    public partial class GetAccessProfileListResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.onvif.org/ver10/accesscontrol/wsdl", Order=0)]
        public string NextStartReference;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.onvif.org/ver10/accesscontrol/wsdl", Order=1)]
        [System.Xml.Serialization.XmlElementAttribute("AccessProfile")]
        public AccessProfile[] AccessProfile;
        
        public GetAccessProfileListResponse() {
        }
        
        public GetAccessProfileListResponse(string NextStartReference, AccessProfile[] AccessProfile) {
            this.NextStartReference = NextStartReference;
            this.AccessProfile = AccessProfile;
        }
    }
    
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="GetAccessProfile", WrapperNamespace="http://www.onvif.org/ver10/accesscontrol/wsdl", IsWrapped=true)]
    public partial class GetAccessProfileRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.onvif.org/ver10/accesscontrol/wsdl", Order=0)]
        [System.Xml.Serialization.XmlElementAttribute("Token")]
        public string[] Token;
        
        public GetAccessProfileRequest() {
        }
        
        public GetAccessProfileRequest(string[] Token) {
            this.Token = Token;
        }
    }
    
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="GetAccessProfileResponse", WrapperNamespace="http://www.onvif.org/ver10/accesscontrol/wsdl", IsWrapped=true)]
    public partial class GetAccessProfileResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.onvif.org/ver10/accesscontrol/wsdl", Order=0)]
        [System.Xml.Serialization.XmlElementAttribute("AccessProfile")]
        public AccessProfile[] AccessProfile;
        
        public GetAccessProfileResponse() {
        }
        
        public GetAccessProfileResponse(AccessProfile[] AccessProfile) {
            this.AccessProfile = AccessProfile;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public partial class GetAreaCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;
        public GetAreaCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
            this.results = results;
        }
        public Area[] Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((Area[])(this.results[0]));
            }
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public partial class GetAreaInfoCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;
        public GetAreaInfoCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
            this.results = results;
        }
        public AreaInfo[] Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((AreaInfo[])(this.results[0]));
            }
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public partial class GetAreaInfoListCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;
        public GetAreaInfoListCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
            this.results = results;
        }
        public AreaInfo[] AreaInfo {
            get {
                base.RaiseExceptionIfNecessary();
                return ((AreaInfo[])(this.results[0]));
            }
        }
        public string Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((string)(this.results[1]));
            }
        }
    }
    
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="GetAreaInfo", WrapperNamespace="http://www.onvif.org/ver10/accesscontrol/wsdl", IsWrapped=true)]
    public partial class GetAreaInfoRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.onvif.org/ver10/accesscontrol/wsdl", Order=0)]
        [System.Xml.Serialization.XmlElementAttribute("Token")]
        public string[] Token;
        
        public GetAreaInfoRequest() {
        }
        
        public GetAreaInfoRequest(string[] Token) {
            this.Token = Token;
        }
    }
    
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="GetAreaInfoResponse", WrapperNamespace="http://www.onvif.org/ver10/accesscontrol/wsdl", IsWrapped=true)]
    public partial class GetAreaInfoResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.onvif.org/ver10/accesscontrol/wsdl", Order=0)]
        [System.Xml.Serialization.XmlElementAttribute("AreaInfo")]
        public AreaInfo[] AreaInfo;
        
        public GetAreaInfoResponse() {
        }
        
        public GetAreaInfoResponse(AreaInfo[] AreaInfo) {
            this.AreaInfo = AreaInfo;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public partial class GetAreaListCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;
        public GetAreaListCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
            this.results = results;
        }
        public Area[] Area {
            get {
                base.RaiseExceptionIfNecessary();
                return ((Area[])(this.results[0]));
            }
        }
        public string Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((string)(this.results[1]));
            }
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public partial class GetAuthenticationProfileCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;
        public GetAuthenticationProfileCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
            this.results = results;
        }
        public AuthenticationProfile[] Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((AuthenticationProfile[])(this.results[0]));
            }
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public partial class GetAuthenticationProfileInfoCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;
        public GetAuthenticationProfileInfoCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
            this.results = results;
        }
        public AuthenticationProfileInfo[] Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((AuthenticationProfileInfo[])(this.results[0]));
            }
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public partial class GetAuthenticationProfileInfoListCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;
        public GetAuthenticationProfileInfoListCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
            this.results = results;
        }
        public object AuthenticationProfileInfo {
            get {
                base.RaiseExceptionIfNecessary();
                return ((object)(this.results[0]));
            }
        }
        public string Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((string)(this.results[1]));
            }
        }
    }
    
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="GetAuthenticationProfileInfoList", WrapperNamespace="http://www.onvif.org/ver10/accesscontrol/wsdl", IsWrapped=true)]
    public partial class GetAuthenticationProfileInfoListRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.onvif.org/ver10/accesscontrol/wsdl", Order=0)]
        public int Limit;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.onvif.org/ver10/accesscontrol/wsdl", Order=1)]
        public string StartReference;
        
        public GetAuthenticationProfileInfoListRequest() {
        }
        
        public GetAuthenticationProfileInfoListRequest(int Limit, string StartReference) {
            this.Limit = Limit;
            this.StartReference = StartReference;
        }
    }
    
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="GetAuthenticationProfileInfoListResponse", WrapperNamespace="http://www.onvif.org/ver10/accesscontrol/wsdl", IsWrapped=true)]
    public partial class GetAuthenticationProfileInfoListResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.onvif.org/ver10/accesscontrol/wsdl", Order=0)]
        public string NextStartReference;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.onvif.org/ver10/accesscontrol/wsdl", Order=1)]
        [System.Xml.Serialization.XmlElementAttribute("AuthenticationProfileInfo")]
        public AuthenticationProfileInfo[] AuthenticationProfileInfo;
        
        public GetAuthenticationProfileInfoListResponse() {
        }
        
        public GetAuthenticationProfileInfoListResponse(string NextStartReference, AuthenticationProfileInfo[] AuthenticationProfileInfo) {
            this.NextStartReference = NextStartReference;
            this.AuthenticationProfileInfo = AuthenticationProfileInfo;
        }
    }
    
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="GetAuthenticationProfileInfo", WrapperNamespace="http://www.onvif.org/ver10/accesscontrol/wsdl", IsWrapped=true)]
    public partial class GetAuthenticationProfileInfoRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.onvif.org/ver10/accesscontrol/wsdl", Order=0)]
        [System.Xml.Serialization.XmlElementAttribute("Token")]
        public string[] Token;
        
        public GetAuthenticationProfileInfoRequest() {
        }
        
        public GetAuthenticationProfileInfoRequest(string[] Token) {
            this.Token = Token;
        }
    }
    
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="GetAuthenticationProfileInfoResponse", WrapperNamespace="http://www.onvif.org/ver10/accesscontrol/wsdl", IsWrapped=true)]
    public partial class GetAuthenticationProfileInfoResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.onvif.org/ver10/accesscontrol/wsdl", Order=0)]
        [System.Xml.Serialization.XmlElementAttribute("AuthenticationProfileInfo")]
        public AuthenticationProfileInfo[] AuthenticationProfileInfo;
        
        public GetAuthenticationProfileInfoResponse() {
        }
        
        public GetAuthenticationProfileInfoResponse(AuthenticationProfileInfo[] AuthenticationProfileInfo) {
            this.AuthenticationProfileInfo = AuthenticationProfileInfo;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public partial class GetAuthenticationProfileListCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;
        public GetAuthenticationProfileListCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
            this.results = results;
        }
        public AuthenticationProfile[] AuthenticationProfile {
            get {
                base.RaiseExceptionIfNecessary();
                return ((AuthenticationProfile[])(this.results[0]));
            }
        }
        public string Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((string)(this.results[1]));
            }
        }
    }
    
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="GetAuthenticationProfileList", WrapperNamespace="http://www.onvif.org/ver10/accesscontrol/wsdl", IsWrapped=true)]
    public partial class GetAuthenticationProfileListRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.onvif.org/ver10/accesscontrol/wsdl", Order=0)]
        public int Limit;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.onvif.org/ver10/accesscontrol/wsdl", Order=1)]
        public string StartReference;
        
        public GetAuthenticationProfileListRequest() {
        }
        
        public GetAuthenticationProfileListRequest(int Limit, string StartReference) {
            this.Limit = Limit;
            this.StartReference = StartReference;
        }
    }
    
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="GetAuthenticationProfileListResponse", WrapperNamespace="http://www.onvif.org/ver10/accesscontrol/wsdl", IsWrapped=true)]
    public partial class GetAuthenticationProfileListResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.onvif.org/ver10/accesscontrol/wsdl", Order=0)]
        public string NextStartReference;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.onvif.org/ver10/accesscontrol/wsdl", Order=1)]
        [System.Xml.Serialization.XmlElementAttribute("AuthenticationProfile")]
        public AuthenticationProfile[] AuthenticationProfile;
        
        public GetAuthenticationProfileListResponse() {
        }
        
        public GetAuthenticationProfileListResponse(string NextStartReference, AuthenticationProfile[] AuthenticationProfile) {
            this.NextStartReference = NextStartReference;
            this.AuthenticationProfile = AuthenticationProfile;
        }
    }
    
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="GetAuthenticationProfile", WrapperNamespace="http://www.onvif.org/ver10/accesscontrol/wsdl", IsWrapped=true)]
    public partial class GetAuthenticationProfileRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.onvif.org/ver10/accesscontrol/wsdl", Order=0)]
        [System.Xml.Serialization.XmlElementAttribute("Token")]
        public string[] Token;
        
        public GetAuthenticationProfileRequest() {
        }
        
        public GetAuthenticationProfileRequest(string[] Token) {
            this.Token = Token;
        }
    }
    
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="GetAuthenticationProfileResponse", WrapperNamespace="http://www.onvif.org/ver10/accesscontrol/wsdl", IsWrapped=true)]
    public partial class GetAuthenticationProfileResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.onvif.org/ver10/accesscontrol/wsdl", Order=0)]
        [System.Xml.Serialization.XmlElementAttribute("AuthenticationProfile")]
        public AuthenticationProfile[] AuthenticationProfile;
        
        public GetAuthenticationProfileResponse() {
        }
        
        public GetAuthenticationProfileResponse(AuthenticationProfile[] AuthenticationProfile) {
            this.AuthenticationProfile = AuthenticationProfile;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public partial class GetCredentialCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;
        public GetCredentialCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
            this.results = results;
        }
        public Credential[] Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((Credential[])(this.results[0]));
            }
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public partial class GetCredentialInfoCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;
        public GetCredentialInfoCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
            this.results = results;
        }
        public CredentialInfo[] Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((CredentialInfo[])(this.results[0]));
            }
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public partial class GetCredentialInfoListCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;
        public GetCredentialInfoListCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
            this.results = results;
        }
        public CredentialInfo[] _CredentialInfo {
            get {
                base.RaiseExceptionIfNecessary();
                return ((CredentialInfo[])(this.results[0]));
            }
        }
        public string Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((string)(this.results[1]));
            }
        }
    }
    
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="GetCredentialInfoList", WrapperNamespace="http://www.onvif.org/ver10/accesscontrol/wsdl", IsWrapped=true)]
    public partial class GetCredentialInfoListRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.onvif.org/ver10/accesscontrol/wsdl", Order=0)]
        public int Limit;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.onvif.org/ver10/accesscontrol/wsdl", Order=1)]
        public string StartReference;
        
        public GetCredentialInfoListRequest() {
        }
        
        public GetCredentialInfoListRequest(int Limit, string StartReference) {
            this.Limit = Limit;
            this.StartReference = StartReference;
        }
    }
    
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="GetCredentialInfoListResponse", WrapperNamespace="http://www.onvif.org/ver10/accesscontrol/wsdl", IsWrapped=true)]
    public partial class GetCredentialInfoListResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.onvif.org/ver10/accesscontrol/wsdl", Order=0)]
        public string NextStartReference;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.onvif.org/ver10/accesscontrol/wsdl", Order=1)]
        [System.Xml.Serialization.XmlElementAttribute("CredentialInfo")]
        public CredentialInfo[] CredentialInfo;
        
        public GetCredentialInfoListResponse() {
        }
        
        public GetCredentialInfoListResponse(string NextStartReference, CredentialInfo[] CredentialInfo) {
            this.NextStartReference = NextStartReference;
            this.CredentialInfo = CredentialInfo;
        }
    }
    
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="GetCredentialInfo", WrapperNamespace="http://www.onvif.org/ver10/accesscontrol/wsdl", IsWrapped=true)]
    public partial class GetCredentialInfoRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.onvif.org/ver10/accesscontrol/wsdl", Order=0)]
        [System.Xml.Serialization.XmlElementAttribute("Token")]
        public string[] Token;
        
        public GetCredentialInfoRequest() {
        }
        
        public GetCredentialInfoRequest(string[] Token) {
            this.Token = Token;
        }
    }
    
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="GetCredentialInfoResponse", WrapperNamespace="http://www.onvif.org/ver10/accesscontrol/wsdl", IsWrapped=true)]
    public partial class GetCredentialInfoResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.onvif.org/ver10/accesscontrol/wsdl", Order=0)]
        [System.Xml.Serialization.XmlElementAttribute("CredentialInfo")]
        public CredentialInfo[] CredentialInfo;
        
        public GetCredentialInfoResponse() {
        }
        
        public GetCredentialInfoResponse(CredentialInfo[] CredentialInfo) {
            this.CredentialInfo = CredentialInfo;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public partial class GetCredentialListCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;
        public GetCredentialListCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
            this.results = results;
        }
        public Credential[] _Credential {
            get {
                base.RaiseExceptionIfNecessary();
                return ((Credential[])(this.results[0]));
            }
        }
        public string Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((string)(this.results[1]));
            }
        }
    }
    
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="GetCredentialList", WrapperNamespace="http://www.onvif.org/ver10/accesscontrol/wsdl", IsWrapped=true)]
    public partial class GetCredentialListRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.onvif.org/ver10/accesscontrol/wsdl", Order=0)]
        public int Limit;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.onvif.org/ver10/accesscontrol/wsdl", Order=1)]
        public string StartReference;
        
        public GetCredentialListRequest() {
        }
        
        public GetCredentialListRequest(int Limit, string StartReference) {
            this.Limit = Limit;
            this.StartReference = StartReference;
        }
    }
    
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="GetCredentialListResponse", WrapperNamespace="http://www.onvif.org/ver10/accesscontrol/wsdl", IsWrapped=true)]
    public partial class GetCredentialListResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.onvif.org/ver10/accesscontrol/wsdl", Order=0)]
        public string NextStartReference;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.onvif.org/ver10/accesscontrol/wsdl", Order=1)]
        [System.Xml.Serialization.XmlElementAttribute("Credential")]
        public Credential[] Credential;
        
        public GetCredentialListResponse() {
        }
        
        public GetCredentialListResponse(string NextStartReference, Credential[] Credential) {
            this.NextStartReference = NextStartReference;
            this.Credential = Credential;
        }
    }
    
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="GetCredential", WrapperNamespace="http://www.onvif.org/ver10/accesscontrol/wsdl", IsWrapped=true)]
    public partial class GetCredentialRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.onvif.org/ver10/accesscontrol/wsdl", Order=0)]
        [System.Xml.Serialization.XmlElementAttribute("Token")]
        public string[] Token;
        
        public GetCredentialRequest() {
        }
        
        public GetCredentialRequest(string[] Token) {
            this.Token = Token;
        }
    }
    
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="GetCredentialResponse", WrapperNamespace="http://www.onvif.org/ver10/accesscontrol/wsdl", IsWrapped=true)]
    public partial class GetCredentialResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.onvif.org/ver10/accesscontrol/wsdl", Order=0)]
        [System.Xml.Serialization.XmlElementAttribute("Credential")]
        public Credential[] Credential;
        
        public GetCredentialResponse() {
        }
        
        public GetCredentialResponse(Credential[] Credential) {
            this.Credential = Credential;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public partial class GetDoorConfigurationCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;
        public GetDoorConfigurationCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
            this.results = results;
        }
        public DoorConfiguration[] Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((DoorConfiguration[])(this.results[0]));
            }
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public partial class GetDoorConfigurationInfoCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;
        public GetDoorConfigurationInfoCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
            this.results = results;
        }
        public ConfigurationInfo[] Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((ConfigurationInfo[])(this.results[0]));
            }
        }
    }
    
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="GetDoorConfigurationInfo", WrapperNamespace="http://www.axis.com/vapix/ws/DoorControl", IsWrapped=true)]
    public partial class GetDoorConfigurationInfoRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.axis.com/vapix/ws/DoorControl", Order=0)]
        public string Token;
        
        public GetDoorConfigurationInfoRequest() {
        }
        
        public GetDoorConfigurationInfoRequest(string Token) {
            this.Token = Token;
        }
    }
    
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="GetDoorConfigurationInfoResponse", WrapperNamespace="http://www.axis.com/vapix/ws/DoorControl", IsWrapped=true)]
    public partial class GetDoorConfigurationInfoResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.axis.com/vapix/ws/DoorControl", Order=0)]
        [System.Xml.Serialization.XmlElementAttribute("ConfigurationInfo")]
        public ConfigurationInfo[] ConfigurationInfo;
        
        public GetDoorConfigurationInfoResponse() {
        }
        
        public GetDoorConfigurationInfoResponse(ConfigurationInfo[] ConfigurationInfo) {
            this.ConfigurationInfo = ConfigurationInfo;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public partial class GetDoorConfigurationListCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;
        public GetDoorConfigurationListCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
            this.results = results;
        }
        public DoorConfiguration[] DoorConfiguration {
            get {
                base.RaiseExceptionIfNecessary();
                return ((DoorConfiguration[])(this.results[0]));
            }
        }
        public string Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((string)(this.results[1]));
            }
        }
    }
    
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="GetDoorConfigurationList", WrapperNamespace="http://www.axis.com/vapix/ws/DoorControl", IsWrapped=true)]
    public partial class GetDoorConfigurationListRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.axis.com/vapix/ws/DoorControl", Order=0)]
        public int Limit;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.axis.com/vapix/ws/DoorControl", Order=1)]
        public string StartReference;
        
        public GetDoorConfigurationListRequest() {
        }
        
        public GetDoorConfigurationListRequest(int Limit, string StartReference) {
            this.Limit = Limit;
            this.StartReference = StartReference;
        }
    }
    
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="GetDoorConfigurationListResponse", WrapperNamespace="http://www.axis.com/vapix/ws/DoorControl", IsWrapped=true)]
    public partial class GetDoorConfigurationListResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.axis.com/vapix/ws/DoorControl", Order=0)]
        public string NextStartReference;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.axis.com/vapix/ws/DoorControl", Order=1)]
        [System.Xml.Serialization.XmlElementAttribute("DoorConfiguration")]
        public DoorConfiguration[] DoorConfiguration;
        
        public GetDoorConfigurationListResponse() {
        }
        
        public GetDoorConfigurationListResponse(string NextStartReference, DoorConfiguration[] DoorConfiguration) {
            this.NextStartReference = NextStartReference;
            this.DoorConfiguration = DoorConfiguration;
        }
    }
    
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="GetDoorConfiguration", WrapperNamespace="http://www.axis.com/vapix/ws/DoorControl", IsWrapped=true)]
    public partial class GetDoorConfigurationRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.axis.com/vapix/ws/DoorControl", Order=0)]
        [System.Xml.Serialization.XmlElementAttribute("Token")]
        public string[] Token;
        
        public GetDoorConfigurationRequest() {
        }
        
        public GetDoorConfigurationRequest(string[] Token) {
            this.Token = Token;
        }
    }
    
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="GetDoorConfigurationResponse", WrapperNamespace="http://www.axis.com/vapix/ws/DoorControl", IsWrapped=true)]
    public partial class GetDoorConfigurationResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.axis.com/vapix/ws/DoorControl", Order=0)]
        [System.Xml.Serialization.XmlElementAttribute("DoorConfiguration")]
        public DoorConfiguration[] DoorConfiguration;
        
        public GetDoorConfigurationResponse() {
        }
        
        public GetDoorConfigurationResponse(DoorConfiguration[] DoorConfiguration) {
            this.DoorConfiguration = DoorConfiguration;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public partial class GetDoorScheduleConfigurationCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;
        public GetDoorScheduleConfigurationCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
            this.results = results;
        }
        public DoorScheduleConfiguration[] Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((DoorScheduleConfiguration[])(this.results[0]));
            }
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public partial class GetDoorScheduleConfigurationListCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;
        public GetDoorScheduleConfigurationListCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
            this.results = results;
        }
        public DoorScheduleConfiguration[] DoorScheduleConfiguration {
            get {
                base.RaiseExceptionIfNecessary();
                return ((DoorScheduleConfiguration[])(this.results[0]));
            }
        }
        public string Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((string)(this.results[1]));
            }
        }
    }
    
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="GetDoorScheduleConfigurationList", WrapperNamespace="http://www.axis.com/vapix/ws/DoorControl", IsWrapped=true)]
    public partial class GetDoorScheduleConfigurationListRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.axis.com/vapix/ws/DoorControl", Order=0)]
        public int Limit;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.axis.com/vapix/ws/DoorControl", Order=1)]
        public string StartReference;
        
        public GetDoorScheduleConfigurationListRequest() {
        }
        
        public GetDoorScheduleConfigurationListRequest(int Limit, string StartReference) {
            this.Limit = Limit;
            this.StartReference = StartReference;
        }
    }
    
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="GetDoorScheduleConfigurationListResponse", WrapperNamespace="http://www.axis.com/vapix/ws/DoorControl", IsWrapped=true)]
    public partial class GetDoorScheduleConfigurationListResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.axis.com/vapix/ws/DoorControl", Order=0)]
        public string NextStartReference;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.axis.com/vapix/ws/DoorControl", Order=1)]
        [System.Xml.Serialization.XmlElementAttribute("DoorScheduleConfiguration")]
        public DoorScheduleConfiguration[] DoorScheduleConfiguration;
        
        public GetDoorScheduleConfigurationListResponse() {
        }
        
        public GetDoorScheduleConfigurationListResponse(string NextStartReference, DoorScheduleConfiguration[] DoorScheduleConfiguration) {
            this.NextStartReference = NextStartReference;
            this.DoorScheduleConfiguration = DoorScheduleConfiguration;
        }
    }
    
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="GetDoorScheduleConfiguration", WrapperNamespace="http://www.axis.com/vapix/ws/DoorControl", IsWrapped=true)]
    public partial class GetDoorScheduleConfigurationRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.axis.com/vapix/ws/DoorControl", Order=0)]
        [System.Xml.Serialization.XmlElementAttribute("Token")]
        public string[] Token;
        
        public GetDoorScheduleConfigurationRequest() {
        }
        
        public GetDoorScheduleConfigurationRequest(string[] Token) {
            this.Token = Token;
        }
    }
    
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="GetDoorScheduleConfigurationResponse", WrapperNamespace="http://www.axis.com/vapix/ws/DoorControl", IsWrapped=true)]
    public partial class GetDoorScheduleConfigurationResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.axis.com/vapix/ws/DoorControl", Order=0)]
        [System.Xml.Serialization.XmlElementAttribute("DoorScheduleConfiguration")]
        public DoorScheduleConfiguration[] DoorScheduleConfiguration;
        
        public GetDoorScheduleConfigurationResponse() {
        }
        
        public GetDoorScheduleConfigurationResponse(DoorScheduleConfiguration[] DoorScheduleConfiguration) {
            this.DoorScheduleConfiguration = DoorScheduleConfiguration;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public partial class GetIdMatchOperatorsCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;
        public GetIdMatchOperatorsCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
            this.results = results;
        }
        public IdMatchOperator[] Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((IdMatchOperator[])(this.results[0]));
            }
        }
    }
    
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="GetIdMatchOperators", WrapperNamespace="http://www.onvif.org/ver10/accesscontrol/wsdl", IsWrapped=true)]
    public partial class GetIdMatchOperatorsRequest {
        
        public GetIdMatchOperatorsRequest() {
        }
    }
    
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="GetIdMatchOperatorsResponse", WrapperNamespace="http://www.onvif.org/ver10/accesscontrol/wsdl", IsWrapped=true)]
    public partial class GetIdMatchOperatorsResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.onvif.org/ver10/accesscontrol/wsdl", Order=0)]
        [System.Xml.Serialization.XmlElementAttribute("IdMatchOperator")]
        public IdMatchOperator[] IdMatchOperator;
        
        public GetIdMatchOperatorsResponse() {
        }
        
        public GetIdMatchOperatorsResponse(IdMatchOperator[] IdMatchOperator) {
            this.IdMatchOperator = IdMatchOperator;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public partial class GetPeerListCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;
        public GetPeerListCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
            this.results = results;
        }
        public object Peer {
            get {
                base.RaiseExceptionIfNecessary();
                return ((object)(this.results[0]));
            }
        }
        public Peer Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((Peer)(this.results[1]));
            }
        }
    }
    
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="GetPeerList", WrapperNamespace="http://www.axis.com/vapix/ws/connection", IsWrapped=true)]
    public partial class GetPeerListRequest {
        
        public GetPeerListRequest() {
        }
    }
    
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="GetPeerListResponse", WrapperNamespace="http://www.axis.com/vapix/ws/connection", IsWrapped=true)]
    public partial class GetPeerListResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.axis.com/vapix/ws/connection", Order=0)]
        public Peer Self;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.axis.com/vapix/ws/connection", Order=1)]
        [System.Xml.Serialization.XmlElementAttribute("Peer")]
        public Peer[] Peer;
        
        public GetPeerListResponse() {
        }
        
        public GetPeerListResponse(Peer Self, Peer[] Peer) {
            this.Self = Self;
            this.Peer = Peer;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public partial class GetRuleOperatorsCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;
        public GetRuleOperatorsCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
            this.results = results;
        }
        public RuleOperator[] Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((RuleOperator[])(this.results[0]));
            }
        }
    }
    
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="GetRuleOperators", WrapperNamespace="http://www.onvif.org/ver10/accesscontrol/wsdl", IsWrapped=true)]
    public partial class GetRuleOperatorsRequest {
        
        public GetRuleOperatorsRequest() {
        }
    }
    
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="GetRuleOperatorsResponse", WrapperNamespace="http://www.onvif.org/ver10/accesscontrol/wsdl", IsWrapped=true)]
    public partial class GetRuleOperatorsResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.onvif.org/ver10/accesscontrol/wsdl", Order=0)]
        [System.Xml.Serialization.XmlElementAttribute("RuleOperator")]
        public RuleOperator[] RuleOperator;
        
        public GetRuleOperatorsResponse() {
        }
        
        public GetRuleOperatorsResponse(RuleOperator[] RuleOperator) {
            this.RuleOperator = RuleOperator;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public partial class GetServiceCapabilitiesCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;
        public GetServiceCapabilitiesCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
            this.results = results;
        }
        public ServiceCapabilities Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((ServiceCapabilities)(this.results[0]));
            }
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public partial class GetStandAloneModeCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;
        public GetStandAloneModeCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
            this.results = results;
        }
        public bool Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((bool)(this.results[0]));
            }
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public partial class GetStandardAttributeListCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;
        public GetStandardAttributeListCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
            this.results = results;
        }
        public Attribute[] Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((Attribute[])(this.results[0]));
            }
        }
    }
    
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="GetStandardAttributeList", WrapperNamespace="http://www.onvif.org/ver10/accesscontrol/wsdl", IsWrapped=true)]
    public partial class GetStandardAttributeListRequest {
        
        public GetStandardAttributeListRequest() {
        }
    }
    
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="GetStandardAttributeListResponse", WrapperNamespace="http://www.onvif.org/ver10/accesscontrol/wsdl", IsWrapped=true)]
    public partial class GetStandardAttributeListResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.onvif.org/ver10/accesscontrol/wsdl", Order=0)]
        [System.Xml.Serialization.XmlElementAttribute("Attribute")]
        public Attribute[] Attribute;
        
        public GetStandardAttributeListResponse() {
        }
        
        public GetStandardAttributeListResponse(Attribute[] Attribute) {
            this.Attribute = Attribute;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public partial class GetVendorAttributeListCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;
        public GetVendorAttributeListCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
            this.results = results;
        }
        public Attribute[] Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((Attribute[])(this.results[0]));
            }
        }
    }
    
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="GetVendorAttributeList", WrapperNamespace="http://www.onvif.org/ver10/accesscontrol/wsdl", IsWrapped=true)]
    public partial class GetVendorAttributeListRequest {
        
        public GetVendorAttributeListRequest() {
        }
    }
    
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="GetVendorAttributeListResponse", WrapperNamespace="http://www.onvif.org/ver10/accesscontrol/wsdl", IsWrapped=true)]
    public partial class GetVendorAttributeListResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.onvif.org/ver10/accesscontrol/wsdl", Order=0)]
        [System.Xml.Serialization.XmlElementAttribute("Attribute")]
        public Attribute[] Attribute;
        
        public GetVendorAttributeListResponse() {
        }
        
        public GetVendorAttributeListResponse(Attribute[] Attribute) {
            this.Attribute = Attribute;
        }
    }
    
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="RemoveAccessController", WrapperNamespace="http://www.onvif.org/ver10/accesscontrol/wsdl", IsWrapped=true)]
    public partial class RemoveAccessControllerRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.onvif.org/ver10/accesscontrol/wsdl", Order=0)]
        [System.Xml.Serialization.XmlElementAttribute("Token")]
        public string[] Token;
        
        public RemoveAccessControllerRequest() {
        }
        
        public RemoveAccessControllerRequest(string[] Token) {
            this.Token = Token;
        }
    }
    
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="RemoveAccessControllerResponse", WrapperNamespace="http://www.onvif.org/ver10/accesscontrol/wsdl", IsWrapped=true)]
    public partial class RemoveAccessControllerResponse {
        
        public RemoveAccessControllerResponse() {
        }
    }
    
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="RemoveAccessPoint", WrapperNamespace="http://www.onvif.org/ver10/accesscontrol/wsdl", IsWrapped=true)]
    public partial class RemoveAccessPointRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.onvif.org/ver10/accesscontrol/wsdl", Order=0)]
        [System.Xml.Serialization.XmlElementAttribute("Token")]
        public string[] Token;
        
        public RemoveAccessPointRequest() {
        }
        
        public RemoveAccessPointRequest(string[] Token) {
            this.Token = Token;
        }
    }
    
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="RemoveAccessPointResponse", WrapperNamespace="http://www.onvif.org/ver10/accesscontrol/wsdl", IsWrapped=true)]
    public partial class RemoveAccessPointResponse {
        
        public RemoveAccessPointResponse() {
        }
    }
    
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="RemoveAccessProfile", WrapperNamespace="http://www.onvif.org/ver10/accesscontrol/wsdl", IsWrapped=true)]
    public partial class RemoveAccessProfileRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.onvif.org/ver10/accesscontrol/wsdl", Order=0)]
        [System.Xml.Serialization.XmlElementAttribute("Token")]
        public string[] Token;
        
        public RemoveAccessProfileRequest() {
        }
        
        public RemoveAccessProfileRequest(string[] Token) {
            this.Token = Token;
        }
    }
    
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="RemoveAccessProfileResponse", WrapperNamespace="http://www.onvif.org/ver10/accesscontrol/wsdl", IsWrapped=true)]
    public partial class RemoveAccessProfileResponse {
        
        public RemoveAccessProfileResponse() {
        }
    }
    
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="RemoveAreaResponse", WrapperNamespace="http://www.onvif.org/ver10/accesscontrol/wsdl", IsWrapped=true)]
    public partial class RemoveAreaResponse {
        
        public RemoveAreaResponse() {
        }
    }
    
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="RemoveAuthenticationProfile", WrapperNamespace="http://www.onvif.org/ver10/accesscontrol/wsdl", IsWrapped=true)]
    public partial class RemoveAuthenticationProfileRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.onvif.org/ver10/accesscontrol/wsdl", Order=0)]
        [System.Xml.Serialization.XmlElementAttribute("Token")]
        public string[] Token;
        
        public RemoveAuthenticationProfileRequest() {
        }
        
        public RemoveAuthenticationProfileRequest(string[] Token) {
            this.Token = Token;
        }
    }
    
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="RemoveAuthenticationProfileResponse", WrapperNamespace="http://www.onvif.org/ver10/accesscontrol/wsdl", IsWrapped=true)]
    public partial class RemoveAuthenticationProfileResponse {
        
        public RemoveAuthenticationProfileResponse() {
        }
    }
    
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="RemoveCredential", WrapperNamespace="http://www.onvif.org/ver10/accesscontrol/wsdl", IsWrapped=true)]
    public partial class RemoveCredentialRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.onvif.org/ver10/accesscontrol/wsdl", Order=0)]
        [System.Xml.Serialization.XmlElementAttribute("Token")]
        public string[] Token;
        
        public RemoveCredentialRequest() {
        }
        
        public RemoveCredentialRequest(string[] Token) {
            this.Token = Token;
        }
    }
    
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="RemoveCredentialResponse", WrapperNamespace="http://www.onvif.org/ver10/accesscontrol/wsdl", IsWrapped=true)]
    public partial class RemoveCredentialResponse {
        
        public RemoveCredentialResponse() {
        }
    }
    
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="RemoveDoorConfiguration", WrapperNamespace="http://www.axis.com/vapix/ws/DoorControl", IsWrapped=true)]
    public partial class RemoveDoorConfigurationRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.axis.com/vapix/ws/DoorControl", Order=0)]
        [System.Xml.Serialization.XmlElementAttribute("Token")]
        public string[] Token;
        
        public RemoveDoorConfigurationRequest() {
        }
        
        public RemoveDoorConfigurationRequest(string[] Token) {
            this.Token = Token;
        }
    }
    
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="RemoveDoorConfigurationResponse", WrapperNamespace="http://www.axis.com/vapix/ws/DoorControl", IsWrapped=true)]
    public partial class RemoveDoorConfigurationResponse {
        
        public RemoveDoorConfigurationResponse() {
        }
    }
    
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="RemoveDoorScheduleConfiguration", WrapperNamespace="http://www.axis.com/vapix/ws/DoorControl", IsWrapped=true)]
    public partial class RemoveDoorScheduleConfigurationRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.axis.com/vapix/ws/DoorControl", Order=0)]
        [System.Xml.Serialization.XmlElementAttribute("Token")]
        public string[] Token;
        
        public RemoveDoorScheduleConfigurationRequest() {
        }
        
        public RemoveDoorScheduleConfigurationRequest(string[] Token) {
            this.Token = Token;
        }
    }
    
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="RemoveDoorScheduleConfigurationResponse", WrapperNamespace="http://www.axis.com/vapix/ws/DoorControl", IsWrapped=true)]
    public partial class RemoveDoorScheduleConfigurationResponse {
        
        public RemoveDoorScheduleConfigurationResponse() {
        }
    }
    
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="RemovePeers", WrapperNamespace="http://www.axis.com/vapix/ws/connection", IsWrapped=true)]
    public partial class RemovePeersRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.axis.com/vapix/ws/connection", Order=0)]
        [System.Xml.Serialization.XmlElementAttribute("Peer")]
        public PeerInfo[] Peer;
        
        public RemovePeersRequest() {
        }
        
        public RemovePeersRequest(PeerInfo[] Peer) {
            this.Peer = Peer;
        }
    }
    
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="RemovePeersResponse", WrapperNamespace="http://www.axis.com/vapix/ws/connection", IsWrapped=true)]
    public partial class RemovePeersResponse {
        
        public RemovePeersResponse() {
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public partial class RequestAccessCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;
        public RequestAccessCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
            this.results = results;
        }
        public string Reason {
            get {
                base.RaiseExceptionIfNecessary();
                return ((string)(this.results[0]));
            }
        }
        public bool Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((bool)(this.results[1]));
            }
        }
    }
    
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="RequestAccess", WrapperNamespace="http://www.onvif.org/ver10/accesscontrol/wsdl", IsWrapped=true)]
    public partial class RequestAccessRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.onvif.org/ver10/accesscontrol/wsdl", Order=0)]
        public string Token;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.onvif.org/ver10/accesscontrol/wsdl", Order=1)]
        [System.Xml.Serialization.XmlElementAttribute("IdData")]
        public IdData[] IdData;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.onvif.org/ver10/accesscontrol/wsdl", Order=2)]
        public string SourceToken;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.onvif.org/ver10/accesscontrol/wsdl", Order=3)]
        public string TargetToken;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.onvif.org/ver10/accesscontrol/wsdl", Order=4)]
        public string Action;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.onvif.org/ver10/accesscontrol/wsdl", Order=5)]
        [System.Xml.Serialization.XmlElementAttribute("Environment")]
        public NameValue[] Environment;
        
        public RequestAccessRequest() {
        }
        
        public RequestAccessRequest(string Token, IdData[] IdData, string SourceToken, string TargetToken, string Action, NameValue[] Environment) {
            this.Token = Token;
            this.IdData = IdData;
            this.SourceToken = SourceToken;
            this.TargetToken = TargetToken;
            this.Action = Action;
            this.Environment = Environment;
        }
    }
    
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="RequestAccessResponse", WrapperNamespace="http://www.onvif.org/ver10/accesscontrol/wsdl", IsWrapped=true)]
    public partial class RequestAccessResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.onvif.org/ver10/accesscontrol/wsdl", Order=0)]
        public bool AccessGranted;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.onvif.org/ver10/accesscontrol/wsdl", Order=1)]
        public string Reason;
        
        public RequestAccessResponse() {
        }
        
        public RequestAccessResponse(bool AccessGranted, string Reason) {
            this.AccessGranted = AccessGranted;
            this.Reason = Reason;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public partial class SetAccessControllerCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;
        public SetAccessControllerCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
            this.results = results;
        }
        public string[] Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((string[])(this.results[0]));
            }
        }
    }
    
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="SetAccessControllerResponse", WrapperNamespace="http://www.onvif.org/ver10/accesscontrol/wsdl", IsWrapped=true)]
    public partial class SetAccessControllerResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.onvif.org/ver10/accesscontrol/wsdl", Order=0)]
        [System.Xml.Serialization.XmlElementAttribute("Token")]
        public string[] Token;
        
        public SetAccessControllerResponse() {
        }
        
        public SetAccessControllerResponse(string[] Token) {
            this.Token = Token;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public partial class SetAccessPointCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;
        public SetAccessPointCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
            this.results = results;
        }
        public string[] Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((string[])(this.results[0]));
            }
        }
    }
    
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="SetAccessPoint", WrapperNamespace="http://www.onvif.org/ver10/accesscontrol/wsdl", IsWrapped=true)]
    public partial class SetAccessPointRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.onvif.org/ver10/accesscontrol/wsdl", Order=0)]
        [System.Xml.Serialization.XmlElementAttribute("AccessPoint")]
        public AccessPoint[] AccessPoint;
        
        public SetAccessPointRequest() {
        }
        
        public SetAccessPointRequest(AccessPoint[] AccessPoint) {
            this.AccessPoint = AccessPoint;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public partial class SetAccessProfileCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;
        public SetAccessProfileCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
            this.results = results;
        }
        public string[] Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((string[])(this.results[0]));
            }
        }
    }
    
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="SetAccessProfile", WrapperNamespace="http://www.onvif.org/ver10/accesscontrol/wsdl", IsWrapped=true)]
    public partial class SetAccessProfileRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.onvif.org/ver10/accesscontrol/wsdl", Order=0)]
        [System.Xml.Serialization.XmlElementAttribute("AccessProfile")]
        public AccessProfile[] AccessProfile;
        
        public SetAccessProfileRequest() {
        }
        
        public SetAccessProfileRequest(AccessProfile[] AccessProfile) {
            this.AccessProfile = AccessProfile;
        }
    }
    
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="SetAccessProfileResponse", WrapperNamespace="http://www.onvif.org/ver10/accesscontrol/wsdl", IsWrapped=true)]
    public partial class SetAccessProfileResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.onvif.org/ver10/accesscontrol/wsdl", Order=0)]
        [System.Xml.Serialization.XmlElementAttribute("Token")]
        public string[] Token;
        
        public SetAccessProfileResponse() {
        }
        
        public SetAccessProfileResponse(string[] Token) {
            this.Token = Token;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public partial class SetAreaCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;
        public SetAreaCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
            this.results = results;
        }
        public string[] Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((string[])(this.results[0]));
            }
        }
    }
    
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="SetArea", WrapperNamespace="http://www.onvif.org/ver10/accesscontrol/wsdl", IsWrapped=true)]
    public partial class SetAreaRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.onvif.org/ver10/accesscontrol/wsdl", Order=0)]
        [System.Xml.Serialization.XmlElementAttribute("Area")]
        public Area[] Area;
        
        public SetAreaRequest() {
        }
        
        public SetAreaRequest(Area[] Area) {
            this.Area = Area;
        }
    }
    
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="SetAreaResponse", WrapperNamespace="http://www.onvif.org/ver10/accesscontrol/wsdl", IsWrapped=true)]
    public partial class SetAreaResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.onvif.org/ver10/accesscontrol/wsdl", Order=0)]
        [System.Xml.Serialization.XmlElementAttribute("Token")]
        public string[] Token;
        
        public SetAreaResponse() {
        }
        
        public SetAreaResponse(string[] Token) {
            this.Token = Token;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public partial class SetAuthenticationProfileCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;
        public SetAuthenticationProfileCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
            this.results = results;
        }
        public string[] Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((string[])(this.results[0]));
            }
        }
    }
    
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="SetAuthenticationProfile", WrapperNamespace="http://www.onvif.org/ver10/accesscontrol/wsdl", IsWrapped=true)]
    public partial class SetAuthenticationProfileRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.onvif.org/ver10/accesscontrol/wsdl", Order=0)]
        [System.Xml.Serialization.XmlElementAttribute("AuthenticationProfile")]
        public AuthenticationProfile[] AuthenticationProfile;
        
        public SetAuthenticationProfileRequest() {
        }
        
        public SetAuthenticationProfileRequest(AuthenticationProfile[] AuthenticationProfile) {
            this.AuthenticationProfile = AuthenticationProfile;
        }
    }
    
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="SetAuthenticationProfileResponse", WrapperNamespace="http://www.onvif.org/ver10/accesscontrol/wsdl", IsWrapped=true)]
    public partial class SetAuthenticationProfileResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.onvif.org/ver10/accesscontrol/wsdl", Order=0)]
        [System.Xml.Serialization.XmlElementAttribute("Token")]
        public string[] Token;
        
        public SetAuthenticationProfileResponse() {
        }
        
        public SetAuthenticationProfileResponse(string[] Token) {
            this.Token = Token;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public partial class SetCredentialCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;
        public SetCredentialCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
            this.results = results;
        }
        public string[] Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((string[])(this.results[0]));
            }
        }
    }
    
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="SetCredential", WrapperNamespace="http://www.onvif.org/ver10/accesscontrol/wsdl", IsWrapped=true)]
    public partial class SetCredentialRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.onvif.org/ver10/accesscontrol/wsdl", Order=0)]
        [System.Xml.Serialization.XmlElementAttribute("Credential")]
        public Credential[] Credential;
        
        public SetCredentialRequest() {
        }
        
        public SetCredentialRequest(Credential[] Credential) {
            this.Credential = Credential;
        }
    }
    
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="SetCredentialResponse", WrapperNamespace="http://www.onvif.org/ver10/accesscontrol/wsdl", IsWrapped=true)]
    public partial class SetCredentialResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.onvif.org/ver10/accesscontrol/wsdl", Order=0)]
        [System.Xml.Serialization.XmlElementAttribute("Token")]
        public string[] Token;
        
        public SetCredentialResponse() {
        }
        
        public SetCredentialResponse(string[] Token) {
            this.Token = Token;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public partial class SetDoorConfigurationCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;
        public SetDoorConfigurationCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
            this.results = results;
        }
        public string[] Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((string[])(this.results[0]));
            }
        }
    }
    
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="SetDoorConfiguration", WrapperNamespace="http://www.axis.com/vapix/ws/DoorControl", IsWrapped=true)]
    public partial class SetDoorConfigurationRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.axis.com/vapix/ws/DoorControl", Order=0)]
        [System.Xml.Serialization.XmlElementAttribute("DoorConfiguration")]
        public DoorConfiguration[] DoorConfiguration;
        
        public SetDoorConfigurationRequest() {
        }
        
        public SetDoorConfigurationRequest(DoorConfiguration[] DoorConfiguration) {
            this.DoorConfiguration = DoorConfiguration;
        }
    }
    
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="SetDoorConfigurationResponse", WrapperNamespace="http://www.axis.com/vapix/ws/DoorControl", IsWrapped=true)]
    public partial class SetDoorConfigurationResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.axis.com/vapix/ws/DoorControl", Order=0)]
        [System.Xml.Serialization.XmlElementAttribute("Token")]
        public string[] Token;
        
        public SetDoorConfigurationResponse() {
        }
        
        public SetDoorConfigurationResponse(string[] Token) {
            this.Token = Token;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public partial class SetDoorScheduleConfigurationCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;
        public SetDoorScheduleConfigurationCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
            this.results = results;
        }
        public string[] Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((string[])(this.results[0]));
            }
        }
    }
    
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="SetDoorScheduleConfiguration", WrapperNamespace="http://www.axis.com/vapix/ws/DoorControl", IsWrapped=true)]
    public partial class SetDoorScheduleConfigurationRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.axis.com/vapix/ws/DoorControl", Order=0)]
        [System.Xml.Serialization.XmlElementAttribute("DoorScheduleConfiguration")]
        public DoorScheduleConfiguration[] DoorScheduleConfiguration;
        
        public SetDoorScheduleConfigurationRequest() {
        }
        
        public SetDoorScheduleConfigurationRequest(DoorScheduleConfiguration[] DoorScheduleConfiguration) {
            this.DoorScheduleConfiguration = DoorScheduleConfiguration;
        }
    }
    
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="SetDoorScheduleConfigurationResponse", WrapperNamespace="http://www.axis.com/vapix/ws/DoorControl", IsWrapped=true)]
    public partial class SetDoorScheduleConfigurationResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.axis.com/vapix/ws/DoorControl", Order=0)]
        [System.Xml.Serialization.XmlElementAttribute("Token")]
        public string[] Token;
        
        public SetDoorScheduleConfigurationResponse() {
        }
        
        public SetDoorScheduleConfigurationResponse(string[] Token) {
            this.Token = Token;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public partial class VerifyRequestCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;
        public VerifyRequestCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
            this.results = results;
        }
        public string Reason {
            get {
                base.RaiseExceptionIfNecessary();
                return ((string)(this.results[0]));
            }
        }
        public bool Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((bool)(this.results[1]));
            }
        }
    }
    
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="VerifyRequest", WrapperNamespace="http://www.onvif.org/ver10/accesscontrol/wsdl", IsWrapped=true)]
    public partial class VerifyRequestRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.onvif.org/ver10/accesscontrol/wsdl", Order=0)]
        public string Token;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.onvif.org/ver10/accesscontrol/wsdl", Order=1)]
        [System.Xml.Serialization.XmlElementAttribute("IdData")]
        public IdData[] IdData;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.onvif.org/ver10/accesscontrol/wsdl", Order=2)]
        public string SourceToken;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.onvif.org/ver10/accesscontrol/wsdl", Order=3)]
        public string TargetToken;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.onvif.org/ver10/accesscontrol/wsdl", Order=4)]
        public string Action;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.onvif.org/ver10/accesscontrol/wsdl", Order=5)]
        [System.Xml.Serialization.XmlElementAttribute("Environment")]
        public NameValue[] Environment;
        
        public VerifyRequestRequest() {
        }
        
        public VerifyRequestRequest(string Token, IdData[] IdData, string SourceToken, string TargetToken, string Action, NameValue[] Environment) {
            this.Token = Token;
            this.IdData = IdData;
            this.SourceToken = SourceToken;
            this.TargetToken = TargetToken;
            this.Action = Action;
            this.Environment = Environment;
        }
    }
    
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="VerifyRequestResponse", WrapperNamespace="http://www.onvif.org/ver10/accesscontrol/wsdl", IsWrapped=true)]
    public partial class VerifyRequestResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.onvif.org/ver10/accesscontrol/wsdl", Order=0)]
        public bool AccessGranted;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.onvif.org/ver10/accesscontrol/wsdl", Order=1)]
        public string Reason;
        
        public VerifyRequestResponse() {
        }
        
        public VerifyRequestResponse(bool AccessGranted, string Reason) {
            this.AccessGranted = AccessGranted;
            this.Reason = Reason;
        }
    }
}

