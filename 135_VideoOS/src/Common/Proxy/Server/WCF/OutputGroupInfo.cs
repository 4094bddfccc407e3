namespace VideoOS.Common.Proxy.Server.WCF
{
    [System.Diagnostics.DebuggerStepThrough()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="OutputGroupInfo", Namespace="http://videoos.net/2/MeltaLioCSServerCommand")]
    public class OutputGroupInfo : GroupInfo, VideoOS.Shared.ServerAPI.Interface.ServerAPI.IOutputGroupInfo, VideoOS.Shared.ServerAPI.Interface.ServerAPI.IGroupInfo {
        
        private OutputGroupInfo[] OutputGroupsField;
        
        private System.Guid[] OutputsField;
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public OutputGroupInfo[] OutputGroups {
            get {
                return this.OutputGroupsField;
            }
            set {
                this.OutputGroupsField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Guid[] Outputs {
            get {
                return this.OutputsField;
            }
            set {
                this.OutputsField = value;
            }
        }
        
        VideoOS.Shared.ServerAPI.Interface.ServerAPI.IOutputGroupInfo[] VideoOS.Shared.ServerAPI.Interface.ServerAPI.IOutputGroupInfo.OutputGroups {
            get {
                VideoOS.Shared.ServerAPI.Interface.ServerAPI.IOutputGroupInfo[] g = this.OutputGroups;
                return g;
            }
            set {
                this.OutputGroups = ((OutputGroupInfo[])(value));
            }
        }
    }
}
