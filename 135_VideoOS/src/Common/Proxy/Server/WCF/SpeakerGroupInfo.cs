namespace VideoOS.Common.Proxy.Server.WCF
{
    [System.Diagnostics.DebuggerStepThrough()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="SpeakerGroupInfo", Namespace="http://videoos.net/2/MeltaLioCSServerCommand")]
    public class SpeakerGroupInfo : GroupInfo, VideoOS.Shared.ServerAPI.Interface.ServerAPI.ISpeakerGroupInfo, VideoOS.Shared.ServerAPI.Interface.ServerAPI.IGroupInfo {
        
        private SpeakerGroupInfo[] SpeakerGroupsField;
        
        private System.Guid[] SpeakersField;
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public SpeakerGroupInfo[] SpeakerGroups {
            get {
                return this.SpeakerGroupsField;
            }
            set {
                this.SpeakerGroupsField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Guid[] Speakers {
            get {
                return this.SpeakersField;
            }
            set {
                this.SpeakersField = value;
            }
        }
        
        VideoOS.Shared.ServerAPI.Interface.ServerAPI.ISpeakerGroupInfo[] VideoOS.Shared.ServerAPI.Interface.ServerAPI.ISpeakerGroupInfo.SpeakerGroups {
            get {
                VideoOS.Shared.ServerAPI.Interface.ServerAPI.ISpeakerGroupInfo[] g = this.SpeakerGroups;
                return g;
            }
            set {
                this.SpeakerGroups = ((SpeakerGroupInfo[])(value));
            }
        }
    }
}
