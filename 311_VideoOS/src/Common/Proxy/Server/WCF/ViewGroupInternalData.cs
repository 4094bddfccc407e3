namespace VideoOS.Common.Proxy.Server.WCF {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverageAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Common.Proxy.Server")]
    public class ViewGroupInternalData : object, System.Runtime.Serialization.IExtensibleDataObject, VideoOS.Platform.SDK.Interface.IViewGroupData {
        
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        private int DataVersionField;
        
        private string ViewGroupDataXmlField;
        
        private int XmlVersionField;

        public System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int DataVersion
        {
            get {
                return this.DataVersionField;
            }
            set {
                this.DataVersionField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string ViewGroupDataXml
        {
            get {
                return this.ViewGroupDataXmlField;
            }
            set {
                this.ViewGroupDataXmlField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int XmlVersion
        {
            get {
                return this.XmlVersionField;
            }
            set {
                this.XmlVersionField = value;
            }
        }

        System.Xml.XmlNode VideoOS.Platform.SDK.Interface.IViewGroupData.ViewGroupDataXml
        {
            get { return Utilities.Xml.SafeXmlDocument.LoadXml(ViewGroupDataXml); }
            set
            {
                if (value != null && value.Attributes?["xmlns"] == null)
                {
                    if (value is System.Xml.XmlElement)
                        (value as System.Xml.XmlElement).SetAttribute("xmlns", "");
                }

                ViewGroupDataXml = value?.OuterXml;
            }
        }
    }
}
