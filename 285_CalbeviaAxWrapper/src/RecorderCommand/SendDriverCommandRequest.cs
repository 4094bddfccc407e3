using System;
using System.CodeDom.Compiler;
using System.Diagnostics;
using System.ServiceModel;

namespace Calbevia.AxWrapper.RecorderCommand
{
    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [MessageContractAttribute(WrapperName = "SendDriverCommand", WrapperNamespace = "http://videoos.net/2/MeltaLioCSRecorderCommand", IsWrapped = true)]
    [DebuggerStepThroughAttribute()]
    internal class SendDriverCommandRequest {
        
        [MessageBodyMemberAttribute(Namespace = "http://videoos.net/2/MeltaLioCSRecorderCommand", Order = 0)]
        public string token;
        
        [MessageBodyMemberAttribute(Namespace = "http://videoos.net/2/MeltaLioCSRecorderCommand", Order = 1)]
        public System.Guid deviceId;
        
        [MessageBodyMemberAttribute(Namespace = "http://videoos.net/2/MeltaLioCSRecorderCommand", Order = 2)]
        public string command;
        
        public SendDriverCommandRequest() {
        }
        
        public SendDriverCommandRequest(string token, System.Guid deviceId, string command) {
            this.token = token;
            this.deviceId = deviceId;
            this.command = command;
        }
    }
}
