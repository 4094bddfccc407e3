namespace VideoOS.RemoteClient.Plugin.Alert.Properties {
    
    
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "9.0.0.0")]
    internal sealed partial class Settings : global::System.Configuration.ApplicationSettingsBase {
        
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));
        
        public static Settings Default {
            get {
                return defaultInstance;
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("http://alert-server.example:9001/GenericXmlDataService")]
        [global::System.Configuration.SpecialSettingAttribute(global::System.Configuration.SpecialSetting.WebServiceUrl)]
        public string VideoOS_RemoteClient_Plugin_Alert_GenericXmlDataService_GenericXmlDataWebService {
            get {
                return ((string)(this["VideoOS_RemoteClient_Plugin_Alert_GenericXmlDataService_GenericXmlDataWebService"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("http://alert-server.example:9001/GenericXmlDataService")]
        [global::System.Configuration.SpecialSettingAttribute(global::System.Configuration.SpecialSetting.WebServiceUrl)]
        public string VideoOS_RemoteClient_Plugin_Alert_GenericXmlDataService_GenericXmlDataWebService1 {
            get {
                return ((string)(this["VideoOS_RemoteClient_Plugin_Alert_GenericXmlDataService_GenericXmlDataWebService1"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("http://alert-server.example:9001/GenericXmlDataService")]
        [global::System.Configuration.SpecialSettingAttribute(global::System.Configuration.SpecialSetting.WebServiceUrl)]
        public string VideoOS_RemoteClient_Plugin_AgentVI_GenericXmlDataService_GenericXmlDataWebService {
            get {
                return ((string)(this["VideoOS_RemoteClient_Plugin_AgentVI_GenericXmlDataService_GenericXmlDataWebService"]));
            }
        }
    }
}
