using System;

namespace VideoOS.Common.Proxy.Server.WCF.Net
{
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "2.1.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name = "EventTypeGroupInfo", Namespace = "http://videoos.net/2/MeltaLioCSServerCommand")]
    internal class EventTypeGroupInfo : GroupInfo, VideoOS.Platform.SDK.Interface.IEventTypeGroupInfo
    {
        private EventTypeGroupInfo[] EventTypeGroupsField;

        private Guid[] EventTypesField;

        [System.Runtime.Serialization.DataMemberAttribute()]
        public EventTypeGroupInfo[] EventTypeGroups
        {
            get
            {
                return EventTypeGroupsField;
            }
            set
            {
                EventTypeGroupsField = value;
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public Guid[] EventTypes
        {
            get
            {
                return EventTypesField;
            }
            set
            {
                EventTypesField = value;
            }
        }

        VideoOS.Platform.SDK.Interface.IEventTypeGroupInfo[] VideoOS.Platform.SDK.Interface.IEventTypeGroupInfo.EventTypeGroups
        {
            get
            {
                VideoOS.Platform.SDK.Interface.IEventTypeGroupInfo[] temp = EventTypeGroups;

                return temp;
            }
            set
            {
                EventTypeGroups = (EventTypeGroupInfo[])value;
            }
        }
    }
}
