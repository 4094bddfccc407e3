namespace VideoOS.Management.Server.Properties {
    internal partial class ConfigurationApiResources {
        
        internal static string PropertySecurityViewGroupDELETE {
            get {
                return ResourceManager.GetString("PropertySecurityViewGroupDELETE", resourceCulture);
            }
        }
        
        internal static string PropertySecurityViewGroupDELETETooltip {
            get {
                return ResourceManager.GetString("PropertySecurityViewGroupDELETETooltip", resourceCulture);
            }
        }
        
        internal static string PropertySecurityViewGroupGENERIC_READ {
            get {
                return ResourceManager.GetString("PropertySecurityViewGroupGENERIC_READ", resourceCulture);
            }
        }
        
        internal static string PropertySecurityViewGroupGENERIC_READTooltip {
            get {
                return ResourceManager.GetString("PropertySecurityViewGroupGENERIC_READTooltip", resourceCulture);
            }
        }
        
        internal static string PropertySecurityViewGroupGENERIC_WRITE {
            get {
                return ResourceManager.GetString("PropertySecurityViewGroupGENERIC_WRITE", resourceCulture);
            }
        }
        
        internal static string PropertySecurityViewGroupGENERIC_WRITETooltip {
            get {
                return ResourceManager.GetString("PropertySecurityViewGroupGENERIC_WRITETooltip", resourceCulture);
            }
        }
        
        internal static string PropertySecurityViewGroupOPERATE {
            get {
                return ResourceManager.GetString("PropertySecurityViewGroupOPERATE", resourceCulture);
            }
        }
        
        internal static string PropertySecurityViewGroupOPERATETooltip {
            get {
                return ResourceManager.GetString("PropertySecurityViewGroupOPERATETooltip", resourceCulture);
            }
        }
        
        internal static string PropertySelectAccessControlToRemove {
            get {
                return ResourceManager.GetString("PropertySelectAccessControlToRemove", resourceCulture);
            }
        }
        
        internal static string PropertySelectMember {
            get {
                return ResourceManager.GetString("PropertySelectMember", resourceCulture);
            }
        }
        
        internal static string PropertySelectMemberToCopy {
            get {
                return ResourceManager.GetString("PropertySelectMemberToCopy", resourceCulture);
            }
        }
        
        internal static string PropertySelectMemberToRemove {
            get {
                return ResourceManager.GetString("PropertySelectMemberToRemove", resourceCulture);
            }
        }
        
        internal static string PropertySelectNewMember {
            get {
                return ResourceManager.GetString("PropertySelectNewMember", resourceCulture);
            }
        }
        
        internal static string PropertySelectRecorderToTruncateStorageOn {
            get {
                return ResourceManager.GetString("PropertySelectRecorderToTruncateStorageOn", resourceCulture);
            }
        }
        
        internal static string PropertySelectRuleToRemove {
            get {
                return ResourceManager.GetString("PropertySelectRuleToRemove", resourceCulture);
            }
        }
        
        internal static string PropertySelectStorageToMoveTo {
            get {
                return ResourceManager.GetString("PropertySelectStorageToMoveTo", resourceCulture);
            }
        }
        
        internal static string PropertySelectStreamToRemove {
            get {
                return ResourceManager.GetString("PropertySelectStreamToRemove", resourceCulture);
            }
        }
        
        internal static string PropertyServerAddresses {
            get {
                return ResourceManager.GetString("PropertyServerAddresses", resourceCulture);
            }
        }
        
        internal static string PropertyServerAddressesToolTip {
            get {
                return ResourceManager.GetString("PropertyServerAddressesToolTip", resourceCulture);
            }
        }
        
        internal static string PropertyServerType {
            get {
                return ResourceManager.GetString("PropertyServerType", resourceCulture);
            }
        }
        
        internal static string PropertyServerTypeToolTip {
            get {
                return ResourceManager.GetString("PropertyServerTypeToolTip", resourceCulture);
            }
        }
        
        internal static string PropertySessionDataId {
            get {
                return ResourceManager.GetString("PropertySessionDataId", resourceCulture);
            }
        }
        
        internal static string PropertySessionDataIdToolTip {
            get {
                return ResourceManager.GetString("PropertySessionDataIdToolTip", resourceCulture);
            }
        }
        
        internal static string PropertyShutdownOnStorageFailure {
            get {
                return ResourceManager.GetString("PropertyShutdownOnStorageFailure", resourceCulture);
            }
        }
        
        internal static string PropertyShutdownOnStorageFailureToolTip {
            get {
                return ResourceManager.GetString("PropertyShutdownOnStorageFailureToolTip", resourceCulture);
            }
        }
        
        internal static string PropertySiteAddressList {
            get {
                return ResourceManager.GetString("PropertySiteAddressList", resourceCulture);
            }
        }
        
        internal static string PropertySiteConnectionState {
            get {
                return ResourceManager.GetString("PropertySiteConnectionState", resourceCulture);
            }
        }
        
        internal static string PropertyStateGroupId {
            get {
                return ResourceManager.GetString("PropertyStateGroupId", resourceCulture);
            }
        }
        
        internal static string PropertyStateGroupIdTooltip {
            get {
                return ResourceManager.GetString("PropertyStateGroupIdTooltip", resourceCulture);
            }
        }
        
        internal static string PropertyStateGroupState {
            get {
                return ResourceManager.GetString("PropertyStateGroupState", resourceCulture);
            }
        }
        
        internal static string PropertyStateGroupStates {
            get {
                return ResourceManager.GetString("PropertyStateGroupStates", resourceCulture);
            }
        }
        
        internal static string PropertyStateGroupStatesTooltip {
            get {
                return ResourceManager.GetString("PropertyStateGroupStatesTooltip", resourceCulture);
            }
        }
        
        internal static string PropertyStateGroupStateTooltip {
            get {
                return ResourceManager.GetString("PropertyStateGroupStateTooltip", resourceCulture);
            }
        }
        
        internal static string PropertyStorageDeleteIfOffline {
            get {
                return ResourceManager.GetString("PropertyStorageDeleteIfOffline", resourceCulture);
            }
        }
        
        internal static string PropertyStorageDeleteIfOfflineTooltip {
            get {
                return ResourceManager.GetString("PropertyStorageDeleteIfOfflineTooltip", resourceCulture);
            }
        }
        
        internal static string PropertyStorageEncryptionPassword {
            get {
                return ResourceManager.GetString("PropertyStorageEncryptionPassword", resourceCulture);
            }
        }
        
        internal static string PropertyStorageEncryptionPasswordNew {
            get {
                return ResourceManager.GetString("PropertyStorageEncryptionPasswordNew", resourceCulture);
            }
        }
        
        internal static string PropertyStorageEncryptionPasswordNewToolTip {
            get {
                return ResourceManager.GetString("PropertyStorageEncryptionPasswordNewToolTip", resourceCulture);
            }
        }
        
        internal static string PropertyStorageEncryptionPasswordOld {
            get {
                return ResourceManager.GetString("PropertyStorageEncryptionPasswordOld", resourceCulture);
            }
        }
        
        internal static string PropertyStorageEncryptionPasswordOldToolTip {
            get {
                return ResourceManager.GetString("PropertyStorageEncryptionPasswordOldToolTip", resourceCulture);
            }
        }
        
        internal static string PropertyStorageEncryptionPasswordToolTip {
            get {
                return ResourceManager.GetString("PropertyStorageEncryptionPasswordToolTip", resourceCulture);
            }
        }
        
        internal static string PropertyStorageId {
            get {
                return ResourceManager.GetString("PropertyStorageId", resourceCulture);
            }
        }
        
        internal static string PropertyStorageInformationAnyTablesWithData {
            get {
                return ResourceManager.GetString("PropertyStorageInformationAnyTablesWithData", resourceCulture);
            }
        }
        
        internal static string PropertyStorageInformationAnyTablesWithDataToolTip {
            get {
                return ResourceManager.GetString("PropertyStorageInformationAnyTablesWithDataToolTip", resourceCulture);
            }
        }
        
        internal static string PropertyStorageInformationAvailableSpace {
            get {
                return ResourceManager.GetString("PropertyStorageInformationAvailableSpace", resourceCulture);
            }
        }
        
        internal static string PropertyStorageInformationIsAvailable {
            get {
                return ResourceManager.GetString("PropertyStorageInformationIsAvailable", resourceCulture);
            }
        }
        
        internal static string PropertyStorageInformationIsAvailableToolTip {
            get {
                return ResourceManager.GetString("PropertyStorageInformationIsAvailableToolTip", resourceCulture);
            }
        }
        
        internal static string PropertyStorageInformationIsMounted {
            get {
                return ResourceManager.GetString("PropertyStorageInformationIsMounted", resourceCulture);
            }
        }
        
        internal static string PropertyStorageInformationIsMountedToolTip {
            get {
                return ResourceManager.GetString("PropertyStorageInformationIsMountedToolTip", resourceCulture);
            }
        }
        
        internal static string PropertyStorageInformationLastUpdated {
            get {
                return ResourceManager.GetString("PropertyStorageInformationLastUpdated", resourceCulture);
            }
        }
        
        internal static string PropertyStorageInformationLastUpdatedToolTip {
            get {
                return ResourceManager.GetString("PropertyStorageInformationLastUpdatedToolTip", resourceCulture);
            }
        }
        
        internal static string PropertyStorageInformationLockedUsedSpace {
            get {
                return ResourceManager.GetString("PropertyStorageInformationLockedUsedSpace", resourceCulture);
            }
        }
        
        internal static string PropertyStorageInformationLockedUsedSpaceToolTip {
            get {
                return ResourceManager.GetString("PropertyStorageInformationLockedUsedSpaceToolTip", resourceCulture);
            }
        }
        
        internal static string PropertyStorageInformationUsedSpace {
            get {
                return ResourceManager.GetString("PropertyStorageInformationUsedSpace", resourceCulture);
            }
        }
        
        internal static string PropertyStorageInformationUsedSpaceToolTip {
            get {
                return ResourceManager.GetString("PropertyStorageInformationUsedSpaceToolTip", resourceCulture);
            }
        }
        
        internal static string PropertyStreamDefaultPlayback {
            get {
                return ResourceManager.GetString("PropertyStreamDefaultPlayback", resourceCulture);
            }
        }
        
        internal static string PropertyStreamEdgeTrackId {
            get {
                return ResourceManager.GetString("PropertyStreamEdgeTrackId", resourceCulture);
            }
        }
        
        internal static string PropertyStreamLiveDefault {
            get {
                return ResourceManager.GetString("PropertyStreamLiveDefault", resourceCulture);
            }
        }
        
        internal static string PropertyStreamLiveMode {
            get {
                return ResourceManager.GetString("PropertyStreamLiveMode", resourceCulture);
            }
        }
        
        internal static string PropertyStreamRecordTo {
            get {
                return ResourceManager.GetString("PropertyStreamRecordTo", resourceCulture);
            }
        }
        
        internal static string PropertyStreamReferenceId {
            get {
                return ResourceManager.GetString("PropertyStreamReferenceId", resourceCulture);
            }
        }
        
        internal static string PropertyStreamUseEdge {
            get {
                return ResourceManager.GetString("PropertyStreamUseEdge", resourceCulture);
            }
        }
        
        internal static string PropertyTargetId {
            get {
                return ResourceManager.GetString("PropertyTargetId", resourceCulture);
            }
        }
        
        internal static string PropertyTargetPath {
            get {
                return ResourceManager.GetString("PropertyTargetPath", resourceCulture);
            }
        }
        
        internal static string PropertyTargetStorage {
            get {
                return ResourceManager.GetString("PropertyTargetStorage", resourceCulture);
            }
        }
        
        internal static string PropertyTaskAlreadyCleaned {
            get {
                return ResourceManager.GetString("PropertyTaskAlreadyCleaned", resourceCulture);
            }
        }
        
        internal static string PropertyTaskAlreadyCleanedTip {
            get {
                return ResourceManager.GetString("PropertyTaskAlreadyCleanedTip", resourceCulture);
            }
        }
        
        internal static string PropertyTaskEndTime {
            get {
                return ResourceManager.GetString("PropertyTaskEndTime", resourceCulture);
            }
        }
        
        internal static string PropertyTaskEndTimeToolTip {
            get {
                return ResourceManager.GetString("PropertyTaskEndTimeToolTip", resourceCulture);
            }
        }
        
        internal static string PropertyTaskStartTime {
            get {
                return ResourceManager.GetString("PropertyTaskStartTime", resourceCulture);
            }
        }
        
        internal static string PropertyTaskStartTimeToolTip {
            get {
                return ResourceManager.GetString("PropertyTaskStartTimeToolTip", resourceCulture);
            }
        }
        
        internal static string PropertyTaskType {
            get {
                return ResourceManager.GetString("PropertyTaskType", resourceCulture);
            }
        }
        
        internal static string PropertyTaskTypeToolTip {
            get {
                return ResourceManager.GetString("PropertyTaskTypeToolTip", resourceCulture);
            }
        }
        
        internal static string PropertyTextMessage {
            get {
                return ResourceManager.GetString("PropertyTextMessage", resourceCulture);
            }
        }
        
        internal static string PropertyTextMessageToolTip {
            get {
                return ResourceManager.GetString("PropertyTextMessageToolTip", resourceCulture);
            }
        }
        
        internal static string PropertyTriggerEventList {
            get {
                return ResourceManager.GetString("PropertyTriggerEventList", resourceCulture);
            }
        }
        
        internal static string PropertyUpdateHardwareDevicePath {
            get {
                return ResourceManager.GetString("PropertyUpdateHardwareDevicePath", resourceCulture);
            }
        }
        
        internal static string PropertyUpdateHardwareEventsChanged {
            get {
                return ResourceManager.GetString("PropertyUpdateHardwareEventsChanged", resourceCulture);
            }
        }
        
        internal static string PropertyUpdateHardwareHardwareId {
            get {
                return ResourceManager.GetString("PropertyUpdateHardwareHardwareId", resourceCulture);
            }
        }
        
        internal static string PropertyUpdateHardwareSessionDataId {
            get {
                return ResourceManager.GetString("PropertyUpdateHardwareSessionDataId", resourceCulture);
            }
        }
        
        internal static string PropertyUpdateHardwareSessionDataIdToolTip {
            get {
                return ResourceManager.GetString("PropertyUpdateHardwareSessionDataIdToolTip", resourceCulture);
            }
        }
        
        internal static string PropertyUpdatePasswordOnDevice {
            get {
                return ResourceManager.GetString("PropertyUpdatePasswordOnDevice", resourceCulture);
            }
        }
        
        internal static string PropertyUpdatePasswordOnDeviceTooltip {
            get {
                return ResourceManager.GetString("PropertyUpdatePasswordOnDeviceTooltip", resourceCulture);
            }
        }
        
        internal static string PropertyUploadFileChecksum {
            get {
                return ResourceManager.GetString("PropertyUploadFileChecksum", resourceCulture);
            }
        }
        
        internal static string PropertyUploadFileChecksumToolTip {
            get {
                return ResourceManager.GetString("PropertyUploadFileChecksumToolTip", resourceCulture);
            }
        }
        
        internal static string PropertyUploadFileChunkData {
            get {
                return ResourceManager.GetString("PropertyUploadFileChunkData", resourceCulture);
            }
        }
        
        internal static string PropertyUploadFileChunkDataTooltip {
            get {
                return ResourceManager.GetString("PropertyUploadFileChunkDataTooltip", resourceCulture);
            }
        }
        
        internal static string PropertyUploadFileChunkOffset {
            get {
                return ResourceManager.GetString("PropertyUploadFileChunkOffset", resourceCulture);
            }
        }
        
        internal static string PropertyUploadFileChunkOffsetToolTip {
            get {
                return ResourceManager.GetString("PropertyUploadFileChunkOffsetToolTip", resourceCulture);
            }
        }
        
        internal static string PropertyUploadFileSize {
            get {
                return ResourceManager.GetString("PropertyUploadFileSize", resourceCulture);
            }
        }
        
        internal static string PropertyUploadFileSizeToolTip {
            get {
                return ResourceManager.GetString("PropertyUploadFileSizeToolTip", resourceCulture);
            }
        }
        
        internal static string PropertyUploadFileStorageId {
            get {
                return ResourceManager.GetString("PropertyUploadFileStorageId", resourceCulture);
            }
        }
        
        internal static string PropertyUploadFileStorageIdToolTip {
            get {
                return ResourceManager.GetString("PropertyUploadFileStorageIdToolTip", resourceCulture);
            }
        }
        
        internal static string PropertyUploadFileTransferId {
            get {
                return ResourceManager.GetString("PropertyUploadFileTransferId", resourceCulture);
            }
        }
        
        internal static string PropertyUploadFileTransferIdToolTip {
            get {
                return ResourceManager.GetString("PropertyUploadFileTransferIdToolTip", resourceCulture);
            }
        }
        
        internal static string PropertyUserAcceptance {
            get {
                return ResourceManager.GetString("PropertyUserAcceptance", resourceCulture);
            }
        }
        
        internal static string PropertyUserAcceptanceToolTip {
            get {
                return ResourceManager.GetString("PropertyUserAcceptanceToolTip", resourceCulture);
            }
        }
        
        internal static string PropertyUserDefinedEventSubtype {
            get {
                return ResourceManager.GetString("PropertyUserDefinedEventSubtype", resourceCulture);
            }
        }
        
        internal static string PropertyUserName {
            get {
                return ResourceManager.GetString("PropertyUserName", resourceCulture);
            }
        }
        
        internal static string PropertyUserNameToolTip {
            get {
                return ResourceManager.GetString("PropertyUserNameToolTip", resourceCulture);
            }
        }
        
        internal static string PropertyVideoWallHeight {
            get {
                return ResourceManager.GetString("PropertyVideoWallHeight", resourceCulture);
            }
        }
        
        internal static string PropertyVideoWallStatusText {
            get {
                return ResourceManager.GetString("PropertyVideoWallStatusText", resourceCulture);
            }
        }
        
        internal static string PropertyVideoWallStatusTextToolTip {
            get {
                return ResourceManager.GetString("PropertyVideoWallStatusTextToolTip", resourceCulture);
            }
        }
        
        internal static string PropertyVideoWallTitleBar {
            get {
                return ResourceManager.GetString("PropertyVideoWallTitleBar", resourceCulture);
            }
        }
        
        internal static string PropertyVideoWallTitleBarToolTip {
            get {
                return ResourceManager.GetString("PropertyVideoWallTitleBarToolTip", resourceCulture);
            }
        }
        
        internal static string PropertyVideoWallWidth {
            get {
                return ResourceManager.GetString("PropertyVideoWallWidth", resourceCulture);
            }
        }
        
        internal static string PropertyViewClientId {
            get {
                return ResourceManager.GetString("PropertyViewClientId", resourceCulture);
            }
        }
        
        internal static string PropertyViewClientIdToolTip {
            get {
                return ResourceManager.GetString("PropertyViewClientIdToolTip", resourceCulture);
            }
        }
        
        internal static string PropertyViewGroupDataXml {
            get {
                return ResourceManager.GetString("PropertyViewGroupDataXml", resourceCulture);
            }
        }
        
        internal static string PropertyViewItemDefinitionXml {
            get {
                return ResourceManager.GetString("PropertyViewItemDefinitionXml", resourceCulture);
            }
        }
        
        internal static string PropertyViewItemDefinitionXmlToolTip {
            get {
                return ResourceManager.GetString("PropertyViewItemDefinitionXmlToolTip", resourceCulture);
            }
        }
        
        internal static string PropertyViewItemId {
            get {
                return ResourceManager.GetString("PropertyViewItemId", resourceCulture);
            }
        }
        
        internal static string PropertyViewItemIdToolTip {
            get {
                return ResourceManager.GetString("PropertyViewItemIdToolTip", resourceCulture);
            }
        }
        
        internal static string PropertyViewItemPosition {
            get {
                return ResourceManager.GetString("PropertyViewItemPosition", resourceCulture);
            }
        }
        
        internal static string PropertyViewItemsXml {
            get {
                return ResourceManager.GetString("PropertyViewItemsXml", resourceCulture);
            }
        }
        
        internal static string PropertyViewItemsXmlToolTip {
            get {
                return ResourceManager.GetString("PropertyViewItemsXmlToolTip", resourceCulture);
            }
        }
        
        internal static string PropertyViewLayoutDefinitionXml {
            get {
                return ResourceManager.GetString("PropertyViewLayoutDefinitionXml", resourceCulture);
            }
        }
        
        internal static string PropertyViewLayoutDefinitionXmlToolTip {
            get {
                return ResourceManager.GetString("PropertyViewLayoutDefinitionXmlToolTip", resourceCulture);
            }
        }
        
        internal static string PropertyViewLayoutIcon {
            get {
                return ResourceManager.GetString("PropertyViewLayoutIcon", resourceCulture);
            }
        }
        
        internal static string PropertyViewLayoutIconToolTip {
            get {
                return ResourceManager.GetString("PropertyViewLayoutIconToolTip", resourceCulture);
            }
        }
        
        internal static string PropertyViewLayoutPath {
            get {
                return ResourceManager.GetString("PropertyViewLayoutPath", resourceCulture);
            }
        }
        
        internal static string PropertyViewLayoutPathToolTip {
            get {
                return ResourceManager.GetString("PropertyViewLayoutPathToolTip", resourceCulture);
            }
        }
        
        internal static string PropertyViewLayoutType {
            get {
                return ResourceManager.GetString("PropertyViewLayoutType", resourceCulture);
            }
        }
        
        internal static string PropertyViewLayoutTypeToolTip {
            get {
                return ResourceManager.GetString("PropertyViewLayoutTypeToolTip", resourceCulture);
            }
        }
        
        internal static string PropertyViewShortcut {
            get {
                return ResourceManager.GetString("PropertyViewShortcut", resourceCulture);
            }
        }
        
        internal static string PropertyViewToApply {
            get {
                return ResourceManager.GetString("PropertyViewToApply", resourceCulture);
            }
        }
        
        internal static string ProperyLoginProviderClientSecret {
            get {
                return ResourceManager.GetString("ProperyLoginProviderClientSecret", resourceCulture);
            }
        }
        
        internal static string ProperyLoginProviderClientSecretTooltip {
            get {
                return ResourceManager.GetString("ProperyLoginProviderClientSecretTooltip", resourceCulture);
            }
        }
        
        internal static string PtzSessionTimeoutDisplayName {
            get {
                return ResourceManager.GetString("PtzSessionTimeoutDisplayName", resourceCulture);
            }
        }
        
        internal static string QueryUsersWithAccessPath {
            get {
                return ResourceManager.GetString("QueryUsersWithAccessPath", resourceCulture);
            }
        }
        
        internal static string RecordingServerEventsGroup {
            get {
                return ResourceManager.GetString("RecordingServerEventsGroup", resourceCulture);
            }
        }
        
        internal static string RelatedObjectPath {
            get {
                return ResourceManager.GetString("RelatedObjectPath", resourceCulture);
            }
        }
        
        internal static string RelativeDayTypeEnumDay {
            get {
                return ResourceManager.GetString("RelativeDayTypeEnumDay", resourceCulture);
            }
        }
        
        internal static string RelativeDayTypeEnumWeekday {
            get {
                return ResourceManager.GetString("RelativeDayTypeEnumWeekday", resourceCulture);
            }
        }
        
        internal static string RelativeDayTypeEnumWeekendDay {
            get {
                return ResourceManager.GetString("RelativeDayTypeEnumWeekendDay", resourceCulture);
            }
        }
        
        internal static string ReservedPTZTimeout {
            get {
                return ResourceManager.GetString("ReservedPTZTimeout", resourceCulture);
            }
        }
        
        internal static string RoleClientLogOnTimeProfile {
            get {
                return ResourceManager.GetString("RoleClientLogOnTimeProfile", resourceCulture);
            }
        }
        
        internal static string RoleClientLogOnTimeProfileToolTip {
            get {
                return ResourceManager.GetString("RoleClientLogOnTimeProfileToolTip", resourceCulture);
            }
        }
        
        internal static string RoleDefaultTimeProfile {
            get {
                return ResourceManager.GetString("RoleDefaultTimeProfile", resourceCulture);
            }
        }
        
        internal static string RoleDefaultTimeProfileToolTip {
            get {
                return ResourceManager.GetString("RoleDefaultTimeProfileToolTip", resourceCulture);
            }
        }
        
        internal static string RuleActionActivateArchiving {
            get {
                return ResourceManager.GetString("RuleActionActivateArchiving", resourceCulture);
            }
        }
        
        internal static string RuleActionChangeHardwarePassword {
            get {
                return ResourceManager.GetString("RuleActionChangeHardwarePassword", resourceCulture);
            }
        }
        
        internal static string RuleActionChangeSettings {
            get {
                return ResourceManager.GetString("RuleActionChangeSettings", resourceCulture);
            }
        }
        
        internal static string RuleActionGotoDefaultPreset {
            get {
                return ResourceManager.GetString("RuleActionGotoDefaultPreset", resourceCulture);
            }
        }
        
        internal static string RuleActionGotoPreset {
            get {
                return ResourceManager.GetString("RuleActionGotoPreset", resourceCulture);
            }
        }
        
        internal static string RuleActionLogEntry {
            get {
                return ResourceManager.GetString("RuleActionLogEntry", resourceCulture);
            }
        }
        
        internal static string RuleActionNotify {
            get {
                return ResourceManager.GetString("RuleActionNotify", resourceCulture);
            }
        }
        
        internal static string RuleActionParameterSettingsToolTip {
            get {
                return ResourceManager.GetString("RuleActionParameterSettingsToolTip", resourceCulture);
            }
        }
        
        internal static string RuleActionPausePatrolling {
            get {
                return ResourceManager.GetString("RuleActionPausePatrolling", resourceCulture);
            }
        }
        
        internal static string RuleActionPlaySound {
            get {
                return ResourceManager.GetString("RuleActionPlaySound", resourceCulture);
            }
        }
        
        internal static string RuleActionRemoveMonitorCameras {
            get {
                return ResourceManager.GetString("RuleActionRemoveMonitorCameras", resourceCulture);
            }
        }
        
        internal static string RuleActionResumePatrolling {
            get {
                return ResourceManager.GetString("RuleActionResumePatrolling", resourceCulture);
            }
        }
        
        internal static string RuleActionRetrieveEdgeStorage {
            get {
                return ResourceManager.GetString("RuleActionRetrieveEdgeStorage", resourceCulture);
            }
        }
        
        internal static string RuleActionRetrieveEdgeStorageTimeOrMetadata {
            get {
                return ResourceManager.GetString("RuleActionRetrieveEdgeStorageTimeOrMetadata", resourceCulture);
            }
        }
        
        internal static string RuleActionSaveImageAttachments {
            get {
                return ResourceManager.GetString("RuleActionSaveImageAttachments", resourceCulture);
            }
        }
        
        internal static string RuleActionSetBookmark {
            get {
                return ResourceManager.GetString("RuleActionSetBookmark", resourceCulture);
            }
        }
        
        internal static string RuleActionSetMatrixView {
            get {
                return ResourceManager.GetString("RuleActionSetMatrixView", resourceCulture);
            }
        }
        
        internal static string RuleActionSetMonitorCameras {
            get {
                return ResourceManager.GetString("RuleActionSetMonitorCameras", resourceCulture);
            }
        }
        
        internal static string RuleActionSetMonitorText {
            get {
                return ResourceManager.GetString("RuleActionSetMonitorText", resourceCulture);
            }
        }
        
        internal static string RuleActionSetOutputState {
            get {
                return ResourceManager.GetString("RuleActionSetOutputState", resourceCulture);
            }
        }
        
        internal static string RuleActionSetVideoWallPreset {
            get {
                return ResourceManager.GetString("RuleActionSetVideoWallPreset", resourceCulture);
            }
        }
        
        internal static string RuleActionSNMPTrap {
            get {
                return ResourceManager.GetString("RuleActionSNMPTrap", resourceCulture);
            }
        }
        
        internal static string RuleActionStartDevice {
            get {
                return ResourceManager.GetString("RuleActionStartDevice", resourceCulture);
            }
        }
        
        internal static string RuleActionStartDeviceFeed {
            get {
                return ResourceManager.GetString("RuleActionStartDeviceFeed", resourceCulture);
            }
        }
        
        internal static string RuleActionStartDeviceFramerate {
            get {
                return ResourceManager.GetString("RuleActionStartDeviceFramerate", resourceCulture);
            }
        }
        
        internal static string RuleActionStartPatrolling {
            get {
                return ResourceManager.GetString("RuleActionStartPatrolling", resourceCulture);
            }
        }
        
        internal static string RuleActionStartPatrollingProfile {
            get {
                return ResourceManager.GetString("RuleActionStartPatrollingProfile", resourceCulture);
            }
        }
        
        internal static string RuleActionStartPlugin {
            get {
                return ResourceManager.GetString("RuleActionStartPlugin", resourceCulture);
            }
        }
        
        internal static string RuleActionStartRecordAllFrames {
            get {
                return ResourceManager.GetString("RuleActionStartRecordAllFrames", resourceCulture);
            }
        }
        
        internal static string RuleActionStartRecording {
            get {
                return ResourceManager.GetString("RuleActionStartRecording", resourceCulture);
            }
        }
        
        internal static string RuleActionStartSetRecordingFramerate {
            get {
                return ResourceManager.GetString("RuleActionStartSetRecordingFramerate", resourceCulture);
            }
        }
        
        internal static string RuleActionStopDevice {
            get {
                return ResourceManager.GetString("RuleActionStopDevice", resourceCulture);
            }
        }
        
        internal static string RuleActionStopDeviceFeed {
            get {
                return ResourceManager.GetString("RuleActionStopDeviceFeed", resourceCulture);
            }
        }
        
        internal static string RuleActionStopDeviceFramerate {
            get {
                return ResourceManager.GetString("RuleActionStopDeviceFramerate", resourceCulture);
            }
        }
        
        internal static string RuleActionStopPatrolling {
            get {
                return ResourceManager.GetString("RuleActionStopPatrolling", resourceCulture);
            }
        }
        
        internal static string RuleActionStopPatrollingProfile {
            get {
                return ResourceManager.GetString("RuleActionStopPatrollingProfile", resourceCulture);
            }
        }
        
        internal static string RuleActionStopPlugin {
            get {
                return ResourceManager.GetString("RuleActionStopPlugin", resourceCulture);
            }
        }
        
        internal static string RuleActionStopRecordAllFrames {
            get {
                return ResourceManager.GetString("RuleActionStopRecordAllFrames", resourceCulture);
            }
        }
        
        internal static string RuleActionStopRecording {
            get {
                return ResourceManager.GetString("RuleActionStopRecording", resourceCulture);
            }
        }
        
        internal static string RuleActionStopSetRecordingFramerate {
            get {
                return ResourceManager.GetString("RuleActionStopSetRecordingFramerate", resourceCulture);
            }
        }
        
        internal static string RuleActionTriggerUserDefinedEventOnRemoteSite {
            get {
                return ResourceManager.GetString("RuleActionTriggerUserDefinedEventOnRemoteSite", resourceCulture);
            }
        }
        
        internal static string RuleTypeEvent {
            get {
                return ResourceManager.GetString("RuleTypeEvent", resourceCulture);
            }
        }
        
        internal static string RuleTypeInterval {
            get {
                return ResourceManager.GetString("RuleTypeInterval", resourceCulture);
            }
        }
        
        internal static string RuleTypeRecurringTime {
            get {
                return ResourceManager.GetString("RuleTypeRecurringTime", resourceCulture);
            }
        }
        
        internal static string RuleTypeTimer {
            get {
                return ResourceManager.GetString("RuleTypeTimer", resourceCulture);
            }
        }
        
        internal static string ServerLanAddressTooltip {
            get {
                return ResourceManager.GetString("ServerLanAddressTooltip", resourceCulture);
            }
        }
        
        internal static string ServerWanAddressTooltip {
            get {
                return ResourceManager.GetString("ServerWanAddressTooltip", resourceCulture);
            }
        }
        
        internal static string SiteFolderDisplayName {
            get {
                return ResourceManager.GetString("SiteFolderDisplayName", resourceCulture);
            }
        }
        
        internal static string SLCHeaderLabel {
            get {
                return ResourceManager.GetString("SLCHeaderLabel", resourceCulture);
            }
        }
        
        internal static string StateGroupFolder {
            get {
                return ResourceManager.GetString("StateGroupFolder", resourceCulture);
            }
        }
        
        internal static string SubDayTypeEnumOnce {
            get {
                return ResourceManager.GetString("SubDayTypeEnumOnce", resourceCulture);
            }
        }
        
        internal static string SubDayTypeEnumRecurring {
            get {
                return ResourceManager.GetString("SubDayTypeEnumRecurring", resourceCulture);
            }
        }
        
        internal static string SystemMonitorEventsGroup {
            get {
                return ResourceManager.GetString("SystemMonitorEventsGroup", resourceCulture);
            }
        }
        
        internal static string TaskBookmarkNewReference {
            get {
                return ResourceManager.GetString("TaskBookmarkNewReference", resourceCulture);
            }
        }
    }
}
