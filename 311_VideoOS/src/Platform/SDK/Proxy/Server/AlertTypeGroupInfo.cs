namespace VideoOS.Platform.SDK.Proxy.Server {
    using System;
    using System.Xml.Serialization;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.0.30319.17929")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://videoos.net/2/MeltaLioCSServerCommand")]
    [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverageAttribute()]
    public class AlertTypeGroupInfo : GroupInfo, global::VideoOS.Platform.SDK.Interface.IAlertTypeGroupInfo {
        
        private AlertTypeGroupInfo[] alertTypeGroupsField;
        
        private System.Guid[] alertTypesField;

	    global::VideoOS.Platform.SDK.Interface.IAlertTypeGroupInfo[] global::VideoOS.Platform.SDK.Interface.IAlertTypeGroupInfo.AlertTypeGroups {
		    get {
			    AlertTypeGroupInfo[] ret =  AlertTypeGroups;
			    return ret;
		    }
		    set {
			    AlertTypeGroups = (AlertTypeGroupInfo[])value;
		    }
	    }

        public AlertTypeGroupInfo[] AlertTypeGroups {
            get {
                return this.alertTypeGroupsField;
            }
            set {
                this.alertTypeGroupsField = value;
            }
        }
        
        public System.Guid[] AlertTypes {
            get {
                return this.alertTypesField;
            }
            set {
                this.alertTypesField = value;
            }
        }
    }
}
