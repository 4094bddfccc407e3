namespace VideoOS.RemoteClient.Application.Managers.AuditLog.resources {
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    //  System.Resources.ResGen ve ReportGenerator tarafından (ResXFileCodeGenerator) StronglyTypedResourceBuilder
    //  sınıfı üzerinden oluşturulturlmuştur.
    //  Üyelerden kaldırmak veya eklemek için .ResX dosyanızı düzenleyin ve /str seçeneğiyle
    //  yeniden çalıştırın veya projenizi yeniden oluşturun.
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "18.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Strings {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Strings() {
        }
        
        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("VideoOS.RemoteClient.Application.Managers.AuditLog.resources.Strings", typeof(Strings).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Overrides the current thread's CurrentUICulture property for all
        ///   resource lookups using this strongly typed resource class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        internal static string AddPtzPreset {
            get {
                return ResourceManager.GetString("AddPtzPreset", resourceCulture);
            }
        }
        
        internal static string CameraPrivacyProtectionApplied {
            get {
                return ResourceManager.GetString("CameraPrivacyProtectionApplied", resourceCulture);
            }
        }
        
        internal static string CameraPrivacyProtectionLifted {
            get {
                return ResourceManager.GetString("CameraPrivacyProtectionLifted", resourceCulture);
            }
        }
        
        internal static string CameraSnapshot {
            get {
                return ResourceManager.GetString("CameraSnapshot", resourceCulture);
            }
        }
        
        internal static string DeletePtzPreset {
            get {
                return ResourceManager.GetString("DeletePtzPreset", resourceCulture);
            }
        }
        
        internal static string Enum_AccessGranted_Default {
            get {
                return ResourceManager.GetString("Enum_AccessGranted_Default", resourceCulture);
            }
        }
        
        internal static string Enum_AccessGranted_Denied {
            get {
                return ResourceManager.GetString("Enum_AccessGranted_Denied", resourceCulture);
            }
        }
        
        internal static string Enum_AccessGranted_Granted {
            get {
                return ResourceManager.GetString("Enum_AccessGranted_Granted", resourceCulture);
            }
        }
        
        internal static string Enum_AuditType_CameraPrivacyProtection {
            get {
                return ResourceManager.GetString("Enum_AuditType_CameraPrivacyProtection", resourceCulture);
            }
        }
        
        internal static string Enum_AuditType_CameraSnapshot {
            get {
                return ResourceManager.GetString("Enum_AuditType_CameraSnapshot", resourceCulture);
            }
        }
        
        internal static string Enum_AuditType_Export {
            get {
                return ResourceManager.GetString("Enum_AuditType_Export", resourceCulture);
            }
        }
        
        internal static string Enum_AuditType_MapControl {
            get {
                return ResourceManager.GetString("Enum_AuditType_MapControl", resourceCulture);
            }
        }
        
        internal static string Enum_AuditType_Print {
            get {
                return ResourceManager.GetString("Enum_AuditType_Print", resourceCulture);
            }
        }
        
        internal static string Enum_AuditType_PtzPresets {
            get {
                return ResourceManager.GetString("Enum_AuditType_PtzPresets", resourceCulture);
            }
        }
        
        internal static string Enum_AuditType_Search {
            get {
                return ResourceManager.GetString("Enum_AuditType_Search", resourceCulture);
            }
        }
        
        internal static string Enum_AuditType_UserLogOut {
            get {
                return ResourceManager.GetString("Enum_AuditType_UserLogOut", resourceCulture);
            }
        }
        
        internal static string Enum_AuditType_VideoWallControl {
            get {
                return ResourceManager.GetString("Enum_AuditType_VideoWallControl", resourceCulture);
            }
        }
        
        internal static string Enum_ResourceType_Camera {
            get {
                return ResourceManager.GetString("Enum_ResourceType_Camera", resourceCulture);
            }
        }
        
        internal static string Enum_ResourceType_Export {
            get {
                return ResourceManager.GetString("Enum_ResourceType_Export", resourceCulture);
            }
        }
        
        internal static string Enum_ResourceType_Hot_zone {
            get {
                return ResourceManager.GetString("Enum_ResourceType_Hot_zone", resourceCulture);
            }
        }
        
        internal static string Enum_ResourceType_Microphone {
            get {
                return ResourceManager.GetString("Enum_ResourceType_Microphone", resourceCulture);
            }
        }
        
        internal static string Enum_ResourceType_PtzPreset {
            get {
                return ResourceManager.GetString("Enum_ResourceType_PtzPreset", resourceCulture);
            }
        }
        
        internal static string Enum_ResourceType_Search {
            get {
                return ResourceManager.GetString("Enum_ResourceType_Search", resourceCulture);
            }
        }
        
        internal static string Enum_ResourceType_Server {
            get {
                return ResourceManager.GetString("Enum_ResourceType_Server", resourceCulture);
            }
        }
        
        internal static string Enum_ResourceType_Speaker {
            get {
                return ResourceManager.GetString("Enum_ResourceType_Speaker", resourceCulture);
            }
        }
        
        internal static string Enum_ResourceType_VideoWallMonitor {
            get {
                return ResourceManager.GetString("Enum_ResourceType_VideoWallMonitor", resourceCulture);
            }
        }
        
        internal static string Enum_Status_Success {
            get {
                return ResourceManager.GetString("Enum_Status_Success", resourceCulture);
            }
        }
        
        internal static string ExportBegun {
            get {
                return ResourceManager.GetString("ExportBegun", resourceCulture);
            }
        }
        
        internal static string ExportCanceled {
            get {
                return ResourceManager.GetString("ExportCanceled", resourceCulture);
            }
        }
        
        internal static string ExportCompleted {
            get {
                return ResourceManager.GetString("ExportCompleted", resourceCulture);
            }
        }
        
        internal static string ExportDenied {
            get {
                return ResourceManager.GetString("ExportDenied", resourceCulture);
            }
        }
        
        internal static string ExportFailed {
            get {
                return ResourceManager.GetString("ExportFailed", resourceCulture);
            }
        }
        
        internal static string LogType_Audit {
            get {
                return ResourceManager.GetString("LogType_Audit", resourceCulture);
            }
        }
        
        internal static string MapNavigationServerChanged {
            get {
                return ResourceManager.GetString("MapNavigationServerChanged", resourceCulture);
            }
        }
        
        internal static string MonitorLayoutCameraPlaced {
            get {
                return ResourceManager.GetString("MonitorLayoutCameraPlaced", resourceCulture);
            }
        }
        
        internal static string MonitorLayoutViewItemPlaced {
            get {
                return ResourceManager.GetString("MonitorLayoutViewItemPlaced", resourceCulture);
            }
        }
        
        internal static string Print {
            get {
                return ResourceManager.GetString("Print", resourceCulture);
            }
        }
        
        internal static string SearchStarted {
            get {
                return ResourceManager.GetString("SearchStarted", resourceCulture);
            }
        }
        
        internal static string UpdatePtzPresetName {
            get {
                return ResourceManager.GetString("UpdatePtzPresetName", resourceCulture);
            }
        }
        
        internal static string UpdatePtzPresetPosition {
            get {
                return ResourceManager.GetString("UpdatePtzPresetPosition", resourceCulture);
            }
        }
        
        internal static string UserLoggedOut {
            get {
                return ResourceManager.GetString("UserLoggedOut", resourceCulture);
            }
        }
    }
}
