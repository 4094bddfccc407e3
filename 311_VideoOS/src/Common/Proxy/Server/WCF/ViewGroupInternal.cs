namespace VideoOS.Common.Proxy.Server.WCF {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverageAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Common.Proxy.Server")]
    public class ViewGroupInternal : object, System.Runtime.Serialization.IExtensibleDataObject, VideoOS.Platform.SDK.Interface.IViewGroup {
        
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        private ViewGroupInternalData ViewGroupDataField;
        
        private ViewGroupInfo ViewGroupInfoField;

        public System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public ViewGroupInternalData ViewGroupData
        {
            get {
                return this.ViewGroupDataField;
            }
            set {
                this.ViewGroupDataField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public ViewGroupInfo ViewGroupInfo
        {
            get {
                return this.ViewGroupInfoField;
            }
            set {
                this.ViewGroupInfoField = value;
            }
        }

        VideoOS.Platform.SDK.Interface.IViewGroupInfo VideoOS.Platform.SDK.Interface.IViewGroup.ViewGroupInfo
        {
            get { return ViewGroupInfo; }
            set { ViewGroupInfo = (ViewGroupInfo) value; }
        }

        VideoOS.Platform.SDK.Interface.IViewGroupData VideoOS.Platform.SDK.Interface.IViewGroup.ViewGroupData
        {
            get { return ViewGroupData; }
            set { ViewGroupData = (ViewGroupInternalData) value; }
        }
    }
}
