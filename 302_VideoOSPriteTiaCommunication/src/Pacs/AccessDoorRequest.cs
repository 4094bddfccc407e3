namespace VideoOS.PriteTia.Communication.Pacs
{
    using System.CodeDom.Compiler;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.ServiceModel;
    using System.Xml.Serialization;


    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [MessageContractAttribute(WrapperName="AccessDoor", WrapperNamespace="http://www.onvif.org/ver10/doorcontrol/wsdl", IsWrapped=true)]
    [DebuggerStepThroughAttribute()]
    [EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
    public class AccessDoorRequest
    {
        
        [MessageBodyMemberAttribute(Namespace="http://www.onvif.org/ver10/doorcontrol/wsdl", Order=0)]
        public string Token;
        
        [MessageBodyMemberAttribute(Namespace="http://www.onvif.org/ver10/doorcontrol/wsdl", Order=1)]
        public bool UseExtendedTime;
        
        [MessageBodyMemberAttribute(Namespace="http://www.onvif.org/ver10/doorcontrol/wsdl", Order=2)]
        [XmlElementAttribute(DataType="duration")]
        public string AccessTime;
        
        [MessageBodyMemberAttribute(Namespace="http://www.onvif.org/ver10/doorcontrol/wsdl", Order=3)]
        [XmlElementAttribute(DataType="duration")]
        public string OpenTooLongTime;
        
        [MessageBodyMemberAttribute(Namespace="http://www.onvif.org/ver10/doorcontrol/wsdl", Order=4)]
        [XmlElementAttribute(DataType="duration")]
        public string PreAlarmTime;
        
        [MessageBodyMemberAttribute(Namespace="http://www.onvif.org/ver10/doorcontrol/wsdl", Order=5)]
        public AccessDoorExtension Extension;
        
        public AccessDoorRequest()
        {
        }
        
        public AccessDoorRequest(string Token, bool UseExtendedTime, string AccessTime, string OpenTooLongTime, string PreAlarmTime, AccessDoorExtension Extension)
        {
            this.Token = Token;
            this.UseExtendedTime = UseExtendedTime;
            this.AccessTime = AccessTime;
            this.OpenTooLongTime = OpenTooLongTime;
            this.PreAlarmTime = PreAlarmTime;
            this.Extension = Extension;
        }
    }
}
