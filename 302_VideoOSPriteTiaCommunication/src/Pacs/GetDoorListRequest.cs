namespace VideoOS.PriteTia.Communication.Pacs
{
    using System.CodeDom.Compiler;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.ServiceModel;
    using System.Xml.Serialization;


    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [MessageContractAttribute(WrapperName="GetDoorList", WrapperNamespace="http://www.onvif.org/ver10/doorcontrol/wsdl", IsWrapped=true)]
    [DebuggerStepThroughAttribute()]
    [EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
    public class GetDoorListRequest
    {
        
        [MessageBodyMemberAttribute(Namespace="http://www.onvif.org/ver10/doorcontrol/wsdl", Order=0)]
        public int Limit;
        
        [MessageBodyMemberAttribute(Namespace="http://www.onvif.org/ver10/doorcontrol/wsdl", Order=1)]
        public string StartReference;
        
        public GetDoorListRequest()
        {
        }
        
        public GetDoorListRequest(int Limit, string StartReference)
        {
            this.Limit = Limit;
            this.StartReference = StartReference;
        }
    }
}
