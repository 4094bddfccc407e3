using System.CodeDom.Compiler;
using System.Diagnostics;
using System.ServiceModel;
using VideoOS.Platform.SDK.Proxy.RecorderServices.Net;

namespace Calbevia.AxWrapper.RecorderCommand
{
    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [MessageContractAttribute(WrapperName = "TimeLineInformationGetResponse", WrapperNamespace = "http://videoos.net/2/MeltaLioCSRecorderCommand", IsWrapped = true)]
    [DebuggerStepThroughAttribute()]
    internal class TimeLineInformationGetResponse {
        
        [MessageBodyMemberAttribute(Namespace = "http://videoos.net/2/MeltaLioCSRecorderCommand", Order = 0)]
        public TimeLineInformationData[] TimeLineInformationGetResult;
        
        public TimeLineInformationGetResponse() {
        }
        
        public TimeLineInformationGetResponse(TimeLineInformationData[] TimeLineInformationGetResult) {
            this.TimeLineInformationGetResult = TimeLineInformationGetResult;
        }
    }
}
