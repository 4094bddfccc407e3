namespace VideoOS.Common.Proxy.Server.WCF
{
    [System.Diagnostics.DebuggerStepThrough()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="MicrophoneGroupInfo", Namespace="http://videoos.net/2/MeltaLioCSServerCommand")]
    public class MicrophoneGroupInfo : GroupInfo, VideoOS.Shared.ServerAPI.Interface.ServerAPI.IMicrophoneGroupInfo, VideoOS.Shared.ServerAPI.Interface.ServerAPI.IGroupInfo {
        
        private MicrophoneGroupInfo[] MicrophoneGroupsField;
        
        private System.Guid[] MicrophonesField;
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public MicrophoneGroupInfo[] MicrophoneGroups {
            get {
                return this.MicrophoneGroupsField;
            }
            set {
                this.MicrophoneGroupsField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Guid[] Microphones {
            get {
                return this.MicrophonesField;
            }
            set {
                this.MicrophonesField = value;
            }
        }
        
        VideoOS.Shared.ServerAPI.Interface.ServerAPI.IMicrophoneGroupInfo[] VideoOS.Shared.ServerAPI.Interface.ServerAPI.IMicrophoneGroupInfo.MicrophoneGroups {
            get {
                VideoOS.Shared.ServerAPI.Interface.ServerAPI.IMicrophoneGroupInfo[] g = this.MicrophoneGroups;
                return g;
            }
            set {
                this.MicrophoneGroups = ((MicrophoneGroupInfo[])(value));
            }
        }
    }
}
