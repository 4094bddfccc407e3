namespace VideoOS.Management.Client.Proxy
{
    using System.Runtime.Serialization;
    
    
    [System.Diagnostics.DebuggerStepThrough()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="VideoWallOptions", Namespace="http://schemas.datacontract.org/2008/06/VideoOS.Management.Objects")]
    public partial class VideoWallOptions : object, System.Runtime.Serialization.IExtensibleDataObject {
        
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        private CustomPropertyInfo[] CustomPropertiesField;
        
        private double HeightField;
        
        private bool StatusTextField;
        
        private TitleBar TitleBarField;
        
        private string UserDefinedIdField;
        
        private double WidthField;
        
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public CustomPropertyInfo[] CustomProperties {
            get {
                return this.CustomPropertiesField;
            }
            set {
                this.CustomPropertiesField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public double Height {
            get {
                return this.HeightField;
            }
            set {
                this.HeightField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool StatusText {
            get {
                return this.StatusTextField;
            }
            set {
                this.StatusTextField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public TitleBar TitleBar {
            get {
                return this.TitleBarField;
            }
            set {
                this.TitleBarField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string UserDefinedId {
            get {
                return this.UserDefinedIdField;
            }
            set {
                this.UserDefinedIdField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public double Width {
            get {
                return this.WidthField;
            }
            set {
                this.WidthField = value;
            }
        }
    }
    
    [System.Diagnostics.DebuggerStepThrough()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="VideoWallPresetOptions", Namespace="http://schemas.datacontract.org/2008/06/VideoOS.Management.Objects")]
    public partial class VideoWallPresetOptions : object, System.Runtime.Serialization.IExtensibleDataObject {
        
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        private CustomPropertyInfo[] CustomPropertiesField;
        
        private string UserDefinedIdField;
        
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public CustomPropertyInfo[] CustomProperties {
            get {
                return this.CustomPropertiesField;
            }
            set {
                this.CustomPropertiesField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string UserDefinedId {
            get {
                return this.UserDefinedIdField;
            }
            set {
                this.UserDefinedIdField = value;
            }
        }
    }
    
    [System.Diagnostics.DebuggerStepThrough()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="MonitorOptions", Namespace="http://schemas.datacontract.org/2008/06/VideoOS.Management.Objects")]
    public partial class MonitorOptions : object, System.Runtime.Serialization.IExtensibleDataObject {
        
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        private AspectRatioInfo AspectRatioField;
        
        private CustomPropertyInfo[] CustomPropertiesField;
        
        private PresetLayoutMethodInfo EmptyViewItemsField;
        
        private ElementInsertionMethodInfo InsertionMethodField;
        
        private MonitorLocationInfo LocationField;
        
        private float MonitorSizeField;
        
        private PresetLayoutMethodInfo NoLayoutField;
        
        private string UserDefinedIdField;
        
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public AspectRatioInfo AspectRatio {
            get {
                return this.AspectRatioField;
            }
            set {
                this.AspectRatioField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public CustomPropertyInfo[] CustomProperties {
            get {
                return this.CustomPropertiesField;
            }
            set {
                this.CustomPropertiesField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public PresetLayoutMethodInfo EmptyViewItems {
            get {
                return this.EmptyViewItemsField;
            }
            set {
                this.EmptyViewItemsField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public ElementInsertionMethodInfo InsertionMethod {
            get {
                return this.InsertionMethodField;
            }
            set {
                this.InsertionMethodField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public MonitorLocationInfo Location {
            get {
                return this.LocationField;
            }
            set {
                this.LocationField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public float MonitorSize {
            get {
                return this.MonitorSizeField;
            }
            set {
                this.MonitorSizeField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public PresetLayoutMethodInfo NoLayout {
            get {
                return this.NoLayoutField;
            }
            set {
                this.NoLayoutField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string UserDefinedId {
            get {
                return this.UserDefinedIdField;
            }
            set {
                this.UserDefinedIdField = value;
            }
        }
    }
    
    [System.Diagnostics.DebuggerStepThrough()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="MonitorLocationInfo", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Management.Server")]
    public partial struct MonitorLocationInfo : System.Runtime.Serialization.IExtensibleDataObject {
        
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        private double XField;
        
        private double YField;
        
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public double X {
            get {
                return this.XField;
            }
            set {
                this.XField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public double Y {
            get {
                return this.YField;
            }
            set {
                this.YField = value;
            }
        }
    }
    
    [System.Diagnostics.DebuggerStepThrough()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="ViewOptions", Namespace="http://schemas.datacontract.org/2008/06/VideoOS.Management.Objects")]
    public partial class ViewOptions : object, System.Runtime.Serialization.IExtensibleDataObject {
        
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        private CustomPropertyInfo[] CustomPropertiesField;
        
        private string UserDefinedIdField;
        
        private ViewItemInfo[] ViewItemsField;
        
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public CustomPropertyInfo[] CustomProperties {
            get {
                return this.CustomPropertiesField;
            }
            set {
                this.CustomPropertiesField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string UserDefinedId {
            get {
                return this.UserDefinedIdField;
            }
            set {
                this.UserDefinedIdField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public ViewItemInfo[] ViewItems {
            get {
                return this.ViewItemsField;
            }
            set {
                this.ViewItemsField = value;
            }
        }
    }

    [System.Diagnostics.DebuggerStepThrough()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="ViewItemOptions", Namespace="http://schemas.datacontract.org/2008/06/VideoOS.Management.Objects")]
    public partial class ViewItemOptions : object, System.Runtime.Serialization.IExtensibleDataObject {
        
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        private CustomPropertyInfo[] CustomPropertiesField;
        
        private string UserDefinedIdField;
        
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public CustomPropertyInfo[] CustomProperties {
            get {
                return this.CustomPropertiesField;
            }
            set {
                this.CustomPropertiesField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string UserDefinedId {
            get {
                return this.UserDefinedIdField;
            }
            set {
                this.UserDefinedIdField = value;
            }
        }
    }
}
