using System;
using System.CodeDom.Compiler;
using System.Diagnostics;
using System.ServiceModel;
using VideoOS.Platform.SDK.Proxy.RecorderServices.Net;

namespace Calbevia.AxWrapper.RecorderCommand
{
    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [MessageContractAttribute(WrapperName = "MulticastStart", WrapperNamespace = "http://videoos.net/2/MeltaLioCSRecorderCommand", IsWrapped = true)]
    [DebuggerStepThroughAttribute()]
    internal class MulticastStartRequest {
        
        [MessageBodyMemberAttribute(Namespace = "http://videoos.net/2/MeltaLioCSRecorderCommand", Order = 0)]
        public string token;
        
        [MessageBodyMemberAttribute(Namespace = "http://videoos.net/2/MeltaLioCSRecorderCommand", Order = 1)]
        public System.Guid[] deviceIds;
        
        [MessageBodyMemberAttribute(Namespace = "http://videoos.net/2/MeltaLioCSRecorderCommand", Order = 2)]
        public ClientCapabilities clientCapabilities;
        
        public MulticastStartRequest() {
        }
        
        public MulticastStartRequest(string token, System.Guid[] deviceIds, ClientCapabilities clientCapabilities) {
            this.token = token;
            this.deviceIds = deviceIds;
            this.clientCapabilities = clientCapabilities;
        }
    }

    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [MessageContractAttribute(WrapperName = "MulticastStartResponse", WrapperNamespace = "http://videoos.net/2/MeltaLioCSRecorderCommand", IsWrapped = true)]
    [DebuggerStepThroughAttribute()]
    internal class MulticastStartResponse {
        
        [MessageBodyMemberAttribute(Namespace = "http://videoos.net/2/MeltaLioCSRecorderCommand", Order = 0)]
        public MulticastInfo[] MulticastStartResult;
        
        public MulticastStartResponse() {
        }
        
        public MulticastStartResponse(MulticastInfo[] MulticastStartResult) {
            this.MulticastStartResult = MulticastStartResult;
        }
    }

    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [MessageContractAttribute(WrapperName = "MulticastContinue", WrapperNamespace = "http://videoos.net/2/MeltaLioCSRecorderCommand", IsWrapped = true)]
    [DebuggerStepThroughAttribute()]
    internal class MulticastContinueRequest {
        
        [MessageBodyMemberAttribute(Namespace = "http://videoos.net/2/MeltaLioCSRecorderCommand", Order = 0)]
        public string token;
        
        [MessageBodyMemberAttribute(Namespace = "http://videoos.net/2/MeltaLioCSRecorderCommand", Order = 1)]
        public System.Guid[] multicastSessionIds;
        
        public MulticastContinueRequest() {
        }
        
        public MulticastContinueRequest(string token, System.Guid[] multicastSessionIds) {
            this.token = token;
            this.multicastSessionIds = multicastSessionIds;
        }
    }

    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [MessageContractAttribute(WrapperName = "MulticastStop", WrapperNamespace = "http://videoos.net/2/MeltaLioCSRecorderCommand", IsWrapped = true)]
    [DebuggerStepThroughAttribute()]
    internal class MulticastStopRequest {
        
        [MessageBodyMemberAttribute(Namespace = "http://videoos.net/2/MeltaLioCSRecorderCommand", Order = 0)]
        public string token;
        
        [MessageBodyMemberAttribute(Namespace = "http://videoos.net/2/MeltaLioCSRecorderCommand", Order = 1)]
        public System.Guid[] multicastSessionIds;
        
        public MulticastStopRequest() {
        }
        
        public MulticastStopRequest(string token, System.Guid[] multicastSessionIds) {
            this.token = token;
            this.multicastSessionIds = multicastSessionIds;
        }
    }
}
