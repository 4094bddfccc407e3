using System;
using System.CodeDom.Compiler;
using System.Diagnostics;
using System.ServiceModel;
using VideoOS.Platform.SDK.Proxy.RecorderServices.Net;

namespace Calbevia.AxWrapper.RecorderCommand
{
    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [MessageContractAttribute(WrapperName = "ControlLiveStream", WrapperNamespace = "http://videoos.net/2/MeltaLioCSRecorderCommand", IsWrapped = true)]
    [DebuggerStepThroughAttribute()]
    internal class ControlLiveStreamRequest {
        
        [MessageBodyMemberAttribute(Namespace = "http://videoos.net/2/MeltaLioCSRecorderCommand", Order = 0)]
        public string token;
        
        [MessageBodyMemberAttribute(Namespace = "http://videoos.net/2/MeltaLioCSRecorderCommand", Order = 1)]
        public System.Guid clientID;
        
        [MessageBodyMemberAttribute(Namespace = "http://videoos.net/2/MeltaLioCSRecorderCommand", Order = 2)]
        public System.Guid controlID;
        
        [MessageBodyMemberAttribute(Namespace = "http://videoos.net/2/MeltaLioCSRecorderCommand", Order = 3)]
        public LiveStreamDevice[] devices;
        
        public ControlLiveStreamRequest() {
        }
        
        public ControlLiveStreamRequest(string token, System.Guid clientID, System.Guid controlID, LiveStreamDevice[] devices) {
            this.token = token;
            this.clientID = clientID;
            this.controlID = controlID;
            this.devices = devices;
        }
    }
}
