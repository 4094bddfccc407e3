using System;
using System.CodeDom.Compiler;
using System.Diagnostics;
using System.ServiceModel;
using VideoOS.Platform.SDK.Proxy.RecorderServices.Net;

namespace Calbevia.AxWrapper.RecorderCommand
{
    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [MessageContractAttribute(WrapperName = "SmartSearchStart", WrapperNamespace = "http://videoos.net/2/MeltaLioCSRecorderCommand", IsWrapped = true)]
    [DebuggerStepThroughAttribute()]
    internal class SmartSearchStartRequest {
        
        [MessageBodyMemberAttribute(Namespace = "http://videoos.net/2/MeltaLioCSRecorderCommand", Order = 0)]
        public string token;
        
        [MessageBodyMemberAttribute(Namespace = "http://videoos.net/2/MeltaLioCSRecorderCommand", Order = 1)]
        public System.Guid deviceId;
        
        [MessageBodyMemberAttribute(Namespace = "http://videoos.net/2/MeltaLioCSRecorderCommand", Order = 2)]
        public System.DateTime searchBeginTime;
        
        [MessageBodyMemberAttribute(Namespace = "http://videoos.net/2/MeltaLioCSRecorderCommand", Order = 3)]
        public System.DateTime searchEndTime;
        
        [MessageBodyMemberAttribute(Namespace = "http://videoos.net/2/MeltaLioCSRecorderCommand", Order = 4)]
        public int sensitivity;
        
        [MessageBodyMemberAttribute(Namespace = "http://videoos.net/2/MeltaLioCSRecorderCommand", Order = 5)]
        public TimeDuration searchInterval;
        
        [MessageBodyMemberAttribute(Namespace = "http://videoos.net/2/MeltaLioCSRecorderCommand", Order = 6)]
        public ImageMask searchMask;
        
        [MessageBodyMemberAttribute(Namespace = "http://videoos.net/2/MeltaLioCSRecorderCommand", Order = 7)]
        public bool ignoreInitialMotion;
        
        [MessageBodyMemberAttribute(Namespace = "http://videoos.net/2/MeltaLioCSRecorderCommand", Order = 8)]
        public Size resultMotionMaskSize;
        
        public SmartSearchStartRequest() {
        }
        
        public SmartSearchStartRequest(string token, System.Guid deviceId, System.DateTime searchBeginTime, System.DateTime searchEndTime, int sensitivity, TimeDuration searchInterval, ImageMask searchMask, bool ignoreInitialMotion, Size resultMotionMaskSize) {
            this.token = token;
            this.deviceId = deviceId;
            this.searchBeginTime = searchBeginTime;
            this.searchEndTime = searchEndTime;
            this.sensitivity = sensitivity;
            this.searchInterval = searchInterval;
            this.searchMask = searchMask;
            this.ignoreInitialMotion = ignoreInitialMotion;
            this.resultMotionMaskSize = resultMotionMaskSize;
        }
    }

    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [MessageContractAttribute(WrapperName = "SmartSearchStartResponse", WrapperNamespace = "http://videoos.net/2/MeltaLioCSRecorderCommand", IsWrapped = true)]
    [DebuggerStepThroughAttribute()]
    internal class SmartSearchStartResponse {
        
        [MessageBodyMemberAttribute(Namespace = "http://videoos.net/2/MeltaLioCSRecorderCommand", Order = 0)]
        public System.Guid SmartSearchStartResult;
        
        public SmartSearchStartResponse() {
        }
        
        public SmartSearchStartResponse(System.Guid SmartSearchStartResult) {
            this.SmartSearchStartResult = SmartSearchStartResult;
        }
    }
}
