namespace SELRANO.SmartDesk.Alarm.Properties {
    /// <summary>
    /// The desk's user settings (connection, login, window places and sizes, alarm list options),
    /// kept per user in the user.config of this version; Upgrade takes over a former version's.
    /// </summary>
    internal sealed partial class Settings : global::System.Configuration.ApplicationSettingsBase {
        
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));
        
        public static Settings Default {
            get {
                return defaultInstance;
            }
        }
        
        /// <summary>
        /// Takes over an earlier version's settings. Where no earlier version left any, the
        /// defaults stay: Mono's settings provider would otherwise store every setting empty.
        /// </summary>
        public new void Upgrade() {
            if (this.GetPreviousVersion("IsUpdated") != null) {
                base.Upgrade();
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("90")]
        public int AlarmPreviewPictureHeight {
            get {
                return ((int)(this["AlarmPreviewPictureHeight"]));
            }
            set {
                this["AlarmPreviewPictureHeight"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool AllowPlayback {
            get {
                return ((bool)(this["AllowPlayback"]));
            }
            set {
                this["AllowPlayback"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public int Authentication {
            get {
                return ((int)(this["Authentication"]));
            }
            set {
                this["Authentication"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool Autologin {
            get {
                return ((bool)(this["Autologin"]));
            }
            set {
                this["Autologin"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string ConfigAccessHash {
            get {
                return ((string)(this["ConfigAccessHash"]));
            }
            set {
                this["ConfigAccessHash"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool Conv {
            get {
                return ((bool)(this["Conv"]));
            }
            set {
                this["Conv"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string ExportPath {
            get {
                return ((string)(this["ExportPath"]));
            }
            set {
                this["ExportPath"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Auto")]
        public string HardwareAccelerationMode {
            get {
                return ((string)(this["HardwareAccelerationMode"]));
            }
            set {
                this["HardwareAccelerationMode"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool IsUpdated {
            get {
                return ((bool)(this["IsUpdated"]));
            }
            set {
                this["IsUpdated"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string LastCameras {
            get {
                return ((string)(this["LastCameras"]));
            }
            set {
                this["LastCameras"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string LiveFormsProperties {
            get {
                return ((string)(this["LiveFormsProperties"]));
            }
            set {
                this["LiveFormsProperties"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0, 0")]
        public global::System.Drawing.Point Location {
            get {
                return ((global::System.Drawing.Point)(this["Location"]));
            }
            set {
                this["Location"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0, 0")]
        public global::System.Drawing.Point LocationAlarmPreviewForm {
            get {
                return ((global::System.Drawing.Point)(this["LocationAlarmPreviewForm"]));
            }
            set {
                this["LocationAlarmPreviewForm"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0, 0")]
        public global::System.Drawing.Point LocationListForm {
            get {
                return ((global::System.Drawing.Point)(this["LocationListForm"]));
            }
            set {
                this["LocationListForm"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool MinimizeWhenAllAlarmClosed {
            get {
                return ((bool)(this["MinimizeWhenAllAlarmClosed"]));
            }
            set {
                this["MinimizeWhenAllAlarmClosed"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public int MouseStartPosition {
            get {
                return ((int)(this["MouseStartPosition"]));
            }
            set {
                this["MouseStartPosition"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool NeedConfigLogin {
            get {
                return ((bool)(this["NeedConfigLogin"]));
            }
            set {
                this["NeedConfigLogin"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool NewestAlarmOnTop {
            get {
                return ((bool)(this["NewestAlarmOnTop"]));
            }
            set {
                this["NewestAlarmOnTop"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string Password {
            get {
                return ((string)(this["Password"]));
            }
            set {
                this["Password"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string ServerUrl {
            get {
                return ((string)(this["ServerUrl"]));
            }
            set {
                this["ServerUrl"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool ShowAlarmPreviewOnHover {
            get {
                return ((bool)(this["ShowAlarmPreviewOnHover"]));
            }
            set {
                this["ShowAlarmPreviewOnHover"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("438, 490")]
        public global::System.Drawing.Size Size {
            get {
                return ((global::System.Drawing.Size)(this["Size"]));
            }
            set {
                this["Size"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("814, 255")]
        public global::System.Drawing.Size SizeAlarmList {
            get {
                return ((global::System.Drawing.Size)(this["SizeAlarmList"]));
            }
            set {
                this["SizeAlarmList"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("503, 196")]
        public global::System.Drawing.Size SizeAlarmPreview {
            get {
                return ((global::System.Drawing.Size)(this["SizeAlarmPreview"]));
            }
            set {
                this["SizeAlarmPreview"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool StartMinimized {
            get {
                return ((bool)(this["StartMinimized"]));
            }
            set {
                this["StartMinimized"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool UseHardwareAcceleration {
            get {
                return ((bool)(this["UseHardwareAcceleration"]));
            }
            set {
                this["UseHardwareAcceleration"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool UseLastPosition {
            get {
                return ((bool)(this["UseLastPosition"]));
            }
            set {
                this["UseLastPosition"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string Username {
            get {
                return ((string)(this["Username"]));
            }
            set {
                this["Username"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public int WindowState {
            get {
                return ((int)(this["WindowState"]));
            }
            set {
                this["WindowState"] = value;
            }
        }
    }
}
