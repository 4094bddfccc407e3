namespace VideoOS.PriteTia.Communication.Pacs
{
    using System.CodeDom.Compiler;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.ServiceModel;
    using System.Xml.Serialization;


    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [MessageContractAttribute(WrapperName="SetDoor", WrapperNamespace="http://www.onvif.org/ver10/doorcontrol/wsdl", IsWrapped=true)]
    [DebuggerStepThroughAttribute()]
    [EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
    public class SetDoorRequest
    {
        
        [XmlElementAttribute("Door")]
        [MessageBodyMemberAttribute(Namespace="http://www.onvif.org/ver10/doorcontrol/wsdl", Order=0)]
        public Door[] Door;
        
        public SetDoorRequest()
        {
        }
        
        public SetDoorRequest(Door[] Door)
        {
            this.Door = Door;
        }
    }
}
