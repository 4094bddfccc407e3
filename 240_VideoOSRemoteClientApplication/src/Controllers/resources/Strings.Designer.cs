namespace VideoOS.RemoteClient.Application.Controllers.resources {
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public class Strings {
        private static global::System.Resources.ResourceManager resourceMan;
        private static global::System.Globalization.CultureInfo resourceCulture;
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Strings() {
        }
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if ((resourceMan == null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("VideoOS.RemoteClient.Application.Controllers.resources.Strings", typeof(Strings).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        public static string DeviceConfigurationFetchedFromServer {
            get {
                return ResourceManager.GetString("DeviceConfigurationFetchedFromServer", resourceCulture);
            }
        }
        
        public static string DynamicViewGroup {
            get {
                return ResourceManager.GetString("DynamicViewGroup", resourceCulture);
            }
        }
        
        public static string DynamicViews {
            get {
                return ResourceManager.GetString("DynamicViews", resourceCulture);
            }
        }
        
        public static string DynamicViewSingleCamera {
            get {
                return ResourceManager.GetString("DynamicViewSingleCamera", resourceCulture);
            }
        }
        
        public static string ErrorInformationBookmark {
            get {
                return ResourceManager.GetString("ErrorInformationBookmark", resourceCulture);
            }
        }
        
        public static string ErrorInformationConfiguration {
            get {
                return ResourceManager.GetString("ErrorInformationConfiguration", resourceCulture);
            }
        }
        
        public static string ErrorInformationCreateEdgeRetrieval {
            get {
                return ResourceManager.GetString("ErrorInformationCreateEdgeRetrieval", resourceCulture);
            }
        }
        
        public static string ErrorInformationEvent {
            get {
                return ResourceManager.GetString("ErrorInformationEvent", resourceCulture);
            }
        }
        
        public static string ErrorInformationGetEdgeRetrieval {
            get {
                return ResourceManager.GetString("ErrorInformationGetEdgeRetrieval", resourceCulture);
            }
        }
        
        public static string ErrorInformationJpeg {
            get {
                return ResourceManager.GetString("ErrorInformationJpeg", resourceCulture);
            }
        }
        
        public static string ErrorInformationMatrix {
            get {
                return ResourceManager.GetString("ErrorInformationMatrix", resourceCulture);
            }
        }
        
        public static string ErrorInformationMulticast {
            get {
                return ResourceManager.GetString("ErrorInformationMulticast", resourceCulture);
            }
        }
        
        public static string ErrorInformationNotAllowed {
            get {
                return ResourceManager.GetString("ErrorInformationNotAllowed", resourceCulture);
            }
        }
        
        public static string ErrorInformationOutputNotAllowed {
            get {
                return ResourceManager.GetString("ErrorInformationOutputNotAllowed", resourceCulture);
            }
        }
        
        public static string ErrorInformationOutputServerError {
            get {
                return ResourceManager.GetString("ErrorInformationOutputServerError", resourceCulture);
            }
        }
        
        public static string ErrorInformationPatrollingProfile {
            get {
                return ResourceManager.GetString("ErrorInformationPatrollingProfile", resourceCulture);
            }
        }
        
        public static string ErrorInformationPatrollingSessionHasHigherPriority {
            get {
                return ResourceManager.GetString("ErrorInformationPatrollingSessionHasHigherPriority", resourceCulture);
            }
        }
        
        public static string ErrorInformationPresets {
            get {
                return ResourceManager.GetString("ErrorInformationPresets", resourceCulture);
            }
        }
        
        public static string ErrorInformationPTZCommon {
            get {
                return ResourceManager.GetString("ErrorInformationPTZCommon", resourceCulture);
            }
        }
        
        public static string ErrorInformationPTZDeviceNotLoaded {
            get {
                return ResourceManager.GetString("ErrorInformationPTZDeviceNotLoaded", resourceCulture);
            }
        }
        
        public static string ErrorInformationPTZDeviceNotStarted {
            get {
                return ResourceManager.GetString("ErrorInformationPTZDeviceNotStarted", resourceCulture);
            }
        }
        
        public static string ErrorInformationPTZNotAllowed {
            get {
                return ResourceManager.GetString("ErrorInformationPTZNotAllowed", resourceCulture);
            }
        }
        
        public static string ErrorInformationPTZNotLicensed {
            get {
                return ResourceManager.GetString("ErrorInformationPTZNotLicensed", resourceCulture);
            }
        }
        
        public static string ErrorInformationPTZNotSupported {
            get {
                return ResourceManager.GetString("ErrorInformationPTZNotSupported", resourceCulture);
            }
        }
        
        public static string ErrorInformationPTZPauseWhenExclusive {
            get {
                return ResourceManager.GetString("ErrorInformationPTZPauseWhenExclusive", resourceCulture);
            }
        }
        
        public static string ErrorInformationPTZPresetNotSupported {
            get {
                return ResourceManager.GetString("ErrorInformationPTZPresetNotSupported", resourceCulture);
            }
        }
        
        public static string ErrorInformationPTZPriorityTooLow {
            get {
                return ResourceManager.GetString("ErrorInformationPTZPriorityTooLow", resourceCulture);
            }
        }
        
        public static string ErrorInformationPTZPriorityTooLowExclusive {
            get {
                return ResourceManager.GetString("ErrorInformationPTZPriorityTooLowExclusive", resourceCulture);
            }
        }
        
        public static string ErrorInformationPTZReleaseOtherUser {
            get {
                return ResourceManager.GetString("ErrorInformationPTZReleaseOtherUser", resourceCulture);
            }
        }
        
        public static string ErrorInformationPTZReleasePatrolling {
            get {
                return ResourceManager.GetString("ErrorInformationPTZReleasePatrolling", resourceCulture);
            }
        }
        
        public static string ErrorInformationPTZServerError {
            get {
                return ResourceManager.GetString("ErrorInformationPTZServerError", resourceCulture);
            }
        }
        
        public static string ErrorInformationSequenceCameraNotAllowed {
            get {
                return ResourceManager.GetString("ErrorInformationSequenceCameraNotAllowed", resourceCulture);
            }
        }
        
        public static string ErrorInformationSequenceMicrophoneNotAllowed {
            get {
                return ResourceManager.GetString("ErrorInformationSequenceMicrophoneNotAllowed", resourceCulture);
            }
        }
        
        public static string ErrorInformationSequenceServerError {
            get {
                return ResourceManager.GetString("ErrorInformationSequenceServerError", resourceCulture);
            }
        }
        
        public static string ErrorInformationSequenceSpeakerNotAllowed {
            get {
                return ResourceManager.GetString("ErrorInformationSequenceSpeakerNotAllowed", resourceCulture);
            }
        }
        
        public static string ErrorInformationSmartSearch {
            get {
                return ResourceManager.GetString("ErrorInformationSmartSearch", resourceCulture);
            }
        }
        
        public static string ErrorInformationSmartWall {
            get {
                return ResourceManager.GetString("ErrorInformationSmartWall", resourceCulture);
            }
        }
        
        public static string ErrorInformationStartRecordingCameraNotAllowed {
            get {
                return ResourceManager.GetString("ErrorInformationStartRecordingCameraNotAllowed", resourceCulture);
            }
        }
        
        public static string ErrorInformationStartRecordingMicrophoneNotAllowed {
            get {
                return ResourceManager.GetString("ErrorInformationStartRecordingMicrophoneNotAllowed", resourceCulture);
            }
        }
        
        public static string ErrorInformationStartRecordingServerError {
            get {
                return ResourceManager.GetString("ErrorInformationStartRecordingServerError", resourceCulture);
            }
        }
        
        public static string ErrorInformationStartRecordingSpeakerNotAllowed {
            get {
                return ResourceManager.GetString("ErrorInformationStartRecordingSpeakerNotAllowed", resourceCulture);
            }
        }
        
        public static string ErrorInformationSystemMonitor {
            get {
                return ResourceManager.GetString("ErrorInformationSystemMonitor", resourceCulture);
            }
        }
        
        public static string ErrorInformationTimeline {
            get {
                return ResourceManager.GetString("ErrorInformationTimeline", resourceCulture);
            }
        }
        
        public static string ErrorInformationUpdateDevice {
            get {
                return ResourceManager.GetString("ErrorInformationUpdateDevice", resourceCulture);
            }
        }
        
        public static string ErrorInformationUpdateEdgeRetrieval {
            get {
                return ResourceManager.GetString("ErrorInformationUpdateEdgeRetrieval", resourceCulture);
            }
        }
        
        public static string ErrorInformationViewdata {
            get {
                return ResourceManager.GetString("ErrorInformationViewdata", resourceCulture);
            }
        }
        
        public static string MessageBoxAcceptButton {
            get {
                return ResourceManager.GetString("MessageBoxAcceptButton", resourceCulture);
            }
        }
        
        public static string MessageBoxDeclineButton {
            get {
                return ResourceManager.GetString("MessageBoxDeclineButton", resourceCulture);
            }
        }
        
        public static string OfflineDatabaseExceptionMessage {
            get {
                return ResourceManager.GetString("OfflineDatabaseExceptionMessage", resourceCulture);
            }
        }
        
        public static string ParkedCoresClientMessageButton {
            get {
                return ResourceManager.GetString("ParkedCoresClientMessageButton", resourceCulture);
            }
        }
        
        public static string ParkedCoresClientMessageText {
            get {
                return ResourceManager.GetString("ParkedCoresClientMessageText", resourceCulture);
            }
        }
        
        public static string ParkedCoresDialogButton1 {
            get {
                return ResourceManager.GetString("ParkedCoresDialogButton1", resourceCulture);
            }
        }
        
        public static string ParkedCoresDialogButton2 {
            get {
                return ResourceManager.GetString("ParkedCoresDialogButton2", resourceCulture);
            }
        }
        
        public static string ParkedCoresDialogText1 {
            get {
                return ResourceManager.GetString("ParkedCoresDialogText1", resourceCulture);
            }
        }
        
        public static string ParkedCoresDialogText2 {
            get {
                return ResourceManager.GetString("ParkedCoresDialogText2", resourceCulture);
            }
        }
        
        public static string ParkedCoresDialogText3 {
            get {
                return ResourceManager.GetString("ParkedCoresDialogText3", resourceCulture);
            }
        }
        
        public static string ParkedCoresDialogText4 {
            get {
                return ResourceManager.GetString("ParkedCoresDialogText4", resourceCulture);
            }
        }
        
        public static string PermissionWarningTitlePlaybackNotAllowed {
            get {
                return ResourceManager.GetString("PermissionWarningTitlePlaybackNotAllowed", resourceCulture);
            }
        }
        
        public static string PrimaryDisplayText {
            get {
                return ResourceManager.GetString("PrimaryDisplayText", resourceCulture);
            }
        }
        
        public static string ReloadDeviceConfiguration {
            get {
                return ResourceManager.GetString("ReloadDeviceConfiguration", resourceCulture);
            }
        }
        
        public static string SecondaryDisplayText {
            get {
                return ResourceManager.GetString("SecondaryDisplayText", resourceCulture);
            }
        }
        
        public static string ServerRequestFailedServiceNotStarted {
            get {
                return ResourceManager.GetString("ServerRequestFailedServiceNotStarted", resourceCulture);
            }
        }
        
        public static string ServerRequestFailedTextDefault {
            get {
                return ResourceManager.GetString("ServerRequestFailedTextDefault", resourceCulture);
            }
        }
        
        public static string ServerRequestFailedTextForCommandAPICommunicationException {
            get {
                return ResourceManager.GetString("ServerRequestFailedTextForCommandAPICommunicationException", resourceCulture);
            }
        }
        
        public static string ServerRequestFailedTextForSystemNetWebException {
            get {
                return ResourceManager.GetString("ServerRequestFailedTextForSystemNetWebException", resourceCulture);
            }
        }
        
        public static string ServerRequestFailedTextForTimeprofile {
            get {
                return ResourceManager.GetString("ServerRequestFailedTextForTimeprofile", resourceCulture);
            }
        }
        
        public static string ServerRequestFailedTextForUnknown {
            get {
                return ResourceManager.GetString("ServerRequestFailedTextForUnknown", resourceCulture);
            }
        }
        
        public static string TabNameCentralizedSearch {
            get {
                return ResourceManager.GetString("TabNameCentralizedSearch", resourceCulture);
            }
        }
        
        public static string TabNameExport {
            get {
                return ResourceManager.GetString("TabNameExport", resourceCulture);
            }
        }
        
        public static string TabNameMainViews {
            get {
                return ResourceManager.GetString("TabNameMainViews", resourceCulture);
            }
        }
        
        public static string TabNameNewViews {
            get {
                return ResourceManager.GetString("TabNameNewViews", resourceCulture);
            }
        }
        
        public static string TabNameReporting {
            get {
                return ResourceManager.GetString("TabNameReporting", resourceCulture);
            }
        }
        
        public static string TabNameViews {
            get {
                return ResourceManager.GetString("TabNameViews", resourceCulture);
            }
        }
    }
}
