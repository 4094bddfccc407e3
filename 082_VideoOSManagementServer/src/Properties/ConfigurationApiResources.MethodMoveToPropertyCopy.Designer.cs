namespace VideoOS.Management.Server.Properties {
    internal partial class ConfigurationApiResources {
        
        internal static string MethodMoveRecordingStorage {
            get {
                return ResourceManager.GetString("MethodMoveRecordingStorage", resourceCulture);
            }
        }
        
        internal static string MethodQueryIsPermittedTimeBasedAction {
            get {
                return ResourceManager.GetString("MethodQueryIsPermittedTimeBasedAction", resourceCulture);
            }
        }
        
        internal static string MethodQueryUsersWithAccess {
            get {
                return ResourceManager.GetString("MethodQueryUsersWithAccess", resourceCulture);
            }
        }
        
        internal static string MethodReadArchiveStorageInformation {
            get {
                return ResourceManager.GetString("MethodReadArchiveStorageInformation", resourceCulture);
            }
        }
        
        internal static string MethodReadDirectoriesOnRecorder {
            get {
                return ResourceManager.GetString("MethodReadDirectoriesOnRecorder", resourceCulture);
            }
        }
        
        internal static string MethodReadDrivesOnRecorder {
            get {
                return ResourceManager.GetString("MethodReadDrivesOnRecorder", resourceCulture);
            }
        }
        
        internal static string MethodReadPasswordHardware {
            get {
                return ResourceManager.GetString("MethodReadPasswordHardware", resourceCulture);
            }
        }
        
        internal static string MethodReadStorageInformation {
            get {
                return ResourceManager.GetString("MethodReadStorageInformation", resourceCulture);
            }
        }
        
        internal static string MethodRemoveAccessControlGroup {
            get {
                return ResourceManager.GetString("MethodRemoveAccessControlGroup", resourceCulture);
            }
        }
        
        internal static string MethodRemoveAccessControlGroupMember {
            get {
                return ResourceManager.GetString("MethodRemoveAccessControlGroupMember", resourceCulture);
            }
        }
        
        internal static string MethodRemoveAlarmDefinition {
            get {
                return ResourceManager.GetString("MethodRemoveAlarmDefinition", resourceCulture);
            }
        }
        
        internal static string MethodRemoveAnalyticsEvent {
            get {
                return ResourceManager.GetString("MethodRemoveAnalyticsEvent", resourceCulture);
            }
        }
        
        internal static string MethodRemoveAppointment {
            get {
                return ResourceManager.GetString("MethodRemoveAppointment", resourceCulture);
            }
        }
        
        internal static string MethodRemoveArchiveStorage {
            get {
                return ResourceManager.GetString("MethodRemoveArchiveStorage", resourceCulture);
            }
        }
        
        internal static string MethodRemoveAudioMessage {
            get {
                return ResourceManager.GetString("MethodRemoveAudioMessage", resourceCulture);
            }
        }
        
        internal static string MethodRemoveBasicOwnerInfo {
            get {
                return ResourceManager.GetString("MethodRemoveBasicOwnerInfo", resourceCulture);
            }
        }
        
        internal static string MethodRemoveCameras {
            get {
                return ResourceManager.GetString("MethodRemoveCameras", resourceCulture);
            }
        }
        
        internal static string MethodRemoveDeviceMember {
            get {
                return ResourceManager.GetString("MethodRemoveDeviceMember", resourceCulture);
            }
        }
        
        internal static string MethodRemoveEvidenceLockProfile {
            get {
                return ResourceManager.GetString("MethodRemoveEvidenceLockProfile", resourceCulture);
            }
        }
        
        internal static string MethodRemoveGenericEvent {
            get {
                return ResourceManager.GetString("MethodRemoveGenericEvent", resourceCulture);
            }
        }
        
        internal static string MethodRemoveGenericEventDataSource {
            get {
                return ResourceManager.GetString("MethodRemoveGenericEventDataSource", resourceCulture);
            }
        }
        
        internal static string MethodRemoveGroup {
            get {
                return ResourceManager.GetString("MethodRemoveGroup", resourceCulture);
            }
        }
        
        internal static string MethodRemoveLayout {
            get {
                return ResourceManager.GetString("MethodRemoveLayout", resourceCulture);
            }
        }
        
        internal static string MethodRemoveLoginProvider {
            get {
                return ResourceManager.GetString("MethodRemoveLoginProvider", resourceCulture);
            }
        }
        
        internal static string MethodRemoveLprMatchList {
            get {
                return ResourceManager.GetString("MethodRemoveLprMatchList", resourceCulture);
            }
        }
        
        internal static string MethodRemoveMailNotification {
            get {
                return ResourceManager.GetString("MethodRemoveMailNotification", resourceCulture);
            }
        }
        
        internal static string MethodRemoveMatrix {
            get {
                return ResourceManager.GetString("MethodRemoveMatrix", resourceCulture);
            }
        }
        
        internal static string MethodRemoveMember {
            get {
                return ResourceManager.GetString("MethodRemoveMember", resourceCulture);
            }
        }
        
        internal static string MethodRemoveDRARIVELItem {
            get {
                return ResourceManager.GetString("MethodRemoveDRARIVELItem", resourceCulture);
            }
        }
        
        internal static string MethodRemoveDRARIVELKind {
            get {
                return ResourceManager.GetString("MethodRemoveDRARIVELKind", resourceCulture);
            }
        }
        
        internal static string MethodRemoveMonitor {
            get {
                return ResourceManager.GetString("MethodRemoveMonitor", resourceCulture);
            }
        }
        
        internal static string MethodRemoveRecordingServer {
            get {
                return ResourceManager.GetString("MethodRemoveRecordingServer", resourceCulture);
            }
        }
        
        internal static string MethodRemoveRecordingServerToolTip {
            get {
                return ResourceManager.GetString("MethodRemoveRecordingServerToolTip", resourceCulture);
            }
        }
        
        internal static string MethodRemoveRecurringAppointment {
            get {
                return ResourceManager.GetString("MethodRemoveRecurringAppointment", resourceCulture);
            }
        }
        
        internal static string MethodRemoveRecurringVariance {
            get {
                return ResourceManager.GetString("MethodRemoveRecurringVariance", resourceCulture);
            }
        }
        
        internal static string MethodRemoveRegisteredClaim {
            get {
                return ResourceManager.GetString("MethodRemoveRegisteredClaim", resourceCulture);
            }
        }
        
        internal static string MethodRemoveRole {
            get {
                return ResourceManager.GetString("MethodRemoveRole", resourceCulture);
            }
        }
        
        internal static string MethodRemoveRoleClaim {
            get {
                return ResourceManager.GetString("MethodRemoveRoleClaim", resourceCulture);
            }
        }
        
        internal static string MethodRemoveRule {
            get {
                return ResourceManager.GetString("MethodRemoveRule", resourceCulture);
            }
        }
        
        internal static string MethodRemoveSearchTemplate {
            get {
                return ResourceManager.GetString("MethodRemoveSearchTemplate", resourceCulture);
            }
        }
        
        internal static string MethodRemoveStateGroup {
            get {
                return ResourceManager.GetString("MethodRemoveStateGroup", resourceCulture);
            }
        }
        
        internal static string MethodRemoveStorage {
            get {
                return ResourceManager.GetString("MethodRemoveStorage", resourceCulture);
            }
        }
        
        internal static string MethodRemoveTimeProfile {
            get {
                return ResourceManager.GetString("MethodRemoveTimeProfile", resourceCulture);
            }
        }
        
        internal static string MethodRemoveUserDefinedEvent {
            get {
                return ResourceManager.GetString("MethodRemoveUserDefinedEvent", resourceCulture);
            }
        }
        
        internal static string MethodRemoveVideoWall {
            get {
                return ResourceManager.GetString("MethodRemoveVideoWall", resourceCulture);
            }
        }
        
        internal static string MethodRemoveVideoWallPreset {
            get {
                return ResourceManager.GetString("MethodRemoveVideoWallPreset", resourceCulture);
            }
        }
        
        internal static string MethodRemoveView {
            get {
                return ResourceManager.GetString("MethodRemoveView", resourceCulture);
            }
        }
        
        internal static string MethodRemoveViewGroup {
            get {
                return ResourceManager.GetString("MethodRemoveViewGroup", resourceCulture);
            }
        }
        
        internal static string MethodRemoveZone {
            get {
                return ResourceManager.GetString("MethodRemoveZone", resourceCulture);
            }
        }
        
        internal static string MethodReplaceHardware {
            get {
                return ResourceManager.GetString("MethodReplaceHardware", resourceCulture);
            }
        }
        
        internal static string MethodReplaceHardwareDisplayName {
            get {
                return ResourceManager.GetString("MethodReplaceHardwareDisplayName", resourceCulture);
            }
        }
        
        internal static string MethodRequestLicense {
            get {
                return ResourceManager.GetString("MethodRequestLicense", resourceCulture);
            }
        }
        
        internal static string MethodResultStopAutomaticLicenseActivation {
            get {
                return ResourceManager.GetString("MethodResultStopAutomaticLicenseActivation", resourceCulture);
            }
        }
        
        internal static string MethodRetrieveEdgeStorage {
            get {
                return ResourceManager.GetString("MethodRetrieveEdgeStorage", resourceCulture);
            }
        }
        
        internal static string MethodSetClientLoginTimeProfile {
            get {
                return ResourceManager.GetString("MethodSetClientLoginTimeProfile", resourceCulture);
            }
        }
        
        internal static string MethodSetClientProfile {
            get {
                return ResourceManager.GetString("MethodSetClientProfile", resourceCulture);
            }
        }
        
        internal static string MethodSetContentAudioMessage {
            get {
                return ResourceManager.GetString("MethodSetContentAudioMessage", resourceCulture);
            }
        }
        
        internal static string MethodSetDefault {
            get {
                return ResourceManager.GetString("MethodSetDefault", resourceCulture);
            }
        }
        
        internal static string MethodSetFramerateReductionArchiveStorage {
            get {
                return ResourceManager.GetString("MethodSetFramerateReductionArchiveStorage", resourceCulture);
            }
        }
        
        internal static string MethodSetStorageAsDefault {
            get {
                return ResourceManager.GetString("MethodSetStorageAsDefault", resourceCulture);
            }
        }
        
        internal static string MethodStopAutomaticLicenseActivation {
            get {
                return ResourceManager.GetString("MethodStopAutomaticLicenseActivation", resourceCulture);
            }
        }
        
        internal static string MethodTruncateStorage {
            get {
                return ResourceManager.GetString("MethodTruncateStorage", resourceCulture);
            }
        }
        
        internal static string MethodTruncateStorageOnOtherRecordingServer {
            get {
                return ResourceManager.GetString("MethodTruncateStorageOnOtherRecordingServer", resourceCulture);
            }
        }
        
        internal static string MethodUnmountArchiveStorage {
            get {
                return ResourceManager.GetString("MethodUnmountArchiveStorage", resourceCulture);
            }
        }
        
        internal static string MethodUpdateFirmwareHardware {
            get {
                return ResourceManager.GetString("MethodUpdateFirmwareHardware", resourceCulture);
            }
        }
        
        internal static string MethodUpdateHardware {
            get {
                return ResourceManager.GetString("MethodUpdateHardware", resourceCulture);
            }
        }
        
        internal static string MethodUpdateHardwareDisplayName {
            get {
                return ResourceManager.GetString("MethodUpdateHardwareDisplayName", resourceCulture);
            }
        }
        
        internal static string MethodUpdateLicense {
            get {
                return ResourceManager.GetString("MethodUpdateLicense", resourceCulture);
            }
        }
        
        internal static string MethodUpdateSearchTemplate {
            get {
                return ResourceManager.GetString("MethodUpdateSearchTemplate", resourceCulture);
            }
        }
        
        internal static string MethodUploadFileChunk {
            get {
                return ResourceManager.GetString("MethodUploadFileChunk", resourceCulture);
            }
        }
        
        internal static string MethodValidateStorageEncryptionPassword {
            get {
                return ResourceManager.GetString("MethodValidateStorageEncryptionPassword", resourceCulture);
            }
        }
        
        internal static string NetworkLocalRangeTooltip {
            get {
                return ResourceManager.GetString("NetworkLocalRangeTooltip", resourceCulture);
            }
        }
        
        internal static string OffsetTypeEnumFirst {
            get {
                return ResourceManager.GetString("OffsetTypeEnumFirst", resourceCulture);
            }
        }
        
        internal static string OffsetTypeEnumFourth {
            get {
                return ResourceManager.GetString("OffsetTypeEnumFourth", resourceCulture);
            }
        }
        
        internal static string OffsetTypeEnumLast {
            get {
                return ResourceManager.GetString("OffsetTypeEnumLast", resourceCulture);
            }
        }
        
        internal static string OffsetTypeEnumSecond {
            get {
                return ResourceManager.GetString("OffsetTypeEnumSecond", resourceCulture);
            }
        }
        
        internal static string OffsetTypeEnumThird {
            get {
                return ResourceManager.GetString("OffsetTypeEnumThird", resourceCulture);
            }
        }
        
        internal static string OtherEventGroup {
            get {
                return ResourceManager.GetString("OtherEventGroup", resourceCulture);
            }
        }
        
        internal static string PatrollingProfileDefaultName {
            get {
                return ResourceManager.GetString("PatrollingProfileDefaultName", resourceCulture);
            }
        }
        
        internal static string PatrollingProfileNoPresetSelected {
            get {
                return ResourceManager.GetString("PatrollingProfileNoPresetSelected", resourceCulture);
            }
        }
        
        internal static string PausePatrollingTimeout {
            get {
                return ResourceManager.GetString("PausePatrollingTimeout", resourceCulture);
            }
        }
        
        internal static string ProductDisplayNameProperty {
            get {
                return ResourceManager.GetString("ProductDisplayNameProperty", resourceCulture);
            }
        }
        
        internal static string PropertyAccessControlExternalId {
            get {
                return ResourceManager.GetString("PropertyAccessControlExternalId", resourceCulture);
            }
        }
        
        internal static string PropertyAccessControlGroupRemoveMembers {
            get {
                return ResourceManager.GetString("PropertyAccessControlGroupRemoveMembers", resourceCulture);
            }
        }
        
        internal static string PropertyAccessControlInternalUnitPath {
            get {
                return ResourceManager.GetString("PropertyAccessControlInternalUnitPath", resourceCulture);
            }
        }
        
        internal static string PropertyAccessControlRuleGroup {
            get {
                return ResourceManager.GetString("PropertyAccessControlRuleGroup", resourceCulture);
            }
        }
        
        internal static string PropertyActionId {
            get {
                return ResourceManager.GetString("PropertyActionId", resourceCulture);
            }
        }
        
        internal static string PropertyAddHardwareAddressToolTip {
            get {
                return ResourceManager.GetString("PropertyAddHardwareAddressToolTip", resourceCulture);
            }
        }
        
        internal static string PropertyAddViewItemCount {
            get {
                return ResourceManager.GetString("PropertyAddViewItemCount", resourceCulture);
            }
        }
        
        internal static string PropertyAffectedProfileIds {
            get {
                return ResourceManager.GetString("PropertyAffectedProfileIds", resourceCulture);
            }
        }
        
        internal static string PropertyAffectedProfileIdsToolTip {
            get {
                return ResourceManager.GetString("PropertyAffectedProfileIdsToolTip", resourceCulture);
            }
        }
        
        internal static string PropertyAlarmDefinitionAssignableToAdmins {
            get {
                return ResourceManager.GetString("PropertyAlarmDefinitionAssignableToAdmins", resourceCulture);
            }
        }
        
        internal static string PropertyAlarmDefinitionAssignableToAdminsTip {
            get {
                return ResourceManager.GetString("PropertyAlarmDefinitionAssignableToAdminsTip", resourceCulture);
            }
        }
        
        internal static string PropertyAlarmDefinitionAutoClose {
            get {
                return ResourceManager.GetString("PropertyAlarmDefinitionAutoClose", resourceCulture);
            }
        }
        
        internal static string PropertyAlarmDefinitionAutoCloseTip {
            get {
                return ResourceManager.GetString("PropertyAlarmDefinitionAutoCloseTip", resourceCulture);
            }
        }
        
        internal static string PropertyAlarmDefinitionCategory {
            get {
                return ResourceManager.GetString("PropertyAlarmDefinitionCategory", resourceCulture);
            }
        }
        
        internal static string PropertyAlarmDefinitionCategoryTip {
            get {
                return ResourceManager.GetString("PropertyAlarmDefinitionCategoryTip", resourceCulture);
            }
        }
        
        internal static string PropertyAlarmDefinitionDisableEventList {
            get {
                return ResourceManager.GetString("PropertyAlarmDefinitionDisableEventList", resourceCulture);
            }
        }
        
        internal static string PropertyAlarmDefinitionDisableEventListTip {
            get {
                return ResourceManager.GetString("PropertyAlarmDefinitionDisableEventListTip", resourceCulture);
            }
        }
        
        internal static string PropertyAlarmDefinitionEnableEventList {
            get {
                return ResourceManager.GetString("PropertyAlarmDefinitionEnableEventList", resourceCulture);
            }
        }
        
        internal static string PropertyAlarmDefinitionEnableEventListTip {
            get {
                return ResourceManager.GetString("PropertyAlarmDefinitionEnableEventListTip", resourceCulture);
            }
        }
        
        internal static string PropertyAlarmDefinitionEnableRule {
            get {
                return ResourceManager.GetString("PropertyAlarmDefinitionEnableRule", resourceCulture);
            }
        }
        
        internal static string PropertyAlarmDefinitionEnableRuleTip {
            get {
                return ResourceManager.GetString("PropertyAlarmDefinitionEnableRuleTip", resourceCulture);
            }
        }
        
        internal static string PropertyAlarmDefinitionEvent {
            get {
                return ResourceManager.GetString("PropertyAlarmDefinitionEvent", resourceCulture);
            }
        }
        
        internal static string PropertyAlarmDefinitionEventType {
            get {
                return ResourceManager.GetString("PropertyAlarmDefinitionEventType", resourceCulture);
            }
        }
        
        internal static string PropertyAlarmDefinitionEventTypeGroup {
            get {
                return ResourceManager.GetString("PropertyAlarmDefinitionEventTypeGroup", resourceCulture);
            }
        }
        
        internal static string PropertyAlarmDefinitionEventTypeGroupTip {
            get {
                return ResourceManager.GetString("PropertyAlarmDefinitionEventTypeGroupTip", resourceCulture);
            }
        }
        
        internal static string PropertyAlarmDefinitionEventTypeTip {
            get {
                return ResourceManager.GetString("PropertyAlarmDefinitionEventTypeTip", resourceCulture);
            }
        }
        
        internal static string PropertyAlarmDefinitionManagementTimeOutEventList {
            get {
                return ResourceManager.GetString("PropertyAlarmDefinitionManagementTimeOutEventList", resourceCulture);
            }
        }
        
        internal static string PropertyAlarmDefinitionManagementTimeOutEventListTip {
            get {
                return ResourceManager.GetString("PropertyAlarmDefinitionManagementTimeOutEventListTip", resourceCulture);
            }
        }
        
        internal static string PropertyAlarmDefinitionManagementTimeoutTime {
            get {
                return ResourceManager.GetString("PropertyAlarmDefinitionManagementTimeoutTime", resourceCulture);
            }
        }
        
        internal static string PropertyAlarmDefinitionManagementTimeoutTimeTip {
            get {
                return ResourceManager.GetString("PropertyAlarmDefinitionManagementTimeoutTimeTip", resourceCulture);
            }
        }
        
        internal static string PropertyAlarmDefinitionMapType {
            get {
                return ResourceManager.GetString("PropertyAlarmDefinitionMapType", resourceCulture);
            }
        }
        
        internal static string PropertyAlarmDefinitionOwner {
            get {
                return ResourceManager.GetString("PropertyAlarmDefinitionOwner", resourceCulture);
            }
        }
        
        internal static string PropertyAlarmDefinitionOwnerTip {
            get {
                return ResourceManager.GetString("PropertyAlarmDefinitionOwnerTip", resourceCulture);
            }
        }
        
        internal static string PropertyAlarmDefinitionPriority {
            get {
                return ResourceManager.GetString("PropertyAlarmDefinitionPriority", resourceCulture);
            }
        }
        
        internal static string PropertyAlarmDefinitionPriorityTip {
            get {
                return ResourceManager.GetString("PropertyAlarmDefinitionPriorityTip", resourceCulture);
            }
        }
        
        internal static string PropertyAlarmDefinitionRelatedCameraList {
            get {
                return ResourceManager.GetString("PropertyAlarmDefinitionRelatedCameraList", resourceCulture);
            }
        }
        
        internal static string PropertyAlarmDefinitionRelatedCameraListTip {
            get {
                return ResourceManager.GetString("PropertyAlarmDefinitionRelatedCameraListTip", resourceCulture);
            }
        }
        
        internal static string PropertyAlarmDefinitionRelatedMap {
            get {
                return ResourceManager.GetString("PropertyAlarmDefinitionRelatedMap", resourceCulture);
            }
        }
        
        internal static string PropertyAlarmDefinitionRelatedMapTip {
            get {
                return ResourceManager.GetString("PropertyAlarmDefinitionRelatedMapTip", resourceCulture);
            }
        }
        
        internal static string PropertyAlarmDefinitionRequireCommentOnClose {
            get {
                return ResourceManager.GetString("PropertyAlarmDefinitionRequireCommentOnClose", resourceCulture);
            }
        }
        
        internal static string PropertyAlarmDefinitionRequireCommentOnCloseTip {
            get {
                return ResourceManager.GetString("PropertyAlarmDefinitionRequireCommentOnCloseTip", resourceCulture);
            }
        }
        
        internal static string PropertyAlarmDefinitionRequireReasonOnClose {
            get {
                return ResourceManager.GetString("PropertyAlarmDefinitionRequireReasonOnClose", resourceCulture);
            }
        }
        
        internal static string PropertyAlarmDefinitionRequireReasonOnCloseTip {
            get {
                return ResourceManager.GetString("PropertyAlarmDefinitionRequireReasonOnCloseTip", resourceCulture);
            }
        }
        
        internal static string PropertyAlarmDefinitionSourceList {
            get {
                return ResourceManager.GetString("PropertyAlarmDefinitionSourceList", resourceCulture);
            }
        }
        
        internal static string PropertyAlarmDefinitionSourceListTip {
            get {
                return ResourceManager.GetString("PropertyAlarmDefinitionSourceListTip", resourceCulture);
            }
        }
        
        internal static string PropertyAlarmDefinitionTimeProfile {
            get {
                return ResourceManager.GetString("PropertyAlarmDefinitionTimeProfile", resourceCulture);
            }
        }
        
        internal static string PropertyAlarmDefinitionTimeProfileTip {
            get {
                return ResourceManager.GetString("PropertyAlarmDefinitionTimeProfileTip", resourceCulture);
            }
        }
        
        internal static string PropertyAlarmDefinitionTriggerEventList {
            get {
                return ResourceManager.GetString("PropertyAlarmDefinitionTriggerEventList", resourceCulture);
            }
        }
        
        internal static string PropertyAlarmDefinitionTriggerEventListTip {
            get {
                return ResourceManager.GetString("PropertyAlarmDefinitionTriggerEventListTip", resourceCulture);
            }
        }
        
        internal static string PropertyArchiveStorageArchiveSchedule {
            get {
                return ResourceManager.GetString("PropertyArchiveStorageArchiveSchedule", resourceCulture);
            }
        }
        
        internal static string PropertyArchiveStorageDeleteIfOffline {
            get {
                return ResourceManager.GetString("PropertyArchiveStorageDeleteIfOffline", resourceCulture);
            }
        }
        
        internal static string PropertyArchiveStorageDeleteIfOfflineToolTip {
            get {
                return ResourceManager.GetString("PropertyArchiveStorageDeleteIfOfflineToolTip", resourceCulture);
            }
        }
        
        internal static string PropertyArchiveStorageDiskPath {
            get {
                return ResourceManager.GetString("PropertyArchiveStorageDiskPath", resourceCulture);
            }
        }
        
        internal static string PropertyArchiveStorageDiskPathToolTip {
            get {
                return ResourceManager.GetString("PropertyArchiveStorageDiskPathToolTip", resourceCulture);
            }
        }
        
        internal static string PropertyArchiveStorageFramerateReductionEnabled {
            get {
                return ResourceManager.GetString("PropertyArchiveStorageFramerateReductionEnabled", resourceCulture);
            }
        }
        
        internal static string PropertyArchiveStorageFramerateReductionEnabledToolTip {
            get {
                return ResourceManager.GetString("PropertyArchiveStorageFramerateReductionEnabledToolTip", resourceCulture);
            }
        }
        
        internal static string PropertyArchiveStorageId {
            get {
                return ResourceManager.GetString("PropertyArchiveStorageId", resourceCulture);
            }
        }
        
        internal static string PropertyArchiveStorageIsDefault {
            get {
                return ResourceManager.GetString("PropertyArchiveStorageIsDefault", resourceCulture);
            }
        }
        
        internal static string PropertyArchiveStorageMaxSize {
            get {
                return ResourceManager.GetString("PropertyArchiveStorageMaxSize", resourceCulture);
            }
        }
        
        internal static string PropertyArchiveStorageMaxSizeToolTip {
            get {
                return ResourceManager.GetString("PropertyArchiveStorageMaxSizeToolTip", resourceCulture);
            }
        }
        
        internal static string PropertyArchiveStorageMounted {
            get {
                return ResourceManager.GetString("PropertyArchiveStorageMounted", resourceCulture);
            }
        }
        
        internal static string PropertyArchiveStorageMountedToolTip {
            get {
                return ResourceManager.GetString("PropertyArchiveStorageMountedToolTip", resourceCulture);
            }
        }
        
        internal static string PropertyArchiveStorageRecordingStorageId {
            get {
                return ResourceManager.GetString("PropertyArchiveStorageRecordingStorageId", resourceCulture);
            }
        }
        
        internal static string PropertyArchiveStorageRetainMinutes {
            get {
                return ResourceManager.GetString("PropertyArchiveStorageRetainMinutes", resourceCulture);
            }
        }
        
        internal static string PropertyArchiveStorageRetainMinutesToolTip {
            get {
                return ResourceManager.GetString("PropertyArchiveStorageRetainMinutesToolTip", resourceCulture);
            }
        }
        
        internal static string PropertyArchiveStorageTargetFramerate {
            get {
                return ResourceManager.GetString("PropertyArchiveStorageTargetFramerate", resourceCulture);
            }
        }
        
        internal static string PropertyArchiveStorageTargetFramerateToolTip {
            get {
                return ResourceManager.GetString("PropertyArchiveStorageTargetFramerateToolTip", resourceCulture);
            }
        }
        
        internal static string PropertyAudioMessageContent {
            get {
                return ResourceManager.GetString("PropertyAudioMessageContent", resourceCulture);
            }
        }
        
        internal static string PropertyAudioMessageContentTooltip {
            get {
                return ResourceManager.GetString("PropertyAudioMessageContentTooltip", resourceCulture);
            }
        }
        
        internal static string PropertyAudioMessageOriginalFileName {
            get {
                return ResourceManager.GetString("PropertyAudioMessageOriginalFileName", resourceCulture);
            }
        }
        
        internal static string PropertyAudioMessageOriginalFileNameTooltip {
            get {
                return ResourceManager.GetString("PropertyAudioMessageOriginalFileNameTooltip", resourceCulture);
            }
        }
        
        internal static string PropertyBasicInformationTag {
            get {
                return ResourceManager.GetString("PropertyBasicInformationTag", resourceCulture);
            }
        }
        
        internal static string PropertyBasicInformationValue {
            get {
                return ResourceManager.GetString("PropertyBasicInformationValue", resourceCulture);
            }
        }
        
        internal static string PropertyBasicUserCanChangePassword {
            get {
                return ResourceManager.GetString("PropertyBasicUserCanChangePassword", resourceCulture);
            }
        }
        
        internal static string PropertyBasicUserCanChangePasswordTooltip {
            get {
                return ResourceManager.GetString("PropertyBasicUserCanChangePasswordTooltip", resourceCulture);
            }
        }
        
        internal static string PropertyBasicUserForcePasswordChange {
            get {
                return ResourceManager.GetString("PropertyBasicUserForcePasswordChange", resourceCulture);
            }
        }
        
        internal static string PropertyBasicUserLockoutEnd {
            get {
                return ResourceManager.GetString("PropertyBasicUserLockoutEnd", resourceCulture);
            }
        }
        
        internal static string PropertyBasicUserPassword {
            get {
                return ResourceManager.GetString("PropertyBasicUserPassword", resourceCulture);
            }
        }
        
        internal static string PropertyBasicUserSid {
            get {
                return ResourceManager.GetString("PropertyBasicUserSid", resourceCulture);
            }
        }
        
        internal static string PropertyBasicUserStatus {
            get {
                return ResourceManager.GetString("PropertyBasicUserStatus", resourceCulture);
            }
        }
        
        internal static string PropertyBeginPosition {
            get {
                return ResourceManager.GetString("PropertyBeginPosition", resourceCulture);
            }
        }
        
        internal static string PropertyBeginPositionToolTip {
            get {
                return ResourceManager.GetString("PropertyBeginPositionToolTip", resourceCulture);
            }
        }
        
        internal static string PropertyCameraGroupPaths {
            get {
                return ResourceManager.GetString("PropertyCameraGroupPaths", resourceCulture);
            }
        }
        
        internal static string PropertyCameraGroupPathsToolTip {
            get {
                return ResourceManager.GetString("PropertyCameraGroupPathsToolTip", resourceCulture);
            }
        }
        
        internal static string PropertyCameraPath {
            get {
                return ResourceManager.GetString("PropertyCameraPath", resourceCulture);
            }
        }
        
        internal static string PropertyCameraPaths {
            get {
                return ResourceManager.GetString("PropertyCameraPaths", resourceCulture);
            }
        }
        
        internal static string PropertyCameraPathsToolTip {
            get {
                return ResourceManager.GetString("PropertyCameraPathsToolTip", resourceCulture);
            }
        }
        
        internal static string PropertyClaimLoginProviderId {
            get {
                return ResourceManager.GetString("PropertyClaimLoginProviderId", resourceCulture);
            }
        }
        
        internal static string PropertyClaimLoginProviderIdTooltip {
            get {
                return ResourceManager.GetString("PropertyClaimLoginProviderIdTooltip", resourceCulture);
            }
        }
        
        internal static string PropertyClaimName {
            get {
                return ResourceManager.GetString("PropertyClaimName", resourceCulture);
            }
        }
        
        internal static string PropertyClaimNameTooltip {
            get {
                return ResourceManager.GetString("PropertyClaimNameTooltip", resourceCulture);
            }
        }
        
        internal static string PropertyClaimValue {
            get {
                return ResourceManager.GetString("PropertyClaimValue", resourceCulture);
            }
        }
        
        internal static string PropertyClaimValueTooltip {
            get {
                return ResourceManager.GetString("PropertyClaimValueTooltip", resourceCulture);
            }
        }
        
        internal static string PropertyClientApplicationType {
            get {
                return ResourceManager.GetString("PropertyClientApplicationType", resourceCulture);
            }
        }
        
        internal static string PropertyClientApplicationTypeToolTip {
            get {
                return ResourceManager.GetString("PropertyClientApplicationTypeToolTip", resourceCulture);
            }
        }
        
        internal static string PropertyClientLoginTimeProfile {
            get {
                return ResourceManager.GetString("PropertyClientLoginTimeProfile", resourceCulture);
            }
        }
        
        internal static string PropertyClientLoginTimeProfileToolTip {
            get {
                return ResourceManager.GetString("PropertyClientLoginTimeProfileToolTip", resourceCulture);
            }
        }
        
        internal static string PropertyClientProfile {
            get {
                return ResourceManager.GetString("PropertyClientProfile", resourceCulture);
            }
        }
        
        internal static string PropertyClientProfileDisabledViewLayouts {
            get {
                return ResourceManager.GetString("PropertyClientProfileDisabledViewLayouts", resourceCulture);
            }
        }
        
        internal static string PropertyClientProfileDisabledViewLayoutsToolTip {
            get {
                return ResourceManager.GetString("PropertyClientProfileDisabledViewLayoutsToolTip", resourceCulture);
            }
        }
        
        internal static string PropertyClientProfileToolTip {
            get {
                return ResourceManager.GetString("PropertyClientProfileToolTip", resourceCulture);
            }
        }
        
        internal static string PropertyClientSettingsMulticastEnabled {
            get {
                return ResourceManager.GetString("PropertyClientSettingsMulticastEnabled", resourceCulture);
            }
        }
        
        internal static string PropertyClientSettingsShortcut {
            get {
                return ResourceManager.GetString("PropertyClientSettingsShortcut", resourceCulture);
            }
        }
        
        internal static string PropertyClientSettingsShortcutTip {
            get {
                return ResourceManager.GetString("PropertyClientSettingsShortcutTip", resourceCulture);
            }
        }
        
        internal static string PropertyCopyRole {
            get {
                return ResourceManager.GetString("PropertyCopyRole", resourceCulture);
            }
        }
    }
}
