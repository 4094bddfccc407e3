namespace VideoOS.PriteTia.Communication.Pacs
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName = "AccessDoorWithoutUnlock", WrapperNamespace = "http://www.axis.com/vapix/ws/DoorControl", IsWrapped = true)]
    public class AccessDoorWithoutUnlockRequest
    {
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace = "http://www.axis.com/vapix/ws/DoorControl", Order = 0)]
        public string Token;

        [System.ServiceModel.MessageBodyMemberAttribute(Namespace = "http://www.axis.com/vapix/ws/DoorControl", Order = 1)]
        public bool UseExtendedTime;

        [System.ServiceModel.MessageBodyMemberAttribute(Namespace = "http://www.axis.com/vapix/ws/DoorControl", Order = 2)]
        [System.Xml.Serialization.XmlElementAttribute(DataType = "duration")]
        public string AccessTime;

        [System.ServiceModel.MessageBodyMemberAttribute(Namespace = "http://www.axis.com/vapix/ws/DoorControl", Order = 3)]
        [System.Xml.Serialization.XmlElementAttribute(DataType = "duration")]
        public string OpenTooLongTime;

        [System.ServiceModel.MessageBodyMemberAttribute(Namespace = "http://www.axis.com/vapix/ws/DoorControl", Order = 4)]
        [System.Xml.Serialization.XmlElementAttribute(DataType = "duration")]
        public string PreAlarmTime;

        [System.ServiceModel.MessageBodyMemberAttribute(Namespace = "http://www.axis.com/vapix/ws/DoorControl", Order = 5)]
        public AccessDoorWithoutUnlockExtension Extension;

        public AccessDoorWithoutUnlockRequest()
        {
        }
        public AccessDoorWithoutUnlockRequest(string Token, bool UseExtendedTime, string AccessTime, string OpenTooLongTime, string PreAlarmTime, AccessDoorWithoutUnlockExtension Extension)
        {
            this.Token = Token;
            this.UseExtendedTime = UseExtendedTime;
            this.AccessTime = AccessTime;
            this.OpenTooLongTime = OpenTooLongTime;
            this.PreAlarmTime = PreAlarmTime;
            this.Extension = Extension;
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName = "AccessDoorWithoutUnlockResponse", WrapperNamespace = "http://www.axis.com/vapix/ws/DoorControl", IsWrapped = true)]
    public class AccessDoorWithoutUnlockResponse
    {
        public AccessDoorWithoutUnlockResponse()
        {
        }
    }
}
