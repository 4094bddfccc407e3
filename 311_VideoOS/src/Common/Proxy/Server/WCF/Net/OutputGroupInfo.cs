using System;

namespace VideoOS.Common.Proxy.Server.WCF.Net
{
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "2.1.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name = "OutputGroupInfo", Namespace = "http://videoos.net/2/MeltaLioCSServerCommand")]
    internal class OutputGroupInfo : GroupInfo, VideoOS.Platform.SDK.Interface.IOutputGroupInfo
    {
        private OutputGroupInfo[] OutputGroupsField;

        private Guid[] OutputsField;

        [System.Runtime.Serialization.DataMemberAttribute()]
        public OutputGroupInfo[] OutputGroups
        {
            get
            {
                return OutputGroupsField;
            }
            set
            {
                OutputGroupsField = value;
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public Guid[] Outputs
        {
            get
            {
                return OutputsField;
            }
            set
            {
                OutputsField = value;
            }
        }

        VideoOS.Platform.SDK.Interface.IOutputGroupInfo[] VideoOS.Platform.SDK.Interface.IOutputGroupInfo.OutputGroups
        {
            get
            {
                VideoOS.Platform.SDK.Interface.IOutputGroupInfo[] temp = OutputGroups;

                return temp;
            }
            set
            {
                OutputGroups = (OutputGroupInfo[])value;
            }
        }
    }
}
