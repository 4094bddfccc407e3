// The message contracts of the service registration service reference: each operation's fields as the
// platform's client of the service (VideoOS.Platform.Util.Svc) sends and reads them; its ServiceInfo is used.
using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.ServiceModel;
using VideoOS.Platform.Util.Svc;

namespace Calbevia.AxWrapper.ServiceRegistration
{
    [DebuggerStepThroughAttribute()]
    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [MessageContractAttribute(WrapperName = "RegisterService", WrapperNamespace = "http://videoos.net/2/MeltaLioCSServiceRegistration", IsWrapped = true)]
    internal class RegisterServiceRequest {
        
        [MessageBodyMemberAttribute(Namespace = "http://videoos.net/2/MeltaLioCSServiceRegistration", Order = 0)]
        public System.Guid type;
        
        [MessageBodyMemberAttribute(Namespace = "http://videoos.net/2/MeltaLioCSServiceRegistration", Order = 1)]
        public System.Guid instance;
        
        [MessageBodyMemberAttribute(Namespace = "http://videoos.net/2/MeltaLioCSServiceRegistration", Order = 2)]
        public string[] uri;
        
        [MessageBodyMemberAttribute(Namespace = "http://videoos.net/2/MeltaLioCSServiceRegistration", Order = 3)]
        public string name;
        
        [MessageBodyMemberAttribute(Namespace = "http://videoos.net/2/MeltaLioCSServiceRegistration", Order = 4)]
        public string description;
        
        [MessageBodyMemberAttribute(Namespace = "http://videoos.net/2/MeltaLioCSServiceRegistration", Order = 5)]
        public string customData;
        
        public RegisterServiceRequest() {
        }
        
        public RegisterServiceRequest(System.Guid type, System.Guid instance, string[] uri, string name, string description, string customData) {
            this.type = type;
            this.instance = instance;
            this.uri = uri;
            this.name = name;
            this.description = description;
            this.customData = customData;
        }
    }

    [DebuggerStepThroughAttribute()]
    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [MessageContractAttribute(WrapperName = "RegisterServiceResponse", WrapperNamespace = "http://videoos.net/2/MeltaLioCSServiceRegistration", IsWrapped = true)]
    internal class RegisterServiceResponse {
        
        [MessageBodyMemberAttribute(Namespace = "http://videoos.net/2/MeltaLioCSServiceRegistration", Order = 0)]
        public bool RegisterServiceResult;
        
        public RegisterServiceResponse() {
        }
        
        public RegisterServiceResponse(bool RegisterServiceResult) {
            this.RegisterServiceResult = RegisterServiceResult;
        }
    }

