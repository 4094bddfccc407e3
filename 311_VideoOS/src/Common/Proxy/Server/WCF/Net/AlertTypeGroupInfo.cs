using System;

namespace VideoOS.Common.Proxy.Server.WCF.Net
{
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "2.1.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name = "AlertTypeGroupInfo", Namespace = "http://videoos.net/2/MeltaLioCSServerCommand")]
    internal class AlertTypeGroupInfo : GroupInfo, VideoOS.Platform.SDK.Interface.IAlertTypeGroupInfo
    {
        private AlertTypeGroupInfo[] AlertTypeGroupsField;

        private Guid[] AlertTypesField;

        [System.Runtime.Serialization.DataMemberAttribute()]
        public AlertTypeGroupInfo[] AlertTypeGroups
        {
            get
            {
                return AlertTypeGroupsField;
            }
            set
            {
                AlertTypeGroupsField = value;
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public Guid[] AlertTypes
        {
            get
            {
                return AlertTypesField;
            }
            set
            {
                AlertTypesField = value;
            }
        }

        VideoOS.Platform.SDK.Interface.IAlertTypeGroupInfo[] VideoOS.Platform.SDK.Interface.IAlertTypeGroupInfo.AlertTypeGroups
        {
            get
            {
                VideoOS.Platform.SDK.Interface.IAlertTypeGroupInfo[] temp = AlertTypeGroups;

                return temp;
            }
            set
            {
                AlertTypeGroups = (AlertTypeGroupInfo[])value;
            }
        }
    }
}
