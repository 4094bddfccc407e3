using System;

namespace VideoOS.Common.Proxy.Server.WCF.Net
{
    ///<summary>
    /// Information about the EventType.
    ///</summary>
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "2.1.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name = "EventTypeInfo", Namespace = "http://videoos.net/2/MeltaLioCSServerCommand")]
    internal class EventTypeInfo : object, VideoOS.Platform.SDK.Interface.IEventTypeInfo
    {
        private string DescriptionField;

        private Guid EventTypeIdField;

        private string NameField;

        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Description
        {
            get
            {
                return DescriptionField;
            }
            set
            {
                DescriptionField = value;
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public Guid EventTypeId
        {
            get
            {
                return EventTypeIdField;
            }
            set
            {
                EventTypeIdField = value;
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Name
        {
            get
            {
                return NameField;
            }
            set
            {
                NameField = value;
            }
        }
    }
}
