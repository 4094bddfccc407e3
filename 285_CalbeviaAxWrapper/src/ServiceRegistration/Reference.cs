namespace Calbevia.AxWrapper.ServiceRegistration {
    using System;
    
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="UnregisterService", WrapperNamespace="http://videoos.net/2/MeltaLioCSServiceRegistration", IsWrapped=true)]
    internal class UnregisterServiceRequest {
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://videoos.net/2/MeltaLioCSServiceRegistration", Order=0)]
        public System.Guid instance;
        
        public UnregisterServiceRequest() {
        }
        
        public UnregisterServiceRequest(System.Guid instance) {
            this.instance = instance;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="EnableService", WrapperNamespace="http://videoos.net/2/MeltaLioCSServiceRegistration", IsWrapped=true)]
    internal class EnableServiceRequest {
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://videoos.net/2/MeltaLioCSServiceRegistration", Order=0)]
        public System.Guid instance;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://videoos.net/2/MeltaLioCSServiceRegistration", Order=1)]
        public bool enabled;
        
        public EnableServiceRequest() {
        }
        
        public EnableServiceRequest(System.Guid instance, bool enabled) {
            this.instance = instance;
            this.enabled = enabled;
        }
    }
}
