using System;

namespace VideoOS.Common.Proxy.Server.WCF.Net
{
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "2.1.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name = "MicrophoneGroupInfo", Namespace = "http://videoos.net/2/MeltaLioCSServerCommand")]
    internal class MicrophoneGroupInfo : GroupInfo, VideoOS.Platform.SDK.Interface.IMicrophoneGroupInfo
    {
        private MicrophoneGroupInfo[] MicrophoneGroupsField;

        private Guid[] MicrophonesField;

        [System.Runtime.Serialization.DataMemberAttribute()]
        public MicrophoneGroupInfo[] MicrophoneGroups
        {
            get
            {
                return MicrophoneGroupsField;
            }
            set
            {
                MicrophoneGroupsField = value;
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public Guid[] Microphones
        {
            get
            {
                return MicrophonesField;
            }
            set
            {
                MicrophonesField = value;
            }
        }

        VideoOS.Platform.SDK.Interface.IMicrophoneGroupInfo[] VideoOS.Platform.SDK.Interface.IMicrophoneGroupInfo.MicrophoneGroups
        {
            get
            {
                VideoOS.Platform.SDK.Interface.IMicrophoneGroupInfo[] temp = MicrophoneGroups;

                return temp;
            }
            set
            {
                MicrophoneGroups = (MicrophoneGroupInfo[])value;
            }
        }
    }
}
