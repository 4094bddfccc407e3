namespace VideoOS.Platform.SDK.Proxy.Server {
    using System;
    using System.Xml.Serialization;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.0.30319.17929")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://videoos.net/2/MeltaLioCSServerCommand")]
    [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverageAttribute()]
    public class BookmarkSettingInfo : global::VideoOS.Platform.SDK.Interface.IBookmarkSettingInfo {
        
        private int defaultPreTimeSecField;
        
        private int defaultPostTimeSecField;
        
        public int DefaultPreTimeSec {
            get {
                return this.defaultPreTimeSecField;
            }
            set {
                this.defaultPreTimeSecField = value;
            }
        }
        
        public int DefaultPostTimeSec {
            get {
                return this.defaultPostTimeSecField;
            }
            set {
                this.defaultPostTimeSecField = value;
            }
        }
    }
}
