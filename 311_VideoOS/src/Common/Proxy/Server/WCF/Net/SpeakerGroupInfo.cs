using System;

namespace VideoOS.Common.Proxy.Server.WCF.Net
{
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "2.1.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name = "SpeakerGroupInfo", Namespace = "http://videoos.net/2/MeltaLioCSServerCommand")]
    internal class SpeakerGroupInfo : GroupInfo, VideoOS.Platform.SDK.Interface.ISpeakerGroupInfo
    {
        private SpeakerGroupInfo[] SpeakerGroupsField;

        private Guid[] SpeakersField;

        [System.Runtime.Serialization.DataMemberAttribute()]
        public SpeakerGroupInfo[] SpeakerGroups
        {
            get
            {
                return SpeakerGroupsField;
            }
            set
            {
                SpeakerGroupsField = value;
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public Guid[] Speakers
        {
            get
            {
                return SpeakersField;
            }
            set
            {
                SpeakersField = value;
            }
        }

        VideoOS.Platform.SDK.Interface.ISpeakerGroupInfo[] VideoOS.Platform.SDK.Interface.ISpeakerGroupInfo.SpeakerGroups
        {
            get
            {
                VideoOS.Platform.SDK.Interface.ISpeakerGroupInfo[] temp = SpeakerGroups;

                return temp;
            }
            set
            {
                SpeakerGroups = (SpeakerGroupInfo[])value;
            }
        }
    }
}
