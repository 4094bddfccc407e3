namespace VideoOS.Management.Server.Properties {
    internal partial class ConfigurationApiResources {
        
        internal static string PropertyLayoutCustomId {
            get {
                return ResourceManager.GetString("PropertyLayoutCustomId", resourceCulture);
            }
        }
        
        internal static string PropertyLayoutCustomIdToolTip {
            get {
                return ResourceManager.GetString("PropertyLayoutCustomIdToolTip", resourceCulture);
            }
        }
        
        internal static string PropertyLayoutViewItems {
            get {
                return ResourceManager.GetString("PropertyLayoutViewItems", resourceCulture);
            }
        }
        
        internal static string PropertyLayoutViewItemsToolTip {
            get {
                return ResourceManager.GetString("PropertyLayoutViewItemsToolTip", resourceCulture);
            }
        }
        
        internal static string PropertyLicenseActivated {
            get {
                return ResourceManager.GetString("PropertyLicenseActivated", resourceCulture);
            }
        }
        
        internal static string PropertyLicenseActivatePassword {
            get {
                return ResourceManager.GetString("PropertyLicenseActivatePassword", resourceCulture);
            }
        }
        
        internal static string PropertyLicenseActivateUsername {
            get {
                return ResourceManager.GetString("PropertyLicenseActivateUsername", resourceCulture);
            }
        }
        
        internal static string PropertyLicenseActivationAutomatic {
            get {
                return ResourceManager.GetString("PropertyLicenseActivationAutomatic", resourceCulture);
            }
        }
        
        internal static string PropertyLicenseCarePlusProperty {
            get {
                return ResourceManager.GetString("PropertyLicenseCarePlusProperty", resourceCulture);
            }
        }
        
        internal static string PropertyLicenseCarePremiumProperty {
            get {
                return ResourceManager.GetString("PropertyLicenseCarePremiumProperty", resourceCulture);
            }
        }
        
        internal static string PropertyLicenseChangesWithoutActivation {
            get {
                return ResourceManager.GetString("PropertyLicenseChangesWithoutActivation", resourceCulture);
            }
        }
        
        internal static string PropertyLicenseContent {
            get {
                return ResourceManager.GetString("PropertyLicenseContent", resourceCulture);
            }
        }
        
        internal static string PropertyLicenseExpirationDate {
            get {
                return ResourceManager.GetString("PropertyLicenseExpirationDate", resourceCulture);
            }
        }
        
        internal static string PropertyLicenseFeatureParameters {
            get {
                return ResourceManager.GetString("PropertyLicenseFeatureParameters", resourceCulture);
            }
        }
        
        internal static string PropertyLicenseFeatures {
            get {
                return ResourceManager.GetString("PropertyLicenseFeatures", resourceCulture);
            }
        }
        
        internal static string PropertyLicenseGraceExpired {
            get {
                return ResourceManager.GetString("PropertyLicenseGraceExpired", resourceCulture);
            }
        }
        
        internal static string PropertyLicenseInfoCareId {
            get {
                return ResourceManager.GetString("PropertyLicenseInfoCareId", resourceCulture);
            }
        }
        
        internal static string PropertyLicenseInfoCareLevel {
            get {
                return ResourceManager.GetString("PropertyLicenseInfoCareLevel", resourceCulture);
            }
        }
        
        internal static string PropertyLicenseInfoPluginId {
            get {
                return ResourceManager.GetString("PropertyLicenseInfoPluginId", resourceCulture);
            }
        }
        
        internal static string PropertyLicenseInfoSku {
            get {
                return ResourceManager.GetString("PropertyLicenseInfoSku", resourceCulture);
            }
        }
        
        internal static string PropertyLicenseInfoSlc {
            get {
                return ResourceManager.GetString("PropertyLicenseInfoSlc", resourceCulture);
            }
        }
        
        internal static string PropertyLicenseInGrace {
            get {
                return ResourceManager.GetString("PropertyLicenseInGrace", resourceCulture);
            }
        }
        
        internal static string PropertyLicenseNote {
            get {
                return ResourceManager.GetString("PropertyLicenseNote", resourceCulture);
            }
        }
        
        internal static string PropertyLicenseType {
            get {
                return ResourceManager.GetString("PropertyLicenseType", resourceCulture);
            }
        }
        
        internal static string PropertyLoginProviderAuthority {
            get {
                return ResourceManager.GetString("PropertyLoginProviderAuthority", resourceCulture);
            }
        }
        
        internal static string PropertyLoginProviderAuthorityTooltip {
            get {
                return ResourceManager.GetString("PropertyLoginProviderAuthorityTooltip", resourceCulture);
            }
        }
        
        internal static string PropertyLoginProviderCallbackPath {
            get {
                return ResourceManager.GetString("PropertyLoginProviderCallbackPath", resourceCulture);
            }
        }
        
        internal static string PropertyLoginProviderCallbackPathToolTip {
            get {
                return ResourceManager.GetString("PropertyLoginProviderCallbackPathToolTip", resourceCulture);
            }
        }
        
        internal static string PropertyLoginProviderClientId {
            get {
                return ResourceManager.GetString("PropertyLoginProviderClientId", resourceCulture);
            }
        }
        
        internal static string PropertyLoginProviderClientIdTooltip {
            get {
                return ResourceManager.GetString("PropertyLoginProviderClientIdTooltip", resourceCulture);
            }
        }
        
        internal static string PropertyLoginProviderClientSecretHasValue {
            get {
                return ResourceManager.GetString("PropertyLoginProviderClientSecretHasValue", resourceCulture);
            }
        }
        
        internal static string PropertyLoginProviderClientSecretHasValueToolTip {
            get {
                return ResourceManager.GetString("PropertyLoginProviderClientSecretHasValueToolTip", resourceCulture);
            }
        }
        
        internal static string PropertyLoginProviderClientSecretType {
            get {
                return ResourceManager.GetString("PropertyLoginProviderClientSecretType", resourceCulture);
            }
        }
        
        internal static string PropertyLoginProviderClientSecretTypeTooltip {
            get {
                return ResourceManager.GetString("PropertyLoginProviderClientSecretTypeTooltip", resourceCulture);
            }
        }
        
        internal static string PropertyLoginProviderPromptForLogin {
            get {
                return ResourceManager.GetString("PropertyLoginProviderPromptForLogin", resourceCulture);
            }
        }
        
        internal static string PropertyLoginProviderPromptForLoginTooltip {
            get {
                return ResourceManager.GetString("PropertyLoginProviderPromptForLoginTooltip", resourceCulture);
            }
        }
        
        internal static string PropertyLoginProviderScopes {
            get {
                return ResourceManager.GetString("PropertyLoginProviderScopes", resourceCulture);
            }
        }
        
        internal static string PropertyLoginProviderScopesTooltip {
            get {
                return ResourceManager.GetString("PropertyLoginProviderScopesTooltip", resourceCulture);
            }
        }
        
        internal static string PropertyLoginProviderUserNameClaimType {
            get {
                return ResourceManager.GetString("PropertyLoginProviderUserNameClaimType", resourceCulture);
            }
        }
        
        internal static string PropertyLoginProviderUserNameClaimTypeTooltip {
            get {
                return ResourceManager.GetString("PropertyLoginProviderUserNameClaimTypeTooltip", resourceCulture);
            }
        }
        
        internal static string PropertyManagementServerAddressType {
            get {
                return ResourceManager.GetString("PropertyManagementServerAddressType", resourceCulture);
            }
        }
        
        internal static string PropertyManagementServerAddressUrl {
            get {
                return ResourceManager.GetString("PropertyManagementServerAddressUrl", resourceCulture);
            }
        }
        
        internal static string PropertyManagementServerComputerName {
            get {
                return ResourceManager.GetString("PropertyManagementServerComputerName", resourceCulture);
            }
        }
        
        internal static string PropertyManagementServerDomainName {
            get {
                return ResourceManager.GetString("PropertyManagementServerDomainName", resourceCulture);
            }
        }
        
        internal static string PropertyManagementServerLastStatusHandshake {
            get {
                return ResourceManager.GetString("PropertyManagementServerLastStatusHandshake", resourceCulture);
            }
        }
        
        internal static string PropertyManagementServerMasterSite {
            get {
                return ResourceManager.GetString("PropertyManagementServerMasterSite", resourceCulture);
            }
        }
        
        internal static string PropertyManagementServerPhysicalMemory {
            get {
                return ResourceManager.GetString("PropertyManagementServerPhysicalMemory", resourceCulture);
            }
        }
        
        internal static string PropertyManagementServerPlatform {
            get {
                return ResourceManager.GetString("PropertyManagementServerPlatform", resourceCulture);
            }
        }
        
        internal static string PropertyManagementServerProcessors {
            get {
                return ResourceManager.GetString("PropertyManagementServerProcessors", resourceCulture);
            }
        }
        
        internal static string PropertyManagementServerServiceAccount {
            get {
                return ResourceManager.GetString("PropertyManagementServerServiceAccount", resourceCulture);
            }
        }
        
        internal static string PropertyManagementServerSynchronizationStatus {
            get {
                return ResourceManager.GetString("PropertyManagementServerSynchronizationStatus", resourceCulture);
            }
        }
        
        internal static string PropertyManagementServerVersion {
            get {
                return ResourceManager.GetString("PropertyManagementServerVersion", resourceCulture);
            }
        }
        
        internal static string PropertyManualPTZTimeout {
            get {
                return ResourceManager.GetString("PropertyManualPTZTimeout", resourceCulture);
            }
        }
        
        internal static string PropertyMatchListCustomFieldsList {
            get {
                return ResourceManager.GetString("PropertyMatchListCustomFieldsList", resourceCulture);
            }
        }
        
        internal static string PropertyMatchListCustomFieldValuesList {
            get {
                return ResourceManager.GetString("PropertyMatchListCustomFieldValuesList", resourceCulture);
            }
        }
        
        internal static string PropertyMatchListRegistrationNumber {
            get {
                return ResourceManager.GetString("PropertyMatchListRegistrationNumber", resourceCulture);
            }
        }
        
        internal static string PropertyMatchListRegistrationNumbers {
            get {
                return ResourceManager.GetString("PropertyMatchListRegistrationNumbers", resourceCulture);
            }
        }
        
        internal static string PropertyMatchListRegistrationNumbersDataList {
            get {
                return ResourceManager.GetString("PropertyMatchListRegistrationNumbersDataList", resourceCulture);
            }
        }
        
        internal static string PropertyMatchListRegistrationNumbersList {
            get {
                return ResourceManager.GetString("PropertyMatchListRegistrationNumbersList", resourceCulture);
            }
        }
        
        internal static string PropertyMatchListTriggerEventListTip {
            get {
                return ResourceManager.GetString("PropertyMatchListTriggerEventListTip", resourceCulture);
            }
        }
        
        internal static string PropertyMatrixAddress {
            get {
                return ResourceManager.GetString("PropertyMatrixAddress", resourceCulture);
            }
        }
        
        internal static string PropertyMatrixCameraList {
            get {
                return ResourceManager.GetString("PropertyMatrixCameraList", resourceCulture);
            }
        }
        
        internal static string PropertyMatrixCommandType {
            get {
                return ResourceManager.GetString("PropertyMatrixCommandType", resourceCulture);
            }
        }
        
        internal static string PropertyMatrixPassword {
            get {
                return ResourceManager.GetString("PropertyMatrixPassword", resourceCulture);
            }
        }
        
        internal static string PropertyMatrixPort {
            get {
                return ResourceManager.GetString("PropertyMatrixPort", resourceCulture);
            }
        }
        
        internal static string PropertyDRARIVELItemDataVersionSum {
            get {
                return ResourceManager.GetString("PropertyDRARIVELItemDataVersionSum", resourceCulture);
            }
        }
        
        internal static string PropertyDRARIVELItemEnabled {
            get {
                return ResourceManager.GetString("PropertyDRARIVELItemEnabled", resourceCulture);
            }
        }
        
        internal static string PropertyDRARIVELItemEncrypt {
            get {
                return ResourceManager.GetString("PropertyDRARIVELItemEncrypt", resourceCulture);
            }
        }
        
        internal static string PropertyDRARIVELItemGisPointId {
            get {
                return ResourceManager.GetString("PropertyDRARIVELItemGisPointId", resourceCulture);
            }
        }
        
        internal static string PropertyDRARIVELItemHost {
            get {
                return ResourceManager.GetString("PropertyDRARIVELItemHost", resourceCulture);
            }
        }
        
        internal static string PropertyDRARIVELItemKind {
            get {
                return ResourceManager.GetString("PropertyDRARIVELItemKind", resourceCulture);
            }
        }
        
        internal static string PropertyDRARIVELItemModifiedUser {
            get {
                return ResourceManager.GetString("PropertyDRARIVELItemModifiedUser", resourceCulture);
            }
        }
        
        internal static string PropertyDRARIVELItemParentId {
            get {
                return ResourceManager.GetString("PropertyDRARIVELItemParentId", resourceCulture);
            }
        }
        
        internal static string PropertyDRARIVELItemPort {
            get {
                return ResourceManager.GetString("PropertyDRARIVELItemPort", resourceCulture);
            }
        }
        
        internal static string PropertyDRARIVELItemScheme {
            get {
                return ResourceManager.GetString("PropertyDRARIVELItemScheme", resourceCulture);
            }
        }
        
        internal static string PropertyDRARIVELItemServerId {
            get {
                return ResourceManager.GetString("PropertyDRARIVELItemServerId", resourceCulture);
            }
        }
        
        internal static string PropertyDRARIVELItemType {
            get {
                return ResourceManager.GetString("PropertyDRARIVELItemType", resourceCulture);
            }
        }
        
        internal static string PropertyDRARIVELKindDisplayOnGisMap {
            get {
                return ResourceManager.GetString("PropertyDRARIVELKindDisplayOnGisMap", resourceCulture);
            }
        }
        
        internal static string PropertyDRARIVELKindKindType {
            get {
                return ResourceManager.GetString("PropertyDRARIVELKindKindType", resourceCulture);
            }
        }
        
        internal static string PropertyDRARIVELKindParentKind {
            get {
                return ResourceManager.GetString("PropertyDRARIVELKindParentKind", resourceCulture);
            }
        }
        
        internal static string PropertyDRARIVELKindPluginId {
            get {
                return ResourceManager.GetString("PropertyDRARIVELKindPluginId", resourceCulture);
            }
        }
        
        internal static string PropertyDRARIVELKindPluginName {
            get {
                return ResourceManager.GetString("PropertyDRARIVELKindPluginName", resourceCulture);
            }
        }
        
        internal static string PropertyDRARIVELKindSecurityAction {
            get {
                return ResourceManager.GetString("PropertyDRARIVELKindSecurityAction", resourceCulture);
            }
        }
        
        internal static string PropertyDRARIVELKindSecurityActionNames {
            get {
                return ResourceManager.GetString("PropertyDRARIVELKindSecurityActionNames", resourceCulture);
            }
        }
        
        internal static string PropertyDRARIVELKindSecurityActionNamesToolTip {
            get {
                return ResourceManager.GetString("PropertyDRARIVELKindSecurityActionNamesToolTip", resourceCulture);
            }
        }
        
        internal static string PropertyDRARIVELKindSecurityActionToolTip {
            get {
                return ResourceManager.GetString("PropertyDRARIVELKindSecurityActionToolTip", resourceCulture);
            }
        }
        
        internal static string PropertyDRARIVELOptionDataVersion {
            get {
                return ResourceManager.GetString("PropertyDRARIVELOptionDataVersion", resourceCulture);
            }
        }
        
        internal static string PropertyDRARIVELOptionId {
            get {
                return ResourceManager.GetString("PropertyDRARIVELOptionId", resourceCulture);
            }
        }
        
        internal static string PropertyDRARIVELOptionUser {
            get {
                return ResourceManager.GetString("PropertyDRARIVELOptionUser", resourceCulture);
            }
        }
        
        internal static string PropertyDRARIVELOptionUserToolTip {
            get {
                return ResourceManager.GetString("PropertyDRARIVELOptionUserToolTip", resourceCulture);
            }
        }
        
        internal static string PropertyDRARIVELOptionXml {
            get {
                return ResourceManager.GetString("PropertyDRARIVELOptionXml", resourceCulture);
            }
        }
        
        internal static string PropertyModel {
            get {
                return ResourceManager.GetString("PropertyModel", resourceCulture);
            }
        }
        
        internal static string PropertyMonitorAspectRatio {
            get {
                return ResourceManager.GetString("PropertyMonitorAspectRatio", resourceCulture);
            }
        }
        
        internal static string PropertyMonitorEmptyViewItems {
            get {
                return ResourceManager.GetString("PropertyMonitorEmptyViewItems", resourceCulture);
            }
        }
        
        internal static string PropertyMonitorEmptyViewItemsToolTip {
            get {
                return ResourceManager.GetString("PropertyMonitorEmptyViewItemsToolTip", resourceCulture);
            }
        }
        
        internal static string PropertyMonitorInsertionMethod {
            get {
                return ResourceManager.GetString("PropertyMonitorInsertionMethod", resourceCulture);
            }
        }
        
        internal static string PropertyMonitorLocationX {
            get {
                return ResourceManager.GetString("PropertyMonitorLocationX", resourceCulture);
            }
        }
        
        internal static string PropertyMonitorLocationXToolTip {
            get {
                return ResourceManager.GetString("PropertyMonitorLocationXToolTip", resourceCulture);
            }
        }
        
        internal static string PropertyMonitorLocationY {
            get {
                return ResourceManager.GetString("PropertyMonitorLocationY", resourceCulture);
            }
        }
        
        internal static string PropertyMonitorLocationYToolTip {
            get {
                return ResourceManager.GetString("PropertyMonitorLocationYToolTip", resourceCulture);
            }
        }
        
        internal static string PropertyMonitorNoLayout {
            get {
                return ResourceManager.GetString("PropertyMonitorNoLayout", resourceCulture);
            }
        }
        
        internal static string PropertyMonitorNoLayoutToolTip {
            get {
                return ResourceManager.GetString("PropertyMonitorNoLayoutToolTip", resourceCulture);
            }
        }
        
        internal static string PropertyMonitorPresetDefinitionXml {
            get {
                return ResourceManager.GetString("PropertyMonitorPresetDefinitionXml", resourceCulture);
            }
        }
        
        internal static string PropertyMonitorPresetDefinitionXmlToolTip {
            get {
                return ResourceManager.GetString("PropertyMonitorPresetDefinitionXmlToolTip", resourceCulture);
            }
        }
        
        internal static string PropertyMonitorSize {
            get {
                return ResourceManager.GetString("PropertyMonitorSize", resourceCulture);
            }
        }
        
        internal static string PropertyMonitorSizeToolTip {
            get {
                return ResourceManager.GetString("PropertyMonitorSizeToolTip", resourceCulture);
            }
        }
        
        internal static string PropertyMonitorState {
            get {
                return ResourceManager.GetString("PropertyMonitorState", resourceCulture);
            }
        }
        
        internal static string PropertyMonitorStateToolTip {
            get {
                return ResourceManager.GetString("PropertyMonitorStateToolTip", resourceCulture);
            }
        }
        
        internal static string PropertyMonitorView {
            get {
                return ResourceManager.GetString("PropertyMonitorView", resourceCulture);
            }
        }
        
        internal static string PropertyMonitorViewToolTip {
            get {
                return ResourceManager.GetString("PropertyMonitorViewToolTip", resourceCulture);
            }
        }
        
        internal static string PropertyMotionDetectionDetectionMethod {
            get {
                return ResourceManager.GetString("PropertyMotionDetectionDetectionMethod", resourceCulture);
            }
        }
        
        internal static string PropertyMotionDetectionDetectionMethodToolTip {
            get {
                return ResourceManager.GetString("PropertyMotionDetectionDetectionMethodToolTip", resourceCulture);
            }
        }
        
        internal static string PropertyMotionDetectionEnabled {
            get {
                return ResourceManager.GetString("PropertyMotionDetectionEnabled", resourceCulture);
            }
        }
        
        internal static string PropertyMotionDetectionEnabledToolTip {
            get {
                return ResourceManager.GetString("PropertyMotionDetectionEnabledToolTip", resourceCulture);
            }
        }
        
        internal static string PropertyMotionDetectionExcludeRegions {
            get {
                return ResourceManager.GetString("PropertyMotionDetectionExcludeRegions", resourceCulture);
            }
        }
        
        internal static string PropertyMotionDetectionExcludeRegionsToolTip {
            get {
                return ResourceManager.GetString("PropertyMotionDetectionExcludeRegionsToolTip", resourceCulture);
            }
        }
        
        internal static string PropertyMotionDetectionGenerateMotionMetadata {
            get {
                return ResourceManager.GetString("PropertyMotionDetectionGenerateMotionMetadata", resourceCulture);
            }
        }
        
        internal static string PropertyMotionDetectionGenerateMotionMetadataToolTip {
            get {
                return ResourceManager.GetString("PropertyMotionDetectionGenerateMotionMetadataToolTip", resourceCulture);
            }
        }
        
        internal static string PropertyMotionDetectionGridSize {
            get {
                return ResourceManager.GetString("PropertyMotionDetectionGridSize", resourceCulture);
            }
        }
        
        internal static string PropertyMotionDetectionGridSizeToolTip {
            get {
                return ResourceManager.GetString("PropertyMotionDetectionGridSizeToolTip", resourceCulture);
            }
        }
        
        internal static string PropertyMotionDetectionHardwareAccelerationMode {
            get {
                return ResourceManager.GetString("PropertyMotionDetectionHardwareAccelerationMode", resourceCulture);
            }
        }
        
        internal static string PropertyMotionDetectionHardwareAccelerationModeToolTip {
            get {
                return ResourceManager.GetString("PropertyMotionDetectionHardwareAccelerationModeToolTip", resourceCulture);
            }
        }
        
        internal static string PropertyMotionDetectionKeyFramesOnly {
            get {
                return ResourceManager.GetString("PropertyMotionDetectionKeyFramesOnly", resourceCulture);
            }
        }
        
        internal static string PropertyMotionDetectionKeyFramesOnlyToolTip {
            get {
                return ResourceManager.GetString("PropertyMotionDetectionKeyFramesOnlyToolTip", resourceCulture);
            }
        }
        
        internal static string PropertyMotionDetectionManualSensitivity {
            get {
                return ResourceManager.GetString("PropertyMotionDetectionManualSensitivity", resourceCulture);
            }
        }
        
        internal static string PropertyMotionDetectionManualSensitivityEnabled {
            get {
                return ResourceManager.GetString("PropertyMotionDetectionManualSensitivityEnabled", resourceCulture);
            }
        }
        
        internal static string PropertyMotionDetectionManualSensitivityEnabledToolTip {
            get {
                return ResourceManager.GetString("PropertyMotionDetectionManualSensitivityEnabledToolTip", resourceCulture);
            }
        }
        
        internal static string PropertyMotionDetectionManualSensitivityToolTip {
            get {
                return ResourceManager.GetString("PropertyMotionDetectionManualSensitivityToolTip", resourceCulture);
            }
        }
        
        internal static string PropertyMotionDetectionProcessTime {
            get {
                return ResourceManager.GetString("PropertyMotionDetectionProcessTime", resourceCulture);
            }
        }
        
        internal static string PropertyMotionDetectionProcessTimeToolTip {
            get {
                return ResourceManager.GetString("PropertyMotionDetectionProcessTimeToolTip", resourceCulture);
            }
        }
        
        internal static string PropertyMotionDetectionThreshold {
            get {
                return ResourceManager.GetString("PropertyMotionDetectionThreshold", resourceCulture);
            }
        }
        
        internal static string PropertyMotionDetectionThresholdToolTip {
            get {
                return ResourceManager.GetString("PropertyMotionDetectionThresholdToolTip", resourceCulture);
            }
        }
        
        internal static string PropertyMotionDetectionUseExcludeRegions {
            get {
                return ResourceManager.GetString("PropertyMotionDetectionUseExcludeRegions", resourceCulture);
            }
        }
        
        internal static string PropertyMotionDetectionUseExcludeRegionsToolTip {
            get {
                return ResourceManager.GetString("PropertyMotionDetectionUseExcludeRegionsToolTip", resourceCulture);
            }
        }
        
        internal static string PropertyMoveDeviceData {
            get {
                return ResourceManager.GetString("PropertyMoveDeviceData", resourceCulture);
            }
        }
        
        internal static string PropertyMoveFailoverGroup {
            get {
                return ResourceManager.GetString("PropertyMoveFailoverGroup", resourceCulture);
            }
        }
        
        internal static string PropertyMulticastServerAddress {
            get {
                return ResourceManager.GetString("PropertyMulticastServerAddress", resourceCulture);
            }
        }
        
        internal static string PropertyMulticastServerAddressToolTip {
            get {
                return ResourceManager.GetString("PropertyMulticastServerAddressToolTip", resourceCulture);
            }
        }
        
        internal static string PropertyNewDirectoryNameOnRecorder {
            get {
                return ResourceManager.GetString("PropertyNewDirectoryNameOnRecorder", resourceCulture);
            }
        }
        
        internal static string PropertyNewDirectoryNameOnRecorderToolTip {
            get {
                return ResourceManager.GetString("PropertyNewDirectoryNameOnRecorderToolTip", resourceCulture);
            }
        }
        
        internal static string PropertyNewFirmwareVersion {
            get {
                return ResourceManager.GetString("PropertyNewFirmwareVersion", resourceCulture);
            }
        }
        
        internal static string PropertyNewFirmwareVersionToolTip {
            get {
                return ResourceManager.GetString("PropertyNewFirmwareVersionToolTip", resourceCulture);
            }
        }
        
        internal static string PropertyNotLicensed {
            get {
                return ResourceManager.GetString("PropertyNotLicensed", resourceCulture);
            }
        }
        
        internal static string PropertyOtherDeviceRecordings {
            get {
                return ResourceManager.GetString("PropertyOtherDeviceRecordings", resourceCulture);
            }
        }
        
        internal static string PropertyPassword {
            get {
                return ResourceManager.GetString("PropertyPassword", resourceCulture);
            }
        }
        
        internal static string PropertyPasswordLastModified {
            get {
                return ResourceManager.GetString("PropertyPasswordLastModified", resourceCulture);
            }
        }
        
        internal static string PropertyPath {
            get {
                return ResourceManager.GetString("PropertyPath", resourceCulture);
            }
        }
        
        internal static string PropertyPathSource {
            get {
                return ResourceManager.GetString("PropertyPathSource", resourceCulture);
            }
        }
        
        internal static string PropertyPathTarget {
            get {
                return ResourceManager.GetString("PropertyPathTarget", resourceCulture);
            }
        }
        
        internal static string PropertyPatrollingCustomizeTransitions {
            get {
                return ResourceManager.GetString("PropertyPatrollingCustomizeTransitions", resourceCulture);
            }
        }
        
        internal static string PropertyPatrollingCustomizeTransitionsToolTip {
            get {
                return ResourceManager.GetString("PropertyPatrollingCustomizeTransitionsToolTip", resourceCulture);
            }
        }
        
        internal static string PropertyPatrollingEndPresetId {
            get {
                return ResourceManager.GetString("PropertyPatrollingEndPresetId", resourceCulture);
            }
        }
        
        internal static string PropertyPatrollingEndSpeed {
            get {
                return ResourceManager.GetString("PropertyPatrollingEndSpeed", resourceCulture);
            }
        }
        
        internal static string PropertyPatrollingEndTransitionTime {
            get {
                return ResourceManager.GetString("PropertyPatrollingEndTransitionTime", resourceCulture);
            }
        }
        
        internal static string PropertyPatrollingEntryOrder {
            get {
                return ResourceManager.GetString("PropertyPatrollingEntryOrder", resourceCulture);
            }
        }
        
        internal static string PropertyPatrollingEntryOrderToolTip {
            get {
                return ResourceManager.GetString("PropertyPatrollingEntryOrderToolTip", resourceCulture);
            }
        }
        
        internal static string PropertyPatrollingInitSpeed {
            get {
                return ResourceManager.GetString("PropertyPatrollingInitSpeed", resourceCulture);
            }
        }
        
        internal static string PropertyPatrollingInitTransitionTime {
            get {
                return ResourceManager.GetString("PropertyPatrollingInitTransitionTime", resourceCulture);
            }
        }
        
        internal static string PropertyPatrollingPresetId {
            get {
                return ResourceManager.GetString("PropertyPatrollingPresetId", resourceCulture);
            }
        }
        
        internal static string PropertyPatrollingSpeed {
            get {
                return ResourceManager.GetString("PropertyPatrollingSpeed", resourceCulture);
            }
        }
        
        internal static string PropertyPatrollingSpeedToolTip {
            get {
                return ResourceManager.GetString("PropertyPatrollingSpeedToolTip", resourceCulture);
            }
        }
        
        internal static string PropertyPatrollingTransitionTime {
            get {
                return ResourceManager.GetString("PropertyPatrollingTransitionTime", resourceCulture);
            }
        }
        
        internal static string PropertyPatrollingTransitionTimeToolTip {
            get {
                return ResourceManager.GetString("PropertyPatrollingTransitionTimeToolTip", resourceCulture);
            }
        }
        
        internal static string PropertyPatrollingWaitTime {
            get {
                return ResourceManager.GetString("PropertyPatrollingWaitTime", resourceCulture);
            }
        }
        
        internal static string PropertyPatrollingWaitTimeToolTip {
            get {
                return ResourceManager.GetString("PropertyPatrollingWaitTimeToolTip", resourceCulture);
            }
        }
        
        internal static string PropertyPortOverlap {
            get {
                return ResourceManager.GetString("PropertyPortOverlap", resourceCulture);
            }
        }
        
        internal static string PropertyPresetDefaultPreset {
            get {
                return ResourceManager.GetString("PropertyPresetDefaultPreset", resourceCulture);
            }
        }
        
        internal static string PropertyPresetDevicePreset {
            get {
                return ResourceManager.GetString("PropertyPresetDevicePreset", resourceCulture);
            }
        }
        
        internal static string PropertyPresetDevicePresetInternalId {
            get {
                return ResourceManager.GetString("PropertyPresetDevicePresetInternalId", resourceCulture);
            }
        }
        
        internal static string PropertyPresetLocked {
            get {
                return ResourceManager.GetString("PropertyPresetLocked", resourceCulture);
            }
        }
        
        internal static string PropertyPresetNumber {
            get {
                return ResourceManager.GetString("PropertyPresetNumber", resourceCulture);
            }
        }
        
        internal static string PropertyPresetPan {
            get {
                return ResourceManager.GetString("PropertyPresetPan", resourceCulture);
            }
        }
        
        internal static string PropertyPresetTilt {
            get {
                return ResourceManager.GetString("PropertyPresetTilt", resourceCulture);
            }
        }
        
        internal static string PropertyPresetZoom {
            get {
                return ResourceManager.GetString("PropertyPresetZoom", resourceCulture);
            }
        }
        
        internal static string PropertyPrimaryFailoverGroup {
            get {
                return ResourceManager.GetString("PropertyPrimaryFailoverGroup", resourceCulture);
            }
        }
        
        internal static string PropertyPrivacyMaskGridSize {
            get {
                return ResourceManager.GetString("PropertyPrivacyMaskGridSize", resourceCulture);
            }
        }
        
        internal static string PropertyPrivacyMaskRegions {
            get {
                return ResourceManager.GetString("PropertyPrivacyMaskRegions", resourceCulture);
            }
        }
        
        internal static string PropertyPrivacyMaskXml {
            get {
                return ResourceManager.GetString("PropertyPrivacyMaskXml", resourceCulture);
            }
        }
        
        internal static string PropertyPrivacyMaskXmlToolTip {
            get {
                return ResourceManager.GetString("PropertyPrivacyMaskXmlToolTip", resourceCulture);
            }
        }
        
        internal static string PropertyProductionEnvironment {
            get {
                return ResourceManager.GetString("PropertyProductionEnvironment", resourceCulture);
            }
        }
        
        internal static string PropertyProgress {
            get {
                return ResourceManager.GetString("PropertyProgress", resourceCulture);
            }
        }
        
        internal static string PropertyPtzComComPort {
            get {
                return ResourceManager.GetString("PropertyPtzComComPort", resourceCulture);
            }
        }
        
        internal static string PropertyPtzComDeviceId {
            get {
                return ResourceManager.GetString("PropertyPtzComDeviceId", resourceCulture);
            }
        }
        
        internal static string PropertyPtzComEnabled {
            get {
                return ResourceManager.GetString("PropertyPtzComEnabled", resourceCulture);
            }
        }
        
        internal static string PropertyPtzComProtocol {
            get {
                return ResourceManager.GetString("PropertyPtzComProtocol", resourceCulture);
            }
        }
        
        internal static string PropertyPtzEnabled {
            get {
                return ResourceManager.GetString("PropertyPtzEnabled", resourceCulture);
            }
        }
        
        internal static string PropertyPtzTimeoutTooltip {
            get {
                return ResourceManager.GetString("PropertyPtzTimeoutTooltip", resourceCulture);
            }
        }
        
        internal static string PropertyPublicAccessEnabled {
            get {
                return ResourceManager.GetString("PropertyPublicAccessEnabled", resourceCulture);
            }
        }
        
        internal static string PropertyPublicAccessEnabledToolTip {
            get {
                return ResourceManager.GetString("PropertyPublicAccessEnabledToolTip", resourceCulture);
            }
        }
        
        internal static string PropertyPublicWebServerHostname {
            get {
                return ResourceManager.GetString("PropertyPublicWebServerHostname", resourceCulture);
            }
        }
        
        internal static string PropertyPublicWebServerHostnameToolTip {
            get {
                return ResourceManager.GetString("PropertyPublicWebServerHostnameToolTip", resourceCulture);
            }
        }
    }
}
