namespace VideoOS.Management.Server.Properties
{
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    internal partial class ConfigurationApiResources
    {
        internal static string WizardChangePasswordHardware {
            get {
                return ResourceManager.GetString("WizardChangePasswordHardware", resourceCulture);
            }
        }
        
        internal static string WizardClearView {
            get {
                return ResourceManager.GetString("WizardClearView", resourceCulture);
            }
        }
        
        internal static string WizardClearViewItem {
            get {
                return ResourceManager.GetString("WizardClearViewItem", resourceCulture);
            }
        }
        
        internal static string WizardClientLogOnSupported {
            get {
                return ResourceManager.GetString("WizardClientLogOnSupported", resourceCulture);
            }
        }
        
        internal static string WizardCopyRole {
            get {
                return ResourceManager.GetString("WizardCopyRole", resourceCulture);
            }
        }
        
        internal static string WizardDefaultPtzPreset {
            get {
                return ResourceManager.GetString("WizardDefaultPtzPreset", resourceCulture);
            }
        }
        
        internal static string WizardDefaultPtzPresetUnset {
            get {
                return ResourceManager.GetString("WizardDefaultPtzPresetUnset", resourceCulture);
            }
        }
        
        internal static string WizardDeleteHardware {
            get {
                return ResourceManager.GetString("WizardDeleteHardware", resourceCulture);
            }
        }
        
        internal static string WizardDisableEncryption {
            get {
                return ResourceManager.GetString("WizardDisableEncryption", resourceCulture);
            }
        }
        
        internal static string WizardEnableEncryption {
            get {
                return ResourceManager.GetString("WizardEnableEncryption", resourceCulture);
            }
        }
        
        internal static string WizardFindSearchTemplates {
            get {
                return ResourceManager.GetString("WizardFindSearchTemplates", resourceCulture);
            }
        }
        
        internal static string WizardGetClientLoginTimeProfile {
            get {
                return ResourceManager.GetString("WizardGetClientLoginTimeProfile", resourceCulture);
            }
        }
        
        internal static string WizardGetDefaultTimeProfile {
            get {
                return ResourceManager.GetString("WizardGetDefaultTimeProfile", resourceCulture);
            }
        }
        
        internal static string WizardGetDevicePresets {
            get {
                return ResourceManager.GetString("WizardGetDevicePresets", resourceCulture);
            }
        }
        
        internal static string WizardGetDRARIVELOptionProperties {
            get {
                return ResourceManager.GetString("WizardGetDRARIVELOptionProperties", resourceCulture);
            }
        }
        
        internal static string WizardGetSearchTemplate {
            get {
                return ResourceManager.GetString("WizardGetSearchTemplate", resourceCulture);
            }
        }
        
        internal static string WizardLoadTasks {
            get {
                return ResourceManager.GetString("WizardLoadTasks", resourceCulture);
            }
        }
        
        internal static string WizardMatrixCommand {
            get {
                return ResourceManager.GetString("WizardMatrixCommand", resourceCulture);
            }
        }
        
        internal static string WizardDRARIVELItemDataVersionSum {
            get {
                return ResourceManager.GetString("WizardDRARIVELItemDataVersionSum", resourceCulture);
            }
        }
        
        internal static string WizardMoveArchiveStorage {
            get {
                return ResourceManager.GetString("WizardMoveArchiveStorage", resourceCulture);
            }
        }
        
        internal static string WizardMoveFailoverGroup {
            get {
                return ResourceManager.GetString("WizardMoveFailoverGroup", resourceCulture);
            }
        }
        
        internal static string WizardMoveHardware {
            get {
                return ResourceManager.GetString("WizardMoveHardware", resourceCulture);
            }
        }
        
        internal static string WizardMoveRecordingStorage {
            get {
                return ResourceManager.GetString("WizardMoveRecordingStorage", resourceCulture);
            }
        }
        
        internal static string WizardQueryIsPermittedTimeBasedAction {
            get {
                return ResourceManager.GetString("WizardQueryIsPermittedTimeBasedAction", resourceCulture);
            }
        }
        
        internal static string WizardQueryUsersWithAccess {
            get {
                return ResourceManager.GetString("WizardQueryUsersWithAccess", resourceCulture);
            }
        }
        
        internal static string WizardReadPasswordHardware {
            get {
                return ResourceManager.GetString("WizardReadPasswordHardware", resourceCulture);
            }
        }
        
        internal static string WizardRemoveAccessControlGroup {
            get {
                return ResourceManager.GetString("WizardRemoveAccessControlGroup", resourceCulture);
            }
        }
        
        internal static string WizardRemoveAccessControlGroupMember {
            get {
                return ResourceManager.GetString("WizardRemoveAccessControlGroupMember", resourceCulture);
            }
        }
        
        internal static string WizardRemoveAlarmDefinition {
            get {
                return ResourceManager.GetString("WizardRemoveAlarmDefinition", resourceCulture);
            }
        }
        
        internal static string WizardRemoveAnalyticsEvent {
            get {
                return ResourceManager.GetString("WizardRemoveAnalyticsEvent", resourceCulture);
            }
        }
        
        internal static string WizardRemoveAppointment {
            get {
                return ResourceManager.GetString("WizardRemoveAppointment", resourceCulture);
            }
        }
        
        internal static string WizardRemoveAppointmentVariance {
            get {
                return ResourceManager.GetString("WizardRemoveAppointmentVariance", resourceCulture);
            }
        }
        
        internal static string WizardRemoveArchiveStorage {
            get {
                return ResourceManager.GetString("WizardRemoveArchiveStorage", resourceCulture);
            }
        }
        
        internal static string WizardRemoveBasicOwnerInfo {
            get {
                return ResourceManager.GetString("WizardRemoveBasicOwnerInfo", resourceCulture);
            }
        }
        
        internal static string WizardRemoveBasicUser {
            get {
                return ResourceManager.GetString("WizardRemoveBasicUser", resourceCulture);
            }
        }
        
        internal static string WizardRemoveCameras {
            get {
                return ResourceManager.GetString("WizardRemoveCameras", resourceCulture);
            }
        }
        
        internal static string WizardRemoveClientProfile {
            get {
                return ResourceManager.GetString("WizardRemoveClientProfile", resourceCulture);
            }
        }
        
        internal static string WizardRemoveDeviceGroupMember {
            get {
                return ResourceManager.GetString("WizardRemoveDeviceGroupMember", resourceCulture);
            }
        }
        
        internal static string WizardRemoveEvidenceLockProfile {
            get {
                return ResourceManager.GetString("WizardRemoveEvidenceLockProfile", resourceCulture);
            }
        }
        
        internal static string WizardRemoveFailoverGroup {
            get {
                return ResourceManager.GetString("WizardRemoveFailoverGroup", resourceCulture);
            }
        }
        
        internal static string WizardRemoveGenericEvent {
            get {
                return ResourceManager.GetString("WizardRemoveGenericEvent", resourceCulture);
            }
        }
        
        internal static string WizardRemoveGenericEventDataSource {
            get {
                return ResourceManager.GetString("WizardRemoveGenericEventDataSource", resourceCulture);
            }
        }
        
        internal static string WizardRemoveGisMapLocation {
            get {
                return ResourceManager.GetString("WizardRemoveGisMapLocation", resourceCulture);
            }
        }
        
        internal static string WizardRemoveGroup {
            get {
                return ResourceManager.GetString("WizardRemoveGroup", resourceCulture);
            }
        }
        
        internal static string WizardRemoveGroupMember {
            get {
                return ResourceManager.GetString("WizardRemoveGroupMember", resourceCulture);
            }
        }
        
        internal static string WizardRemoveLayout {
            get {
                return ResourceManager.GetString("WizardRemoveLayout", resourceCulture);
            }
        }
        
        internal static string WizardRemoveMatrix {
            get {
                return ResourceManager.GetString("WizardRemoveMatrix", resourceCulture);
            }
        }
        
        internal static string WizardRemoveDRARIVELItem {
            get {
                return ResourceManager.GetString("WizardRemoveDRARIVELItem", resourceCulture);
            }
        }
        
        internal static string WizardRemoveDRARIVELKind {
            get {
                return ResourceManager.GetString("WizardRemoveDRARIVELKind", resourceCulture);
            }
        }
        
        internal static string WizardRemoveMonitor {
            get {
                return ResourceManager.GetString("WizardRemoveMonitor", resourceCulture);
            }
        }
        
        internal static string WizardRemoveNotificationProfile {
            get {
                return ResourceManager.GetString("WizardRemoveNotificationProfile", resourceCulture);
            }
        }
        
        internal static string WizardRemovePatrollingEntry {
            get {
                return ResourceManager.GetString("WizardRemovePatrollingEntry", resourceCulture);
            }
        }
        
        internal static string WizardRemovePatrollingProfile {
            get {
                return ResourceManager.GetString("WizardRemovePatrollingProfile", resourceCulture);
            }
        }
        
        internal static string WizardRemovePtzPreset {
            get {
                return ResourceManager.GetString("WizardRemovePtzPreset", resourceCulture);
            }
        }
        
        internal static string WizardRemoveRecordingServer {
            get {
                return ResourceManager.GetString("WizardRemoveRecordingServer", resourceCulture);
            }
        }
        
        internal static string WizardRemoveRecurringAppointment {
            get {
                return ResourceManager.GetString("WizardRemoveRecurringAppointment", resourceCulture);
            }
        }
        
        internal static string WizardRemoveRole {
            get {
                return ResourceManager.GetString("WizardRemoveRole", resourceCulture);
            }
        }
        
        internal static string WizardRemoveRoleMember {
            get {
                return ResourceManager.GetString("WizardRemoveRoleMember", resourceCulture);
            }
        }
        
        internal static string WizardRemoveSearchTemplate {
            get {
                return ResourceManager.GetString("WizardRemoveSearchTemplate", resourceCulture);
            }
        }
        
        internal static string WizardRemoveStateGroup {
            get {
                return ResourceManager.GetString("WizardRemoveStateGroup", resourceCulture);
            }
        }
        
        internal static string WizardRemoveStorage {
            get {
                return ResourceManager.GetString("WizardRemoveStorage", resourceCulture);
            }
        }
        
        internal static string WizardRemoveStream {
            get {
                return ResourceManager.GetString("WizardRemoveStream", resourceCulture);
            }
        }
        
        internal static string WizardRemoveTimeProfile {
            get {
                return ResourceManager.GetString("WizardRemoveTimeProfile", resourceCulture);
            }
        }
        
        internal static string WizardRemoveUserDefinedEvent {
            get {
                return ResourceManager.GetString("WizardRemoveUserDefinedEvent", resourceCulture);
            }
        }
        
        internal static string WizardRemoveVideoWall {
            get {
                return ResourceManager.GetString("WizardRemoveVideoWall", resourceCulture);
            }
        }
        
        internal static string WizardRemoveVideoWallPreset {
            get {
                return ResourceManager.GetString("WizardRemoveVideoWallPreset", resourceCulture);
            }
        }
        
        internal static string WizardRemoveView {
            get {
                return ResourceManager.GetString("WizardRemoveView", resourceCulture);
            }
        }
        
        internal static string WizardRemoveViewGroup {
            get {
                return ResourceManager.GetString("WizardRemoveViewGroup", resourceCulture);
            }
        }
        
        internal static string WizardRemoveZone {
            get {
                return ResourceManager.GetString("WizardRemoveZone", resourceCulture);
            }
        }
        
        internal static string WizardRequestLicense {
            get {
                return ResourceManager.GetString("WizardRequestLicense", resourceCulture);
            }
        }
        
        internal static string WizardScanHardware {
            get {
                return ResourceManager.GetString("WizardScanHardware", resourceCulture);
            }
        }
        
        internal static string WizardScanHardwareExpress {
            get {
                return ResourceManager.GetString("WizardScanHardwareExpress", resourceCulture);
            }
        }
        
        internal static string WizardSetClientLoginTimeProfile {
            get {
                return ResourceManager.GetString("WizardSetClientLoginTimeProfile", resourceCulture);
            }
        }
        
        internal static string WizardSetClientProfile {
            get {
                return ResourceManager.GetString("WizardSetClientProfile", resourceCulture);
            }
        }
        
        internal static string WizardSetDefaultTimeProfile {
            get {
                return ResourceManager.GetString("WizardSetDefaultTimeProfile", resourceCulture);
            }
        }
        
        internal static string WizardSetDRARIVELOptionProperties {
            get {
                return ResourceManager.GetString("WizardSetDRARIVELOptionProperties", resourceCulture);
            }
        }
        
        internal static string WizardTruncateStorageOnOtherRecordingServer {
            get {
                return ResourceManager.GetString("WizardTruncateStorageOnOtherRecordingServer", resourceCulture);
            }
        }
        
        internal static string WizardUpdateLicense {
            get {
                return ResourceManager.GetString("WizardUpdateLicense", resourceCulture);
            }
        }
        
        internal static string WizardUpdateSearchTemplate {
            get {
                return ResourceManager.GetString("WizardUpdateSearchTemplate", resourceCulture);
            }
        }
        
        internal static string XOutOfYPattern {
            get {
                return ResourceManager.GetString("XOutOfYPattern", resourceCulture);
            }
        }
        
        internal static string ZoneFolder {
            get {
                return ResourceManager.GetString("ZoneFolder", resourceCulture);
            }
        }
    }
}
