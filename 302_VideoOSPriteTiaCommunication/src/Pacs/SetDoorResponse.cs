namespace VideoOS.PriteTia.Communication.Pacs
{
    using System.CodeDom.Compiler;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.ServiceModel;
    using System.Xml.Serialization;


    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [MessageContractAttribute(WrapperName="SetDoorResponse", WrapperNamespace="http://www.onvif.org/ver10/doorcontrol/wsdl", IsWrapped=true)]
    [DebuggerStepThroughAttribute()]
    [EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
    public class SetDoorResponse
    {
        
        [XmlElementAttribute("Token")]
        [MessageBodyMemberAttribute(Namespace="http://www.onvif.org/ver10/doorcontrol/wsdl", Order=0)]
        public string[] Token;
        
        public SetDoorResponse()
        {
        }
        
        public SetDoorResponse(string[] Token)
        {
            this.Token = Token;
        }
    }
}
