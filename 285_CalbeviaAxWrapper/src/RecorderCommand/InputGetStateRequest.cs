using System;
using System.CodeDom.Compiler;
using System.Diagnostics;
using System.ServiceModel;

namespace Calbevia.AxWrapper.RecorderCommand
{
    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [MessageContractAttribute(WrapperName = "InputGetState", WrapperNamespace = "http://videoos.net/2/MeltaLioCSRecorderCommand", IsWrapped = true)]
    [DebuggerStepThroughAttribute()]
    internal class InputGetStateRequest {
        
        [MessageBodyMemberAttribute(Namespace = "http://videoos.net/2/MeltaLioCSRecorderCommand", Order = 0)]
        public string token;
        
        [MessageBodyMemberAttribute(Namespace = "http://videoos.net/2/MeltaLioCSRecorderCommand", Order = 1)]
        public System.Guid deviceId;
        
        public InputGetStateRequest() {
        }
        
        public InputGetStateRequest(string token, System.Guid deviceId) {
            this.token = token;
            this.deviceId = deviceId;
        }
    }
}
