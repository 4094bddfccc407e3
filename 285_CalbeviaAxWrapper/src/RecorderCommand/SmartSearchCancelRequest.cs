using System;
using System.CodeDom.Compiler;
using System.Diagnostics;
using System.ServiceModel;

namespace Calbevia.AxWrapper.RecorderCommand
{
    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [MessageContractAttribute(WrapperName = "SmartSearchCancel", WrapperNamespace = "http://videoos.net/2/MeltaLioCSRecorderCommand", IsWrapped = true)]
    [DebuggerStepThroughAttribute()]
    internal class SmartSearchCancelRequest {
        
        [MessageBodyMemberAttribute(Namespace = "http://videoos.net/2/MeltaLioCSRecorderCommand", Order = 0)]
        public string token;
        
        [MessageBodyMemberAttribute(Namespace = "http://videoos.net/2/MeltaLioCSRecorderCommand", Order = 1)]
        public System.Guid smartSearchId;
        
        public SmartSearchCancelRequest() {
        }
        
        public SmartSearchCancelRequest(string token, System.Guid smartSearchId) {
            this.token = token;
            this.smartSearchId = smartSearchId;
        }
    }
}
