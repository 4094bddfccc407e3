namespace VideoOS.Installer.Sequencer.Properties {
    
    
    /// <summary>
    /// Strongly-typed and grouped application settings class (Settings.Designer.cs).
    /// </summary>
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "15.3.0.0")]
    internal sealed partial class Settings : global::System.Configuration.ApplicationSettingsBase {
        
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));
        
        public static Settings Default {
            get {
                return defaultInstance;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("SSCMRegister.exe")]
        public string SSCMRegisterFileName {
            get {
                return ((string)(this["SSCMRegisterFileName"]));
            }
            set {
                this["SSCMRegisterFileName"] = value;
            }
        }
    }
}
