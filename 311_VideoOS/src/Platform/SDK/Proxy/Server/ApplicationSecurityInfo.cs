namespace VideoOS.Platform.SDK.Proxy.Server {
    using System;
    using System.Xml.Serialization;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.0.30319.17929")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://videoos.net/2/MeltaLioCSServerCommand")]
    [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverageAttribute()]
    public class ApplicationSecurityInfo : global::VideoOS.Platform.SDK.Interface.IApplicationSecurityInfo {
        
        private SmartClientSecurityInfo smartClientSecurityField;

	    global::VideoOS.Platform.SDK.Interface.ISmartClientSecurityInfo global::VideoOS.Platform.SDK.Interface.IApplicationSecurityInfo.SmartClientSecurity {
		    get {
			    SmartClientSecurityInfo ret =  SmartClientSecurity;
			    return ret;
		    }
		    set {
			    SmartClientSecurity = (SmartClientSecurityInfo)value;
		    }
	    }

        public SmartClientSecurityInfo SmartClientSecurity {
            get {
                return this.smartClientSecurityField;
            }
            set {
                this.smartClientSecurityField = value;
            }
        }
    }
}