    [DebuggerStepThroughAttribute()]
    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    internal class RegisterServiceCompletedEventArgs : AsyncCompletedEventArgs {
        
        private object[] results;
        
        public RegisterServiceCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public RegisterServiceResponse Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((RegisterServiceResponse)(this.results[0]));
            }
        }
    }

    [DebuggerStepThroughAttribute()]
    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [MessageContractAttribute(WrapperName = "UnregisterServiceResponse", WrapperNamespace = "http://videoos.net/2/MeltaLioCSServiceRegistration", IsWrapped = true)]
    internal class UnregisterServiceResponse {
        
        public UnregisterServiceResponse() {
        }
    }

    [DebuggerStepThroughAttribute()]
    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    internal class UnregisterServiceCompletedEventArgs : AsyncCompletedEventArgs {
        
        private object[] results;
        
        public UnregisterServiceCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public UnregisterServiceResponse Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((UnregisterServiceResponse)(this.results[0]));
            }
        }
    }

    [DebuggerStepThroughAttribute()]
    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [MessageContractAttribute(WrapperName = "EnableServiceResponse", WrapperNamespace = "http://videoos.net/2/MeltaLioCSServiceRegistration", IsWrapped = true)]
    internal class EnableServiceResponse {
        
        public EnableServiceResponse() {
        }
    }

    [DebuggerStepThroughAttribute()]
    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    internal class EnableServiceCompletedEventArgs : AsyncCompletedEventArgs {
        
        private object[] results;
        
        public EnableServiceCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public EnableServiceResponse Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((EnableServiceResponse)(this.results[0]));
            }
        }
    }

    [DebuggerStepThroughAttribute()]
    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [MessageContractAttribute(WrapperName = "GetServices", WrapperNamespace = "http://videoos.net/2/MeltaLioCSServiceRegistration", IsWrapped = true)]
    internal class GetServicesRequest {
        
        public GetServicesRequest() {
        }
    }

    [DebuggerStepThroughAttribute()]
    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [MessageContractAttribute(WrapperName = "GetServicesResponse", WrapperNamespace = "http://videoos.net/2/MeltaLioCSServiceRegistration", IsWrapped = true)]
    internal class GetServicesResponse {
        
        [MessageBodyMemberAttribute(Namespace = "http://videoos.net/2/MeltaLioCSServiceRegistration", Order = 0)]
        public VideoOS.Platform.Util.Svc.ServiceInfo[] GetServicesResult;
        
        public GetServicesResponse() {
        }
        
        public GetServicesResponse(VideoOS.Platform.Util.Svc.ServiceInfo[] GetServicesResult) {
            this.GetServicesResult = GetServicesResult;
        }
    }

    [DebuggerStepThroughAttribute()]
    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    internal class GetServicesCompletedEventArgs : AsyncCompletedEventArgs {
        
        private object[] results;
        
        public GetServicesCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public GetServicesResponse Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((GetServicesResponse)(this.results[0]));
            }
        }
    }

    [DebuggerStepThroughAttribute()]
    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [MessageContractAttribute(WrapperName = "GetServicesIncludingDisabled", WrapperNamespace = "http://videoos.net/2/MeltaLioCSServiceRegistration", IsWrapped = true)]
    internal class GetServicesIncludingDisabledRequest {
        
        public GetServicesIncludingDisabledRequest() {
        }
    }

    [DebuggerStepThroughAttribute()]
    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [MessageContractAttribute(WrapperName = "GetServicesIncludingDisabledResponse", WrapperNamespace = "http://videoos.net/2/MeltaLioCSServiceRegistration", IsWrapped = true)]
    internal class GetServicesIncludingDisabledResponse {
        
        [MessageBodyMemberAttribute(Namespace = "http://videoos.net/2/MeltaLioCSServiceRegistration", Order = 0)]
        public VideoOS.Platform.Util.Svc.ServiceInfo[] GetServicesIncludingDisabledResult;
        
        public GetServicesIncludingDisabledResponse() {
        }
        
        public GetServicesIncludingDisabledResponse(VideoOS.Platform.Util.Svc.ServiceInfo[] GetServicesIncludingDisabledResult) {
            this.GetServicesIncludingDisabledResult = GetServicesIncludingDisabledResult;
        }
    }

    [DebuggerStepThroughAttribute()]
    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    internal class GetServicesIncludingDisabledCompletedEventArgs : AsyncCompletedEventArgs {
        
        private object[] results;
        
        public GetServicesIncludingDisabledCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public GetServicesIncludingDisabledResponse Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((GetServicesIncludingDisabledResponse)(this.results[0]));
            }
        }
    }

    [DebuggerStepThroughAttribute()]
    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [MessageContractAttribute(WrapperName = "SetServiceData", WrapperNamespace = "http://videoos.net/2/MeltaLioCSServiceRegistration", IsWrapped = true)]
    internal class SetServiceDataRequest {
        
        [MessageBodyMemberAttribute(Namespace = "http://videoos.net/2/MeltaLioCSServiceRegistration", Order = 0)]
        public System.Guid instance;
        
        [MessageBodyMemberAttribute(Namespace = "http://videoos.net/2/MeltaLioCSServiceRegistration", Order = 1)]
        public string customData;
        
        public SetServiceDataRequest() {
        }
        
        public SetServiceDataRequest(System.Guid instance, string customData) {
            this.instance = instance;
            this.customData = customData;
        }
    }

    [DebuggerStepThroughAttribute()]
    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [MessageContractAttribute(WrapperName = "SetServiceDataResponse", WrapperNamespace = "http://videoos.net/2/MeltaLioCSServiceRegistration", IsWrapped = true)]
    internal class SetServiceDataResponse {
        
        [MessageBodyMemberAttribute(Namespace = "http://videoos.net/2/MeltaLioCSServiceRegistration", Order = 0)]
        public bool SetServiceDataResult;
        
        public SetServiceDataResponse() {
        }
        
        public SetServiceDataResponse(bool SetServiceDataResult) {
            this.SetServiceDataResult = SetServiceDataResult;
        }
    }

    [DebuggerStepThroughAttribute()]
    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    internal class SetServiceDataCompletedEventArgs : AsyncCompletedEventArgs {
        
        private object[] results;
        
        public SetServiceDataCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public SetServiceDataResponse Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((SetServiceDataResponse)(this.results[0]));
            }
        }
    }

    [DebuggerStepThroughAttribute()]
    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [MessageContractAttribute(WrapperName = "GetServiceData", WrapperNamespace = "http://videoos.net/2/MeltaLioCSServiceRegistration", IsWrapped = true)]
    internal class GetServiceDataRequest {
        
        [MessageBodyMemberAttribute(Namespace = "http://videoos.net/2/MeltaLioCSServiceRegistration", Order = 0)]
        public System.Guid instance;
        
        public GetServiceDataRequest() {
        }
        
        public GetServiceDataRequest(System.Guid instance) {
            this.instance = instance;
        }
    }

    [DebuggerStepThroughAttribute()]
    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [MessageContractAttribute(WrapperName = "GetServiceDataResponse", WrapperNamespace = "http://videoos.net/2/MeltaLioCSServiceRegistration", IsWrapped = true)]
    internal class GetServiceDataResponse {
        
        [MessageBodyMemberAttribute(Namespace = "http://videoos.net/2/MeltaLioCSServiceRegistration", Order = 0)]
        public string GetServiceDataResult;
        
        public GetServiceDataResponse() {
        }
        
        public GetServiceDataResponse(string GetServiceDataResult) {
            this.GetServiceDataResult = GetServiceDataResult;
        }
    }

    [DebuggerStepThroughAttribute()]
    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    internal class GetServiceDataCompletedEventArgs : AsyncCompletedEventArgs {
        
        private object[] results;
        
        public GetServiceDataCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public GetServiceDataResponse Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((GetServiceDataResponse)(this.results[0]));
            }
        }
    }
}
