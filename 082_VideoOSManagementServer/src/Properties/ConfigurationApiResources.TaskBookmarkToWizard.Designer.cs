namespace VideoOS.Management.Server.Properties {
    internal partial class ConfigurationApiResources {
        
        internal static string TaskBookmarkSearch {
            get {
                return ResourceManager.GetString("TaskBookmarkSearch", resourceCulture);
            }
        }
        
        internal static string TaskBookmarkSearchFromBookmark {
            get {
                return ResourceManager.GetString("TaskBookmarkSearchFromBookmark", resourceCulture);
            }
        }
        
        internal static string TaskBookmarkSearchTime {
            get {
                return ResourceManager.GetString("TaskBookmarkSearchTime", resourceCulture);
            }
        }
        
        internal static string TaskEvidenceLockNewReference {
            get {
                return ResourceManager.GetString("TaskEvidenceLockNewReference", resourceCulture);
            }
        }
        
        internal static string TimeProfileAllDayEventName {
            get {
                return ResourceManager.GetString("TimeProfileAllDayEventName", resourceCulture);
            }
        }
        
        internal static string TimeProfileAppointmentSubjectName {
            get {
                return ResourceManager.GetString("TimeProfileAppointmentSubjectName", resourceCulture);
            }
        }
        
        internal static string TimeProfileEndDateName {
            get {
                return ResourceManager.GetString("TimeProfileEndDateName", resourceCulture);
            }
        }
        
        internal static string TimeProfileOriginalStartDateName {
            get {
                return ResourceManager.GetString("TimeProfileOriginalStartDateName", resourceCulture);
            }
        }
        
        internal static string TimeProfileRecurrenceAppointmentRootIdName {
            get {
                return ResourceManager.GetString("TimeProfileRecurrenceAppointmentRootIdName", resourceCulture);
            }
        }
        
        internal static string TimeProfileRecurrenceDescriptionName {
            get {
                return ResourceManager.GetString("TimeProfileRecurrenceDescriptionName", resourceCulture);
            }
        }
        
        internal static string TimeProfileRecurrenceDurationName {
            get {
                return ResourceManager.GetString("TimeProfileRecurrenceDurationName", resourceCulture);
            }
        }
        
        internal static string TimeProfileRecurrenceOccurrenceDurationName {
            get {
                return ResourceManager.GetString("TimeProfileRecurrenceOccurrenceDurationName", resourceCulture);
            }
        }
        
        internal static string TimeProfileRecurrenceOccurrenceStartTimeName {
            get {
                return ResourceManager.GetString("TimeProfileRecurrenceOccurrenceStartTimeName", resourceCulture);
            }
        }
        
        internal static string TimeProfileRecurrenceOccurrenceStartTimeNameTip {
            get {
                return ResourceManager.GetString("TimeProfileRecurrenceOccurrenceStartTimeNameTip", resourceCulture);
            }
        }
        
        internal static string TimeProfileRecurrencePatternDayOfMonthName {
            get {
                return ResourceManager.GetString("TimeProfileRecurrencePatternDayOfMonthName", resourceCulture);
            }
        }
        
        internal static string TimeProfileRecurrencePatternDayOfMonthTip {
            get {
                return ResourceManager.GetString("TimeProfileRecurrencePatternDayOfMonthTip", resourceCulture);
            }
        }
        
        internal static string TimeProfileRecurrencePatternDaysOfWeekName {
            get {
                return ResourceManager.GetString("TimeProfileRecurrencePatternDaysOfWeekName", resourceCulture);
            }
        }
        
        internal static string TimeProfileRecurrencePatternDaysOfWeekTip {
            get {
                return ResourceManager.GetString("TimeProfileRecurrencePatternDaysOfWeekTip", resourceCulture);
            }
        }
        
        internal static string TimeProfileRecurrencePatternFrequencyName {
            get {
                return ResourceManager.GetString("TimeProfileRecurrencePatternFrequencyName", resourceCulture);
            }
        }
        
        internal static string TimeProfileRecurrencePatternIntervalName {
            get {
                return ResourceManager.GetString("TimeProfileRecurrencePatternIntervalName", resourceCulture);
            }
        }
        
        internal static string TimeProfileRecurrencePatternMonthOfYearName {
            get {
                return ResourceManager.GetString("TimeProfileRecurrencePatternMonthOfYearName", resourceCulture);
            }
        }
        
        internal static string TimeProfileRecurrencePatternMonthOfYearTip {
            get {
                return ResourceManager.GetString("TimeProfileRecurrencePatternMonthOfYearTip", resourceCulture);
            }
        }
        
        internal static string TimeProfileRecurrencePatternOccurrenceOfDayInMonthName {
            get {
                return ResourceManager.GetString("TimeProfileRecurrencePatternOccurrenceOfDayInMonthName", resourceCulture);
            }
        }
        
        internal static string TimeProfileRecurrencePatternOccurrenceOfDayInMonthTip {
            get {
                return ResourceManager.GetString("TimeProfileRecurrencePatternOccurrenceOfDayInMonthTip", resourceCulture);
            }
        }
        
        internal static string TimeProfileRecurrencePatternTypeName {
            get {
                return ResourceManager.GetString("TimeProfileRecurrencePatternTypeName", resourceCulture);
            }
        }
        
        internal static string TimeProfileRecurrencePatternTypeTip {
            get {
                return ResourceManager.GetString("TimeProfileRecurrencePatternTypeTip", resourceCulture);
            }
        }
        
        internal static string TimeProfileRecurrenceRangeEndDateName {
            get {
                return ResourceManager.GetString("TimeProfileRecurrenceRangeEndDateName", resourceCulture);
            }
        }
        
        internal static string TimeProfileRecurrenceRangeLimitName {
            get {
                return ResourceManager.GetString("TimeProfileRecurrenceRangeLimitName", resourceCulture);
            }
        }
        
        internal static string TimeProfileRecurrenceRangeMaxOccurrencesName {
            get {
                return ResourceManager.GetString("TimeProfileRecurrenceRangeMaxOccurrencesName", resourceCulture);
            }
        }
        
        internal static string TimeProfileRecurrenceRangeStartDateName {
            get {
                return ResourceManager.GetString("TimeProfileRecurrenceRangeStartDateName", resourceCulture);
            }
        }
        
        internal static string TimeProfileStartDateName {
            get {
                return ResourceManager.GetString("TimeProfileStartDateName", resourceCulture);
            }
        }
        
        internal static string TimeProfileSunclockGPSCoordinateName {
            get {
                return ResourceManager.GetString("TimeProfileSunclockGPSCoordinateName", resourceCulture);
            }
        }
        
        internal static string TimeProfileSunclockGPSCoordinateTip {
            get {
                return ResourceManager.GetString("TimeProfileSunclockGPSCoordinateTip", resourceCulture);
            }
        }
        
        internal static string TimeProfileSunclockSunriseName {
            get {
                return ResourceManager.GetString("TimeProfileSunclockSunriseName", resourceCulture);
            }
        }
        
        internal static string TimeProfileSunclockSunriseTip {
            get {
                return ResourceManager.GetString("TimeProfileSunclockSunriseTip", resourceCulture);
            }
        }
        
        internal static string TimeProfileSunclockSunsetName {
            get {
                return ResourceManager.GetString("TimeProfileSunclockSunsetName", resourceCulture);
            }
        }
        
        internal static string TimeProfileSunclockSunsetTip {
            get {
                return ResourceManager.GetString("TimeProfileSunclockSunsetTip", resourceCulture);
            }
        }
        
        internal static string TimeProfileSunclockTimeZoneName {
            get {
                return ResourceManager.GetString("TimeProfileSunclockTimeZoneName", resourceCulture);
            }
        }
        
        internal static string TimeProfileSunclockTimeZoneTip {
            get {
                return ResourceManager.GetString("TimeProfileSunclockTimeZoneTip", resourceCulture);
            }
        }
        
        internal static string TimeProfileTypeCalendar {
            get {
                return ResourceManager.GetString("TimeProfileTypeCalendar", resourceCulture);
            }
        }
        
        internal static string TimeProfileTypeName {
            get {
                return ResourceManager.GetString("TimeProfileTypeName", resourceCulture);
            }
        }
        
        internal static string TimeProfileTypeSunclock {
            get {
                return ResourceManager.GetString("TimeProfileTypeSunclock", resourceCulture);
            }
        }
        
        internal static string TimeProfileVarianceDate {
            get {
                return ResourceManager.GetString("TimeProfileVarianceDate", resourceCulture);
            }
        }
        
        internal static string TimeProfileVarianceEndDateName {
            get {
                return ResourceManager.GetString("TimeProfileVarianceEndDateName", resourceCulture);
            }
        }
        
        internal static string TimeProfileVarianceOriginalStartDateName {
            get {
                return ResourceManager.GetString("TimeProfileVarianceOriginalStartDateName", resourceCulture);
            }
        }
        
        internal static string TimeProfileVarianceSelect {
            get {
                return ResourceManager.GetString("TimeProfileVarianceSelect", resourceCulture);
            }
        }
        
        internal static string TimeProfileVarianceStartDateName {
            get {
                return ResourceManager.GetString("TimeProfileVarianceStartDateName", resourceCulture);
            }
        }
        
        internal static string ToolOption_AuditDaysToKeep {
            get {
                return ResourceManager.GetString("ToolOption_AuditDaysToKeep", resourceCulture);
            }
        }
        
        internal static string ToolOption_AuditLogEnabled {
            get {
                return ResourceManager.GetString("ToolOption_AuditLogEnabled", resourceCulture);
            }
        }
        
        internal static string ToolOption_AuditPlaybackSequenceLogLength {
            get {
                return ResourceManager.GetString("ToolOption_AuditPlaybackSequenceLogLength", resourceCulture);
            }
        }
        
        internal static string ToolOption_AuditRecordsSeenBeforeLogging {
            get {
                return ResourceManager.GetString("ToolOption_AuditRecordsSeenBeforeLogging", resourceCulture);
            }
        }
        
        internal static string ToolOption_AuditUserAccessLogging {
            get {
                return ResourceManager.GetString("ToolOption_AuditUserAccessLogging", resourceCulture);
            }
        }
        
        internal static string ToolOption_AviGenerationConfigData {
            get {
                return ResourceManager.GetString("ToolOption_AviGenerationConfigData", resourceCulture);
            }
        }
        
        internal static string ToolOption_AviGenerationDataRate {
            get {
                return ResourceManager.GetString("ToolOption_AviGenerationDataRate", resourceCulture);
            }
        }
        
        internal static string ToolOption_AviGenerationFlags {
            get {
                return ResourceManager.GetString("ToolOption_AviGenerationFlags", resourceCulture);
            }
        }
        
        internal static string ToolOption_AviGenerationHandler {
            get {
                return ResourceManager.GetString("ToolOption_AviGenerationHandler", resourceCulture);
            }
        }
        
        internal static string ToolOption_AviGenerationIdCodec {
            get {
                return ResourceManager.GetString("ToolOption_AviGenerationIdCodec", resourceCulture);
            }
        }
        
        internal static string ToolOption_AviGenerationKeyFrames {
            get {
                return ResourceManager.GetString("ToolOption_AviGenerationKeyFrames", resourceCulture);
            }
        }
        
        internal static string ToolOption_AviGenerationQuality {
            get {
                return ResourceManager.GetString("ToolOption_AviGenerationQuality", resourceCulture);
            }
        }
        
        internal static string ToolOption_AviGenerationSelected {
            get {
                return ResourceManager.GetString("ToolOption_AviGenerationSelected", resourceCulture);
            }
        }
        
        internal static string ToolOption_BookmarkIdPrefix {
            get {
                return ResourceManager.GetString("ToolOption_BookmarkIdPrefix", resourceCulture);
            }
        }
        
        internal static string ToolOption_BookmarkPostTime {
            get {
                return ResourceManager.GetString("ToolOption_BookmarkPostTime", resourceCulture);
            }
        }
        
        internal static string ToolOption_BookmarkPreTime {
            get {
                return ResourceManager.GetString("ToolOption_BookmarkPreTime", resourceCulture);
            }
        }
        
        internal static string ToolOption_CollectTelemetryEnabled {
            get {
                return ResourceManager.GetString("ToolOption_CollectTelemetryEnabled", resourceCulture);
            }
        }
        
        internal static string ToolOption_CollectUsageDataEnabled {
            get {
                return ResourceManager.GetString("ToolOption_CollectUsageDataEnabled", resourceCulture);
            }
        }
        
        internal static string ToolOption_Compressor {
            get {
                return ResourceManager.GetString("ToolOption_Compressor", resourceCulture);
            }
        }
        
        internal static string ToolOption_DeviceErrorTimeoutSec {
            get {
                return ResourceManager.GetString("ToolOption_DeviceErrorTimeoutSec", resourceCulture);
            }
        }
        
        internal static string ToolOption_LogLevel1 {
            get {
                return ResourceManager.GetString("ToolOption_LogLevel1", resourceCulture);
            }
        }
        
        internal static string ToolOption_LogLevel2 {
            get {
                return ResourceManager.GetString("ToolOption_LogLevel2", resourceCulture);
            }
        }
        
        internal static string ToolOption_LogLevel3 {
            get {
                return ResourceManager.GetString("ToolOption_LogLevel3", resourceCulture);
            }
        }
        
        internal static string ToolOption_LogLevelAll {
            get {
                return ResourceManager.GetString("ToolOption_LogLevelAll", resourceCulture);
            }
        }
        
        internal static string ToolOption_NetworkRangeList {
            get {
                return ResourceManager.GetString("ToolOption_NetworkRangeList", resourceCulture);
            }
        }
        
        internal static string ToolOption_PausePatrollingTimeoutSec {
            get {
                return ResourceManager.GetString("ToolOption_PausePatrollingTimeoutSec", resourceCulture);
            }
        }
        
        internal static string ToolOption_PtzManualSessionTimeoutSec {
            get {
                return ResourceManager.GetString("ToolOption_PtzManualSessionTimeoutSec", resourceCulture);
            }
        }
        
        internal static string ToolOption_PtzReservedSessionTimeoutSec {
            get {
                return ResourceManager.GetString("ToolOption_PtzReservedSessionTimeoutSec", resourceCulture);
            }
        }
        
        internal static string ToolOption_PtzUseDefaultPresetAsPtzHome {
            get {
                return ResourceManager.GetString("ToolOption_PtzUseDefaultPresetAsPtzHome", resourceCulture);
            }
        }
        
        internal static string ToolOption_RuleDaysToKeep {
            get {
                return ResourceManager.GetString("ToolOption_RuleDaysToKeep", resourceCulture);
            }
        }
        
        internal static string ToolOption_RuleLogEnabled {
            get {
                return ResourceManager.GetString("ToolOption_RuleLogEnabled", resourceCulture);
            }
        }
        
        internal static string ToolOption_ServerLanAddress {
            get {
                return ResourceManager.GetString("ToolOption_ServerLanAddress", resourceCulture);
            }
        }
        
        internal static string ToolOption_ServerRecorderIPv6Comm {
            get {
                return ResourceManager.GetString("ToolOption_ServerRecorderIPv6Comm", resourceCulture);
            }
        }
        
        internal static string ToolOption_ServerWanAddress {
            get {
                return ResourceManager.GetString("ToolOption_ServerWanAddress", resourceCulture);
            }
        }
        
        internal static string ToolOption_SmtpLogOn {
            get {
                return ResourceManager.GetString("ToolOption_SmtpLogOn", resourceCulture);
            }
        }
        
        internal static string ToolOption_SmtpPassword {
            get {
                return ResourceManager.GetString("ToolOption_SmtpPassword", resourceCulture);
            }
        }
        
        internal static string ToolOption_SmtpPort {
            get {
                return ResourceManager.GetString("ToolOption_SmtpPort", resourceCulture);
            }
        }
        
        internal static string ToolOption_SmtpSender {
            get {
                return ResourceManager.GetString("ToolOption_SmtpSender", resourceCulture);
            }
        }
        
        internal static string ToolOption_SmtpServer {
            get {
                return ResourceManager.GetString("ToolOption_SmtpServer", resourceCulture);
            }
        }
        
        internal static string ToolOption_SmtpUsername {
            get {
                return ResourceManager.GetString("ToolOption_SmtpUsername", resourceCulture);
            }
        }
        
        internal static string ToolOption_SmtpUseSsl {
            get {
                return ResourceManager.GetString("ToolOption_SmtpUseSsl", resourceCulture);
            }
        }
        
        internal static string ToolOption_SystemDaysToKeep {
            get {
                return ResourceManager.GetString("ToolOption_SystemDaysToKeep", resourceCulture);
            }
        }
        
        internal static string ToolOption_SystemLogEnabled {
            get {
                return ResourceManager.GetString("ToolOption_SystemLogEnabled", resourceCulture);
            }
        }
        
        internal static string ToolOption_SystemLogLevel {
            get {
                return ResourceManager.GetString("ToolOption_SystemLogLevel", resourceCulture);
            }
        }
        
        internal static string ToolOptionAviGenerationDisplayName {
            get {
                return ResourceManager.GetString("ToolOptionAviGenerationDisplayName", resourceCulture);
            }
        }
        
        internal static string ToolOptionBookmarkDisplayName {
            get {
                return ResourceManager.GetString("ToolOptionBookmarkDisplayName", resourceCulture);
            }
        }
        
        internal static string ToolOptionBookmarkIdPrefix_ToolTip {
            get {
                return ResourceManager.GetString("ToolOptionBookmarkIdPrefix_ToolTip", resourceCulture);
            }
        }
        
        internal static string ToolOptionBookmarkPostTime_ToolTip {
            get {
                return ResourceManager.GetString("ToolOptionBookmarkPostTime_ToolTip", resourceCulture);
            }
        }
        
        internal static string ToolOptionBookmarkPreTime_ToolTip {
            get {
                return ResourceManager.GetString("ToolOptionBookmarkPreTime_ToolTip", resourceCulture);
            }
        }
        
        internal static string ToolOptionCollectTelemetryEnabled_ToolTip {
            get {
                return ResourceManager.GetString("ToolOptionCollectTelemetryEnabled_ToolTip", resourceCulture);
            }
        }
        
        internal static string ToolOptionCUDADisplayName {
            get {
                return ResourceManager.GetString("ToolOptionCUDADisplayName", resourceCulture);
            }
        }
        
        internal static string ToolOptionDeviceErrorSeconds_ToolTip {
            get {
                return ResourceManager.GetString("ToolOptionDeviceErrorSeconds_ToolTip", resourceCulture);
            }
        }
        
        internal static string ToolOptionMailServerDisplayName {
            get {
                return ResourceManager.GetString("ToolOptionMailServerDisplayName", resourceCulture);
            }
        }
        
        internal static string ToolOptionNetworkDisplayName {
            get {
                return ResourceManager.GetString("ToolOptionNetworkDisplayName", resourceCulture);
            }
        }
        
        internal static string ToolOptionPrivacySettingsDisplayName {
            get {
                return ResourceManager.GetString("ToolOptionPrivacySettingsDisplayName", resourceCulture);
            }
        }
        
        internal static string ToolOptionRecordingServerDisplayName {
            get {
                return ResourceManager.GetString("ToolOptionRecordingServerDisplayName", resourceCulture);
            }
        }
        
        internal static string ToolOptionServerLogDisplayName {
            get {
                return ResourceManager.GetString("ToolOptionServerLogDisplayName", resourceCulture);
            }
        }
        
        internal static string ToolOptionTimeoutSeconds_ToolTip {
            get {
                return ResourceManager.GetString("ToolOptionTimeoutSeconds_ToolTip", resourceCulture);
            }
        }
        
        internal static string ValueTypeEnumAspectRatioAspect16x9 {
            get {
                return ResourceManager.GetString("ValueTypeEnumAspectRatioAspect16x9", resourceCulture);
            }
        }
        
        internal static string ValueTypeEnumAspectRatioAspect4x3 {
            get {
                return ResourceManager.GetString("ValueTypeEnumAspectRatioAspect4x3", resourceCulture);
            }
        }
        
        internal static string ValueTypeEnumDeviceTypeCamera {
            get {
                return ResourceManager.GetString("ValueTypeEnumDeviceTypeCamera", resourceCulture);
            }
        }
        
        internal static string ValueTypeEnumDeviceTypeInput {
            get {
                return ResourceManager.GetString("ValueTypeEnumDeviceTypeInput", resourceCulture);
            }
        }
        
        internal static string ValueTypeEnumDeviceTypeMetadata {
            get {
                return ResourceManager.GetString("ValueTypeEnumDeviceTypeMetadata", resourceCulture);
            }
        }
        
        internal static string ValueTypeEnumDeviceTypeMicrophone {
            get {
                return ResourceManager.GetString("ValueTypeEnumDeviceTypeMicrophone", resourceCulture);
            }
        }
        
        internal static string ValueTypeEnumDeviceTypeOutput {
            get {
                return ResourceManager.GetString("ValueTypeEnumDeviceTypeOutput", resourceCulture);
            }
        }
        
        internal static string ValueTypeEnumDeviceTypeSpeaker {
            get {
                return ResourceManager.GetString("ValueTypeEnumDeviceTypeSpeaker", resourceCulture);
            }
        }
        
        internal static string ValueTypeEnumDeviceTypeUnknown {
            get {
                return ResourceManager.GetString("ValueTypeEnumDeviceTypeUnknown", resourceCulture);
            }
        }
        
        internal static string ValueTypeEnumDriverTypeDevicePack {
            get {
                return ResourceManager.GetString("ValueTypeEnumDriverTypeDevicePack", resourceCulture);
            }
        }
        
        internal static string ValueTypeEnumDriverTypeInterconnectedProduct {
            get {
                return ResourceManager.GetString("ValueTypeEnumDriverTypeInterconnectedProduct", resourceCulture);
            }
        }
        
        internal static string ValueTypeEnumDriverTypeUnknown {
            get {
                return ResourceManager.GetString("ValueTypeEnumDriverTypeUnknown", resourceCulture);
            }
        }
        
        internal static string ValueTypeEnumElementInsertionMethodIndependent {
            get {
                return ResourceManager.GetString("ValueTypeEnumElementInsertionMethodIndependent", resourceCulture);
            }
        }
        
        internal static string ValueTypeEnumElementInsertionMethodLinked {
            get {
                return ResourceManager.GetString("ValueTypeEnumElementInsertionMethodLinked", resourceCulture);
            }
        }
        
        internal static string ValueTypeEnumEncryptionMethod {
            get {
                return ResourceManager.GetString("ValueTypeEnumEncryptionMethod", resourceCulture);
            }
        }
        
        internal static string ValueTypeEnumEncryptionMethodLight {
            get {
                return ResourceManager.GetString("ValueTypeEnumEncryptionMethodLight", resourceCulture);
            }
        }
        
        internal static string ValueTypeEnumEncryptionMethodNone {
            get {
                return ResourceManager.GetString("ValueTypeEnumEncryptionMethodNone", resourceCulture);
            }
        }
        
        internal static string ValueTypeEnumHardwareAccelerationAutomatic {
            get {
                return ResourceManager.GetString("ValueTypeEnumHardwareAccelerationAutomatic", resourceCulture);
            }
        }
        
        internal static string ValueTypeEnumHardwareAccelerationOff {
            get {
                return ResourceManager.GetString("ValueTypeEnumHardwareAccelerationOff", resourceCulture);
            }
        }
        
        internal static string ValueTypeEnumPresetLayoutMethodClear {
            get {
                return ResourceManager.GetString("ValueTypeEnumPresetLayoutMethodClear", resourceCulture);
            }
        }
        
        internal static string ValueTypeEnumPresetLayoutMethodPreserve {
            get {
                return ResourceManager.GetString("ValueTypeEnumPresetLayoutMethodPreserve", resourceCulture);
            }
        }
        
        internal static string ValueTypeEnumPrivate {
            get {
                return ResourceManager.GetString("ValueTypeEnumPrivate", resourceCulture);
            }
        }
        
        internal static string ValueTypeEnumPublic {
            get {
                return ResourceManager.GetString("ValueTypeEnumPublic", resourceCulture);
            }
        }
        
        internal static string ValueTypeEnumServerAddressTypeExternal {
            get {
                return ResourceManager.GetString("ValueTypeEnumServerAddressTypeExternal", resourceCulture);
            }
        }
        
        internal static string ValueTypeEnumServerAddressTypeInternal {
            get {
                return ResourceManager.GetString("ValueTypeEnumServerAddressTypeInternal", resourceCulture);
            }
        }
        
        internal static string ValueTypeEnumServerAddressTypeServer {
            get {
                return ResourceManager.GetString("ValueTypeEnumServerAddressTypeServer", resourceCulture);
            }
        }
        
        internal static string ValueTypeEnumTitleBarCaption {
            get {
                return ResourceManager.GetString("ValueTypeEnumTitleBarCaption", resourceCulture);
            }
        }
        
        internal static string ValueTypeEnumTitleBarNone {
            get {
                return ResourceManager.GetString("ValueTypeEnumTitleBarNone", resourceCulture);
            }
        }
        
        internal static string VarianceSubjectName {
            get {
                return ResourceManager.GetString("VarianceSubjectName", resourceCulture);
            }
        }
        
        internal static string ViewGroupPrivate {
            get {
                return ResourceManager.GetString("ViewGroupPrivate", resourceCulture);
            }
        }
        
        internal static string WizardActivateLicense {
            get {
                return ResourceManager.GetString("WizardActivateLicense", resourceCulture);
            }
        }
        
        internal static string WizardAddAccessControlGroup {
            get {
                return ResourceManager.GetString("WizardAddAccessControlGroup", resourceCulture);
            }
        }
        
        internal static string WizardAddAccessControlGroupMember {
            get {
                return ResourceManager.GetString("WizardAddAccessControlGroupMember", resourceCulture);
            }
        }
        
        internal static string WizardAddAlarmDefinition {
            get {
                return ResourceManager.GetString("WizardAddAlarmDefinition", resourceCulture);
            }
        }
        
        internal static string WizardAddAnalyticsEvent {
            get {
                return ResourceManager.GetString("WizardAddAnalyticsEvent", resourceCulture);
            }
        }
        
        internal static string WizardAddAppointment {
            get {
                return ResourceManager.GetString("WizardAddAppointment", resourceCulture);
            }
        }
        
        internal static string WizardAddAppointmentVariance {
            get {
                return ResourceManager.GetString("WizardAddAppointmentVariance", resourceCulture);
            }
        }
        
        internal static string WizardAddArchiveStorage {
            get {
                return ResourceManager.GetString("WizardAddArchiveStorage", resourceCulture);
            }
        }
        
        internal static string WizardAddBasicOwnerInfo {
            get {
                return ResourceManager.GetString("WizardAddBasicOwnerInfo", resourceCulture);
            }
        }
        
        internal static string WizardAddBasicUser {
            get {
                return ResourceManager.GetString("WizardAddBasicUser", resourceCulture);
            }
        }
        
        internal static string WizardAddClientProfile {
            get {
                return ResourceManager.GetString("WizardAddClientProfile", resourceCulture);
            }
        }
        
        internal static string WizardAddDeviceGroupMember {
            get {
                return ResourceManager.GetString("WizardAddDeviceGroupMember", resourceCulture);
            }
        }
        
        internal static string WizardAddEvidenceLockProfile {
            get {
                return ResourceManager.GetString("WizardAddEvidenceLockProfile", resourceCulture);
            }
        }
        
        internal static string WizardAddFailoverGroup {
            get {
                return ResourceManager.GetString("WizardAddFailoverGroup", resourceCulture);
            }
        }
        
        internal static string WizardAddGenericEvent {
            get {
                return ResourceManager.GetString("WizardAddGenericEvent", resourceCulture);
            }
        }
        
        internal static string WizardAddGenericEventDataSource {
            get {
                return ResourceManager.GetString("WizardAddGenericEventDataSource", resourceCulture);
            }
        }
        
        internal static string WizardAddGisMapLocation {
            get {
                return ResourceManager.GetString("WizardAddGisMapLocation", resourceCulture);
            }
        }
        
        internal static string WizardAddGroup {
            get {
                return ResourceManager.GetString("WizardAddGroup", resourceCulture);
            }
        }
        
        internal static string WizardAddGroupMember {
            get {
                return ResourceManager.GetString("WizardAddGroupMember", resourceCulture);
            }
        }
        
        internal static string WizardAddHardware {
            get {
                return ResourceManager.GetString("WizardAddHardware", resourceCulture);
            }
        }
        
        internal static string WizardAddLayout {
            get {
                return ResourceManager.GetString("WizardAddLayout", resourceCulture);
            }
        }
        
        internal static string WizardAddMatrix {
            get {
                return ResourceManager.GetString("WizardAddMatrix", resourceCulture);
            }
        }
        
        internal static string WizardAddDRARIVELItem {
            get {
                return ResourceManager.GetString("WizardAddDRARIVELItem", resourceCulture);
            }
        }
        
        internal static string WizardAddDRARIVELKind {
            get {
                return ResourceManager.GetString("WizardAddDRARIVELKind", resourceCulture);
            }
        }
        
        internal static string WizardAddMonitor {
            get {
                return ResourceManager.GetString("WizardAddMonitor", resourceCulture);
            }
        }
        
        internal static string WizardAddNotificationProfile {
            get {
                return ResourceManager.GetString("WizardAddNotificationProfile", resourceCulture);
            }
        }
        
        internal static string WizardAddPtzPreset {
            get {
                return ResourceManager.GetString("WizardAddPtzPreset", resourceCulture);
            }
        }
        
        internal static string WizardAddRecurringAppointment {
            get {
                return ResourceManager.GetString("WizardAddRecurringAppointment", resourceCulture);
            }
        }
        
        internal static string WizardAddRole {
            get {
                return ResourceManager.GetString("WizardAddRole", resourceCulture);
            }
        }
        
        internal static string WizardAddRoleMember {
            get {
                return ResourceManager.GetString("WizardAddRoleMember", resourceCulture);
            }
        }
        
        internal static string WizardAddSearchTemplate {
            get {
                return ResourceManager.GetString("WizardAddSearchTemplate", resourceCulture);
            }
        }
        
        internal static string WizardAddStateGroup {
            get {
                return ResourceManager.GetString("WizardAddStateGroup", resourceCulture);
            }
        }
        
        internal static string WizardAddSteam {
            get {
                return ResourceManager.GetString("WizardAddSteam", resourceCulture);
            }
        }
        
        internal static string WizardAddStorage {
            get {
                return ResourceManager.GetString("WizardAddStorage", resourceCulture);
            }
        }
        
        internal static string WizardAddTimeProfile {
            get {
                return ResourceManager.GetString("WizardAddTimeProfile", resourceCulture);
            }
        }
        
        internal static string WizardAddUserDefinedEvent {
            get {
                return ResourceManager.GetString("WizardAddUserDefinedEvent", resourceCulture);
            }
        }
        
        internal static string WizardAddVideoWall {
            get {
                return ResourceManager.GetString("WizardAddVideoWall", resourceCulture);
            }
        }
        
        internal static string WizardAddVideoWallPreset {
            get {
                return ResourceManager.GetString("WizardAddVideoWallPreset", resourceCulture);
            }
        }
        
        internal static string WizardAddView {
            get {
                return ResourceManager.GetString("WizardAddView", resourceCulture);
            }
        }
        
        internal static string WizardAddViewGroup {
            get {
                return ResourceManager.GetString("WizardAddViewGroup", resourceCulture);
            }
        }
        
        internal static string WizardAddZone {
            get {
                return ResourceManager.GetString("WizardAddZone", resourceCulture);
            }
        }
        
        internal static string WizardApplyCameras {
            get {
                return ResourceManager.GetString("WizardApplyCameras", resourceCulture);
            }
        }
        
        internal static string WizardApplyCamerasAndLayout {
            get {
                return ResourceManager.GetString("WizardApplyCamerasAndLayout", resourceCulture);
            }
        }
        
        internal static string WizardApplyLayout {
            get {
                return ResourceManager.GetString("WizardApplyLayout", resourceCulture);
            }
        }
        
        internal static string WizardApplyMonitorState {
            get {
                return ResourceManager.GetString("WizardApplyMonitorState", resourceCulture);
            }
        }
        
        internal static string WizardApplyTextAndLayout {
            get {
                return ResourceManager.GetString("WizardApplyTextAndLayout", resourceCulture);
            }
        }
        
        internal static string WizardApplyViewItemsXml {
            get {
                return ResourceManager.GetString("WizardApplyViewItemsXml", resourceCulture);
            }
        }
        
        internal static string WizardApplyViewToView {
            get {
                return ResourceManager.GetString("WizardApplyViewToView", resourceCulture);
            }
        }
        
        internal static string WizardChangeDeviceRecordingStorage {
            get {
                return ResourceManager.GetString("WizardChangeDeviceRecordingStorage", resourceCulture);
            }
        }
        
        internal static string WizardChangeLicense {
            get {
                return ResourceManager.GetString("WizardChangeLicense", resourceCulture);
            }
        }
        
        internal static string WizardChangePasswordBasicUser {
            get {
                return ResourceManager.GetString("WizardChangePasswordBasicUser", resourceCulture);
            }
        }
    }
}
