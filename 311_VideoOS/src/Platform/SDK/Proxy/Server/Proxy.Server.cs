namespace VideoOS.Platform.SDK.Proxy.Server {

    [System.Serializable()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.0.30319.17929")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://videoos.net/2/MeltaLioCSServerCommand")]
    [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
    public class OutputSecurityInfo : VideoOS.Platform.SDK.Interface.IOutputSecurityInfo {
        
        private bool activateField;
        
        public bool Activate {
            get {
                return this.activateField;
            }
            set {
                this.activateField = value;
            }
        }
    }
    
    [System.Serializable()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.0.30319.17929")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://videoos.net/2/MeltaLioCSServerCommand")]
    [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
    public class PanoramicLensInfo : VideoOS.Platform.SDK.Interface.IPanoramicLensInfo {
        
        private bool panoramicLensEnabledField;
        
        private string panoramicLensTypeField;
        
        private string cameraMountField;
        
        private ImmerVisionInfo immerVisionField;
        
        VideoOS.Platform.SDK.Interface.IImmerVisionInfo VideoOS.Platform.SDK.Interface.IPanoramicLensInfo.ImmerVision
        {
            get { return this.ImmerVision; }
            set { this.ImmerVision = (ImmerVisionInfo)value; }
        }
        
        public bool PanoramicLensEnabled {
            get {
                return this.panoramicLensEnabledField;
            }
            set {
                this.panoramicLensEnabledField = value;
            }
        }
        
        public string PanoramicLensType {
            get {
                return this.panoramicLensTypeField;
            }
            set {
                this.panoramicLensTypeField = value;
            }
        }
        
        public string CameraMount {
            get {
                return this.cameraMountField;
            }
            set {
                this.cameraMountField = value;
            }
        }
        
        public ImmerVisionInfo ImmerVision {
            get {
                return this.immerVisionField;
            }
            set {
                this.immerVisionField = value;
            }
        }
    }
    
    [System.Serializable()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.0.30319.17929")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://videoos.net/2/MeltaLioCSServerCommand")]
    [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
    public class PositionInfo : VideoOS.Platform.SDK.Interface.IPositionInfo {
        
        private double panField;
        
        private double tiltField;
        
        private double zoomField;
        
        public double Pan {
            get {
                return this.panField;
            }
            set {
                this.panField = value;
            }
        }
        
        public double Tilt {
            get {
                return this.tiltField;
            }
            set {
                this.tiltField = value;
            }
        }
        
        public double Zoom {
            get {
                return this.zoomField;
            }
            set {
                this.zoomField = value;
            }
        }
    }
    
    [System.Serializable()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.0.30319.17929")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://videoos.net/2/MeltaLioCSServerCommand")]
    [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
    public class PresetInfo : VideoOS.Platform.SDK.Interface.IPresetInfo {
        
        private string nameField;
        
        private PositionInfo positionField;
        
        private string shortcutField;
        
        private System.Guid idField;
        
        private bool lockedField;

        VideoOS.Platform.SDK.Interface.IPositionInfo VideoOS.Platform.SDK.Interface.IPresetInfo.Position
        {
            get { return this.Position; }
            set { this.Position = (PositionInfo)value; }
        }

        bool VideoOS.Platform.SDK.Interface.IPresetInfo.Locked
        {
            get { return false; }
            set {}
        }

        public string Name {
            get {
                return this.nameField;
            }
            set {
                this.nameField = value;
            }
        }
        
        public PositionInfo Position {
            get {
                return this.positionField;
            }
            set {
                this.positionField = value;
            }
        }
        
        public string Shortcut {
            get {
                return this.shortcutField;
            }
            set {
                this.shortcutField = value;
            }
        }
        
        public System.Guid Id {
            get {
                return this.idField;
            }
            set {
                this.idField = value;
            }
        }
        
        public bool Locked {
            get {
                return this.lockedField;
            }
            set {
                this.lockedField = value;
            }
        }
    }
    
    [System.Serializable()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.0.30319.33440")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://videoos.net/2/MeltaLioCSServerCommand")]
    [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
    public class ProductInfo : VideoOS.Platform.SDK.Interface.IProductInfo {
        
        private string productNameField;
        
        private System.Guid productLineField;
        
        private System.Guid vendorIdField;
        
        private System.Guid subProductField;
        
        private string majorVersionField;
        
        private string minorVersionField;
        
        private string serviceVersionField;
        
        private string buildConfigurationField;
        
        private string buildNumberField;
        
        private System.DateTime buildDateField;
        
        private int ProductCodeField;
        
        private string SLCField;
        
        public string ProductName {
            get {
                return this.productNameField;
            }
            set {
                this.productNameField = value;
            }
        }
        
        public System.Guid ProductLine {
            get {
                return this.productLineField;
            }
            set {
                this.productLineField = value;
            }
        }
        
        public System.Guid VendorId {
            get {
                return this.vendorIdField;
            }
            set {
                this.vendorIdField = value;
            }
        }
        
        public System.Guid SubProduct {
            get {
                return this.subProductField;
            }
            set {
                this.subProductField = value;
            }
        }
        
        public string MajorVersion {
            get {
                return this.majorVersionField;
            }
            set {
                this.majorVersionField = value;
            }
        }
        
        public string MinorVersion {
            get {
                return this.minorVersionField;
            }
            set {
                this.minorVersionField = value;
            }
        }
        
        public string ServiceVersion {
            get {
                return this.serviceVersionField;
            }
            set {
                this.serviceVersionField = value;
            }
        }
        
        public string BuildConfiguration {
            get {
                return this.buildConfigurationField;
            }
            set {
                this.buildConfigurationField = value;
            }
        }
        
        public string BuildNumber {
            get {
                return this.buildNumberField;
            }
            set {
                this.buildNumberField = value;
            }
        }
        
        public System.DateTime BuildDate {
            get {
                return this.buildDateField;
            }
            set {
                this.buildDateField = value;
            }
        }
        
        public int ProductCode {
            get {
                return this.ProductCodeField;
            }
            set {
                this.ProductCodeField = value;
            }
        }
        
        public string SLC {
            get {
                return this.SLCField;
            }
            set {
                this.SLCField = value;
            }
        }
    }
    
    [System.Serializable()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.0.30319.17929")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://videoos.net/2/MeltaLioCSServerCommand")]
    [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
    public class PtzInfo : VideoOS.Platform.SDK.Interface.IPtzInfo {
        
        private bool ptzEnabledField;
        
        private PresetInfo[] presetsField;
        
        private CapabilityInfo[] capabilitiesField;
        
        private bool isCenterOnPositionInViewSupportedField;
        
        private bool isPtzCenterAndZoomToRectangleSupportedField;
        
        private bool isPtzHomeSupportedField;
        
        private bool isPtzDiagonalSupportedField;
        
        private bool editPresetField;

        VideoOS.Platform.SDK.Interface.IPresetInfo[] VideoOS.Platform.SDK.Interface.IPtzInfo.Presets
        {
            get
            {
                VideoOS.Platform.SDK.Interface.IPresetInfo[] __ret = this.Presets;
                return __ret;
            }
            set
            { this.Presets = (PresetInfo[])value; }
        }
        VideoOS.Platform.SDK.Interface.ICapabilityInfo[] VideoOS.Platform.SDK.Interface.IPtzInfo.Capabilities
        {
            get
            {
                VideoOS.Platform.SDK.Interface.ICapabilityInfo[] __ret = this.Capabilities;
                return __ret;
            }
            set
            { this.Capabilities = (CapabilityInfo[])value; }
        }

        public bool PtzEnabled {
            get {
                return this.ptzEnabledField;
            }
            set {
                this.ptzEnabledField = value;
            }
        }
        
        public PresetInfo[] Presets {
            get {
                return this.presetsField;
            }
            set {
                this.presetsField = value;
            }
        }
        
        public CapabilityInfo[] Capabilities {
            get {
                return this.capabilitiesField;
            }
            set {
                this.capabilitiesField = value;
            }
        }
        
        public bool IsCenterOnPositionInViewSupported {
            get {
                return this.isCenterOnPositionInViewSupportedField;
            }
            set {
                this.isCenterOnPositionInViewSupportedField = value;
            }
        }
        
        public bool IsPtzCenterAndZoomToRectangleSupported {
            get {
                return this.isPtzCenterAndZoomToRectangleSupportedField;
            }
            set {
                this.isPtzCenterAndZoomToRectangleSupportedField = value;
            }
        }
        
        public bool IsPtzHomeSupported {
            get {
                return this.isPtzHomeSupportedField;
            }
            set {
                this.isPtzHomeSupportedField = value;
            }
        }
        
        public bool IsPtzDiagonalSupported {
            get {
                return this.isPtzDiagonalSupportedField;
            }
            set {
                this.isPtzDiagonalSupportedField = value;
            }
        }
        
        public bool EditPreset {
            get {
                return this.editPresetField;
            }
            set {
                this.editPresetField = value;
            }
        }
    }
    
    [System.Serializable()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.0.30319.17929")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://videoos.net/2/MeltaLioCSServerCommand")]
    [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
    public class PtzSecurityInfo : VideoOS.Platform.SDK.Interface.IPtzSecurityInfo {
        
        private bool manualControlField;
        
        private bool presetControlField;
        
        private bool presetManageField;
        
        private bool presetManageLockField;

        public bool ReserveControl { get; set; }
        public bool ManualControl {
            get {
                return this.manualControlField;
            }
            set {
                this.manualControlField = value;
            }
        }
        
        public bool PresetControl {
            get {
                return this.presetControlField;
            }
            set {
                this.presetControlField = value;
            }
        }
        
        public bool PresetManage {
            get {
                return this.presetManageField;
            }
            set {
                this.presetManageField = value;
            }
        }
        
        public bool PresetManageLock {
            get {
                return this.presetManageLockField;
            }
            set {
                this.presetManageLockField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.0.30319.17929")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
    public class QueryChangesCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs, VideoOS.Platform.SDK.Interface.IQueryChangesCompletedEventArgs {
        
        private object[] results;
        
        VideoOS.Platform.SDK.Interface.IChange[] VideoOS.Platform.SDK.Interface.IQueryChangesCompletedEventArgs.Result
        {
            get
            {
                VideoOS.Platform.SDK.Interface.IChange[] __ret = this.Result;
                return __ret;
            } 
        }
        
        internal QueryChangesCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public Change[] Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((Change[])(this.results[0]));
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.0.30319.17929")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
    public class QueryRecorderInfoCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs, VideoOS.Platform.SDK.Interface.IQueryRecorderInfoCompletedEventArgs {
        
        private object[] results;
        
        VideoOS.Platform.SDK.Interface.IRecorderInfo VideoOS.Platform.SDK.Interface.IQueryRecorderInfoCompletedEventArgs.Result
        {
            get
            {
                return this.Result;
            } 
        }

        internal QueryRecorderInfoCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public RecorderInfo Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((RecorderInfo)(this.results[0]));
            }
        }
    }
    
    [System.Serializable()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.0.30319.17929")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://videoos.net/2/MeltaLioCSServerCommand")]
    [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
    public class RecorderInfo : VideoOS.Platform.SDK.Interface.IRecorderInfo {
        
        private System.Guid recorderIdField;
        
        private string nameField;
        
        private string descriptionField;
        
        private string hostNameField;
        
        private string webServerUriField;
        
        private string timeZoneNameField;
        
        private int defaultRecordingTimeSecondsField;
        
        private string xmlEncodingField;
        
        private System.DateTime lastModifiedField;
        
        private CameraInfo[] camerasField;
        
        private InputInfo[] inputsField;
        
        private OutputInfo[] outputsField;
        
        private MicrophoneInfo[] microphonesField;
        
        private SpeakerInfo[] speakersField;
        
        private MetadataDeviceInfo[] metadataDevicesField;
        
        private HardwareInfo[] hardwareField;
        
        private System.Guid serviceIdField;

        VideoOS.Platform.SDK.Interface.ICameraInfo[] VideoOS.Platform.SDK.Interface.IRecorderInfo.Cameras
        {
            get
            {
                VideoOS.Platform.SDK.Interface.ICameraInfo[] __ret = this.Cameras;
                return __ret;
            }
            set
            { this.Cameras = (CameraInfo[])value; }
        }
        VideoOS.Platform.SDK.Interface.IInputInfo[] VideoOS.Platform.SDK.Interface.IRecorderInfo.Inputs
        {
            get
            {
                VideoOS.Platform.SDK.Interface.IInputInfo[] __ret = this.Inputs;
                return __ret;
            }
            set
            { this.Inputs = (InputInfo[])value; }
        }
        VideoOS.Platform.SDK.Interface.IOutputInfo[] VideoOS.Platform.SDK.Interface.IRecorderInfo.Outputs
        {
            get
            {
                VideoOS.Platform.SDK.Interface.IOutputInfo[] __ret = this.Outputs;
                return __ret;
            }
            set
            { this.Outputs = (OutputInfo[])value; }
        }
        VideoOS.Platform.SDK.Interface.IMicrophoneInfo[] VideoOS.Platform.SDK.Interface.IRecorderInfo.Microphones
        {
            get
            {
                VideoOS.Platform.SDK.Interface.IMicrophoneInfo[] __ret = this.Microphones;
                return __ret;
            }
            set
            { this.Microphones = (MicrophoneInfo[])value; }
        }
        VideoOS.Platform.SDK.Interface.ISpeakerInfo[] VideoOS.Platform.SDK.Interface.IRecorderInfo.Speakers
        {
            get
            {
                VideoOS.Platform.SDK.Interface.ISpeakerInfo[] __ret = this.Speakers;
                return __ret;
            }
            set
            { this.Speakers = (SpeakerInfo[])value; }
        }
        VideoOS.Platform.SDK.Interface.IMetadataDeviceInfo[] VideoOS.Platform.SDK.Interface.IRecorderInfo.MetadataDevices
        {
            get
            {
                VideoOS.Platform.SDK.Interface.IMetadataDeviceInfo[] __ret = this.MetadataDevices;
                return __ret;
            }
            set
            { this.MetadataDevices = (MetadataDeviceInfo[])value; }
        }

        VideoOS.Platform.SDK.Interface.IHardwareInfo[] VideoOS.Platform.SDK.Interface.IRecorderInfo.Hardware
        {
            get
            {
                VideoOS.Platform.SDK.Interface.IHardwareInfo[] __ret = this.Hardware;
                return __ret;
            }
            set
            { this.Hardware = (HardwareInfo[])value; }
        }

        public void RemoveCamera(System.Guid deviceId) {
            CameraInfo[] cameraInfoArray = this.Cameras;
            if (cameraInfoArray == null || !System.Array.Exists(cameraInfoArray, d => d.DeviceId.Equals(deviceId))) return;
            this.Cameras = new CameraInfo[cameraInfoArray.Length - 1];
            for (int i = 0, j = 0; ((i < cameraInfoArray.Length)
                        && (j < (cameraInfoArray.Length - 1))); i = (i + 1)) {
                if ((cameraInfoArray[i].DeviceId.Equals(deviceId) == false)) {
                    this.Cameras[j] = cameraInfoArray[i];
                    j = (j + 1);
                }
            }
        }

        public void RemoveMicrophone(System.Guid deviceId) {
            MicrophoneInfo[] microphoneInfoArray = this.Microphones;
            if (microphoneInfoArray == null || !System.Array.Exists(microphoneInfoArray, d => d.DeviceId.Equals(deviceId))) return;
            this.Microphones = new MicrophoneInfo[microphoneInfoArray.Length - 1];
            for (int i = 0, j = 0; ((i < microphoneInfoArray.Length)
                        && (j < (microphoneInfoArray.Length - 1))); i = (i + 1)) {
                if ((microphoneInfoArray[i].DeviceId.Equals(deviceId) == false)) {
                    this.Microphones[j] = microphoneInfoArray[i];
                    j = (j + 1);
                }
            }
        }

        public void RemoveSpeaker(System.Guid deviceId) {
            SpeakerInfo[] speakerInfoArray = this.Speakers;
            if (speakerInfoArray == null || !System.Array.Exists(speakerInfoArray, d => d.DeviceId.Equals(deviceId))) return;
            this.Speakers = new SpeakerInfo[speakerInfoArray.Length - 1];
            for (int i = 0, j = 0; ((i < speakerInfoArray.Length)
                        && (j < (speakerInfoArray.Length - 1))); i = (i + 1)) {
                if ((speakerInfoArray[i].DeviceId.Equals(deviceId) == false)) {
                    this.Speakers[j] = speakerInfoArray[i];
                    j = (j + 1);
                }
            }
        }

        public System.Guid RecorderId {
            get {
                return this.recorderIdField;
            }
            set {
                this.recorderIdField = value;
            }
        }
        
        public string Name {
            get {
                return this.nameField;
            }
            set {
                this.nameField = value;
            }
        }
        
        public string Description {
            get {
                return this.descriptionField;
            }
            set {
                this.descriptionField = value;
            }
        }
        
        public string HostName {
            get {
                return this.hostNameField;
            }
            set {
                this.hostNameField = value;
            }
        }
        
        public string WebServerUri {
            get {
                return this.webServerUriField;
            }
            set {
                this.webServerUriField = value;
            }
        }
        
        public string TimeZoneName {
            get {
                return this.timeZoneNameField;
            }
            set {
                this.timeZoneNameField = value;
            }
        }
        
        public int DefaultRecordingTimeSeconds {
            get {
                return this.defaultRecordingTimeSecondsField;
            }
            set {
                this.defaultRecordingTimeSecondsField = value;
            }
        }
        
        public string XmlEncoding {
            get {
                return this.xmlEncodingField;
            }
            set {
                this.xmlEncodingField = value;
            }
        }
        
        public System.DateTime LastModified {
            get {
                return this.lastModifiedField;
            }
            set {
                this.lastModifiedField = value;
            }
        }
        
        public CameraInfo[] Cameras {
            get {
                return this.camerasField;
            }
            set {
                this.camerasField = value;
            }
        }
        
        public InputInfo[] Inputs {
            get {
                return this.inputsField;
            }
            set {
                this.inputsField = value;
            }
        }
        
        public OutputInfo[] Outputs {
            get {
                return this.outputsField;
            }
            set {
                this.outputsField = value;
            }
        }
        
        public MicrophoneInfo[] Microphones {
            get {
                return this.microphonesField;
            }
            set {
                this.microphonesField = value;
            }
        }
        
        public SpeakerInfo[] Speakers {
            get {
                return this.speakersField;
            }
            set {
                this.speakersField = value;
            }
        }
        
        public MetadataDeviceInfo[] MetadataDevices {
            get {
                return this.metadataDevicesField;
            }
            set {
                this.metadataDevicesField = value;
            }
        }
        
        public HardwareInfo[] Hardware {
            get {
                return this.hardwareField;
            }
            set {
                this.hardwareField = value;
            }
        }
        
        public System.Guid ServiceId {
            get {
                return this.serviceIdField;
            }
            set {
                this.serviceIdField = value;
            }
        }
    }
    
    [System.Serializable()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.0.30319.17929")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://videoos.net/2/MeltaLioCSServerCommand")]
    [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
    public class ServerOption : VideoOS.Platform.SDK.Interface.IServerOption {
        
        private string keyField;
        
        private string valueField;
        
        public string Key {
            get {
                return this.keyField;
            }
            set {
                this.keyField = value;
            }
        }
        
        public string Value {
            get {
                return this.valueField;
            }
            set {
                this.valueField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.0.30319.17929")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
    public class SetCustomSettingDataGlobalCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs, VideoOS.Platform.SDK.Interface.ISetCustomSettingDataGlobalCompletedEventArgs, VideoOS.Platform.SDK.Interface.IAsyncCompletedEventArgs {
        
        private object[] results;
        
        VideoOS.Platform.SDK.Interface.SetCustomSettingResultType VideoOS.Platform.SDK.Interface.ISetCustomSettingDataGlobalCompletedEventArgs.Result
        {
            get
            {
                switch (this.Result) { 
                    case SetCustomSettingResultType.ModifiedError:
                        return VideoOS.Platform.SDK.Interface.SetCustomSettingResultType.ModifiedError;
                    case SetCustomSettingResultType.Success:
                        return VideoOS.Platform.SDK.Interface.SetCustomSettingResultType.Success;
                    case SetCustomSettingResultType.UnspecifiedError:
                        return VideoOS.Platform.SDK.Interface.SetCustomSettingResultType.UnspecifiedError;
                    default:
                        return VideoOS.Platform.SDK.Interface.SetCustomSettingResultType.UnspecifiedError;
              } 
            } 
        }
        
        internal SetCustomSettingDataGlobalCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public SetCustomSettingResultType Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((SetCustomSettingResultType)(this.results[0]));
            }
        }

        bool VideoOS.Platform.SDK.Interface.IAsyncCompletedEventArgs.Cancelled
        {
            get { return this.Cancelled; } 
        }
        System.Exception VideoOS.Platform.SDK.Interface.IAsyncCompletedEventArgs.Error
        {
            get { return this.Error; } 
        }
        object VideoOS.Platform.SDK.Interface.IAsyncCompletedEventArgs.UserState
        {
            get { return this.UserState; } 
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.0.30319.17929")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
    public class SetCustomSettingDataUserCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs, VideoOS.Platform.SDK.Interface.ISetCustomSettingDataUserCompletedEventArgs, VideoOS.Platform.SDK.Interface.IAsyncCompletedEventArgs {
        
        private object[] results;
        
        VideoOS.Platform.SDK.Interface.SetCustomSettingResultType VideoOS.Platform.SDK.Interface.ISetCustomSettingDataUserCompletedEventArgs.Result
        {
            get
            {
                switch (this.Result) { 
                    case SetCustomSettingResultType.ModifiedError:
                        return VideoOS.Platform.SDK.Interface.SetCustomSettingResultType.ModifiedError;
                    case SetCustomSettingResultType.Success:
                        return VideoOS.Platform.SDK.Interface.SetCustomSettingResultType.Success;
                    case SetCustomSettingResultType.UnspecifiedError:
                        return VideoOS.Platform.SDK.Interface.SetCustomSettingResultType.UnspecifiedError;
                    default:
                        return VideoOS.Platform.SDK.Interface.SetCustomSettingResultType.UnspecifiedError;
              } 
            } 
        }
        
        internal SetCustomSettingDataUserCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public SetCustomSettingResultType Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((SetCustomSettingResultType)(this.results[0]));
            }
        }

        bool VideoOS.Platform.SDK.Interface.IAsyncCompletedEventArgs.Cancelled
        {
            get { return this.Cancelled; } 
        }
        System.Exception VideoOS.Platform.SDK.Interface.IAsyncCompletedEventArgs.Error
        {
            get { return this.Error; } 
        }
        object VideoOS.Platform.SDK.Interface.IAsyncCompletedEventArgs.UserState
        {
            get { return this.UserState; } 
        }
    }
    
    [System.Serializable()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.0.30319.17929")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://videoos.net/2/MeltaLioCSServerCommand")]
    [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
    public class SmartClientVersion : VideoOS.Platform.SDK.Interface.ISmartClientVersion {
        
        private int majorField;
        
        private int minorField;
        
        private string revisionField;
        
        private int betaField;
        
        private bool forceUpgradeField;
        
        private string displayNameField;
        
        private UpgradeInfo upgradeInfoField;

        VideoOS.Platform.SDK.Interface.IUpgradeInfo VideoOS.Platform.SDK.Interface.ISmartClientVersion.UpgradeInfo
        {
            get { return this.UpgradeInfo; }
            set { this.UpgradeInfo = (UpgradeInfo)value; }
        }

        public int Major {
            get {
                return this.majorField;
            }
            set {
                this.majorField = value;
            }
        }
        
        public int Minor {
            get {
                return this.minorField;
            }
            set {
                this.minorField = value;
            }
        }
        
        public string Revision {
            get {
                return this.revisionField;
            }
            set {
                this.revisionField = value;
            }
        }
        
        public int Beta {
            get {
                return this.betaField;
            }
            set {
                this.betaField = value;
            }
        }
        
        public bool ForceUpgrade {
            get {
                return this.forceUpgradeField;
            }
            set {
                this.forceUpgradeField = value;
            }
        }
        
        public string DisplayName {
            get {
                return this.displayNameField;
            }
            set {
                this.displayNameField = value;
            }
        }
        
        public UpgradeInfo UpgradeInfo {
            get {
                return this.upgradeInfoField;
            }
            set {
                this.upgradeInfoField = value;
            }
        }
    }
    
    [System.Serializable()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.0.30319.17929")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://videoos.net/2/MeltaLioCSServerCommand")]
    [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
    public class SystemLicenseInfo : VideoOS.Platform.SDK.Interface.ISystemLicenseInfo {
        bool _isTrial = false;
        bool _isEssential = false;

        private bool hasLicenseField;
        
        private string sLCField;
        
        private string productSkuField;
        
        private bool expiresField;
        
        private System.DateTime expiryDateField;
        
        private string[] featuresField;

        private bool hasCarePlus;

        public bool IsTrialLicense { get { return _isTrial; } set { _isTrial = value; } }
        public bool IsEssential { get { return _isEssential; } set { _isEssential = value; } }
        public bool HasLicense {
            get {
                return this.hasLicenseField;
            }
            set {
                this.hasLicenseField = value;
            }
        }
        
        public string SLC {
            get {
                return this.sLCField;
            }
            set {
                this.sLCField = value;
            }
        }
        
        public string ProductSku {
            get {
                return this.productSkuField;
            }
            set {
                this.productSkuField = value;
            }
        }
        
        public bool Expires {
            get {
                return this.expiresField;
            }
            set {
                this.expiresField = value;
            }
        }
        
        public System.DateTime ExpiryDate {
            get {
                return this.expiryDateField;
            }
            set {
                this.expiryDateField = value;
            }
        }
        
        public string[] Features {
            get {
                return this.featuresField;
            }
            set {
                this.featuresField = value;
            }
        }

        public bool HasCarePlus
        {
            get
            {
                return this.hasCarePlus;
            }
            set
            {
                this.hasCarePlus = value;
            }
        }
    }
    
    [System.Serializable()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.0.30319.17929")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://videoos.net/2/MeltaLioCSServerCommand")]
    [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
    public class SpeakerGroupInfo : GroupInfo, VideoOS.Platform.SDK.Interface.ISpeakerGroupInfo {
        
        private SpeakerGroupInfo[] speakerGroupsField;
        
        private System.Guid[] speakersField;

        VideoOS.Platform.SDK.Interface.ISpeakerGroupInfo[] VideoOS.Platform.SDK.Interface.ISpeakerGroupInfo.SpeakerGroups
        {
            get
            {
                VideoOS.Platform.SDK.Interface.ISpeakerGroupInfo[] __ret = this.SpeakerGroups;
                return __ret;
            }
            set
            { this.SpeakerGroups = (SpeakerGroupInfo[])value; }
        }

        public SpeakerGroupInfo[] SpeakerGroups {
            get {
                return this.speakerGroupsField;
            }
            set {
                this.speakerGroupsField = value;
            }
        }
        
        public System.Guid[] Speakers {
            get {
                return this.speakersField;
            }
            set {
                this.speakersField = value;
            }
        }
    }
    
    [System.Serializable()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.0.30319.17929")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://videoos.net/2/MeltaLioCSServerCommand")]
    [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
    public class SmartClientSecurityInfo : VideoOS.Platform.SDK.Interface.ISmartClientSecurityInfo {
        
        private bool smartClientLiveField;
        
        private bool smartClientBrowseField;
        
        private bool smartClientSetupField;
        
        private bool smartClientReportField;
        
        public bool SmartClientLive {
            get {
                return this.smartClientLiveField;
            }
            set {
                this.smartClientLiveField = value;
            }
        }
        
        public bool SmartClientBrowse {
            get {
                return this.smartClientBrowseField;
            }
            set {
                this.smartClientBrowseField = value;
            }
        }
        
        public bool SmartClientSetup {
            get {
                return this.smartClientSetupField;
            }
            set {
                this.smartClientSetupField = value;
            }
        }
        
        public bool SmartClientReport {
            get {
                return this.smartClientReportField;
            }
            set {
                this.smartClientReportField = value;
            }
        }
    }
}
