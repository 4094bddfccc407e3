#pragma warning disable 1591

using VideoOS.Management.Client.Proxy;
namespace VideoOS.Management.VmoClient.Proxy {
    
    /// <remarks/>
    [System.Diagnostics.DebuggerStepThroughAttribute()]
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

        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public double X {
            get {
                return this.XField;
            }
            set {
                this.XField = value;
            }
        }
        
        /// <remarks/>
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

    /// <remarks/>
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="MonitorPresetInfo", Namespace="http://schemas.datacontract.org/2008/06/VideoOS.Management.Objects")]
    public partial class MonitorPresetInfo : object, System.Runtime.Serialization.IExtensibleDataObject {
        
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        private string DefinitionXmlField;
        
        private string IdField;
        
        private System.DateTime LastModifiedField;
        
        private string NameField;
        
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }
        
        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string DefinitionXml {
            get {
                return this.DefinitionXmlField;
            }
            set {
                this.DefinitionXmlField = value;
            }
        }

        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Id {
            get {
                return this.IdField;
            }
            set {
                this.IdField = value;
            }
        }
        
        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.DateTime LastModified {
            get {
                return this.LastModifiedField;
            }
            set {
                this.LastModifiedField = value;
            }
        }
        
        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Name {
            get {
                return this.NameField;
            }
            set {
                this.NameField = value;
            }
        }
    }

    /// <remarks/>
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="ViewLayoutInfo", Namespace="http://schemas.datacontract.org/2008/06/VideoOS.Management.Objects")]
    public partial class ViewLayoutInfo : object, System.Runtime.Serialization.IExtensibleDataObject {
        
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        private System.DateTime CreatedDateField;
        
        private string DefinitionXmlField;
        
        private string DescriptionField;
        
        private string IdField;
        
        private System.DateTime LastModifiedField;
        
        private string NameField;
        
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }
        
        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.DateTime CreatedDate {
            get {
                return this.CreatedDateField;
            }
            set {
                this.CreatedDateField = value;
            }
        }
        
        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string DefinitionXml {
            get {
                return this.DefinitionXmlField;
            }
            set {
                this.DefinitionXmlField = value;
            }
        }
        
        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Description {
            get {
                return this.DescriptionField;
            }
            set {
                this.DescriptionField = value;
            }
        }
        
        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Id {
            get {
                return this.IdField;
            }
            set {
                this.IdField = value;
            }
        }
        
        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.DateTime LastModified {
            get {
                return this.LastModifiedField;
            }
            set {
                this.LastModifiedField = value;
            }
        }
        
        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Name {
            get {
                return this.NameField;
            }
            set {
                this.NameField = value;
            }
        }
    }

    /// <remarks/>
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="ViewInfo", Namespace="http://schemas.datacontract.org/2008/06/VideoOS.Management.Objects")]
    public partial class ViewInfo : object, System.Runtime.Serialization.IExtensibleDataObject {
        
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        private System.DateTime CreatedDateField;
        
        private string DefinitionXmlField;
        
        private string DescriptionField;
        
        private string IdField;
        
        private System.DateTime LastModifiedField;
        
        private string NameField;
        
        private ViewOptions ViewOptionsField;
        
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }
        
        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.DateTime CreatedDate {
            get {
                return this.CreatedDateField;
            }
            set {
                this.CreatedDateField = value;
            }
        }
        
        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string DefinitionXml {
            get {
                return this.DefinitionXmlField;
            }
            set {
                this.DefinitionXmlField = value;
            }
        }
        
        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Description {
            get {
                return this.DescriptionField;
            }
            set {
                this.DescriptionField = value;
            }
        }
        
        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Id {
            get {
                return this.IdField;
            }
            set {
                this.IdField = value;
            }
        }
        
        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.DateTime LastModified {
            get {
                return this.LastModifiedField;
            }
            set {
                this.LastModifiedField = value;
            }
        }
        
        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Name {
            get {
                return this.NameField;
            }
            set {
                this.NameField = value;
            }
        }
        
        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public ViewOptions ViewOptions {
            get {
                return this.ViewOptionsField;
            }
            set {
                this.ViewOptionsField = value;
            }
        }
    }

    /// <remarks/>
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="ViewOptions", Namespace="http://schemas.datacontract.org/2008/06/VideoOS.Management.Objects")]
    public partial class ViewOptions : object, System.Runtime.Serialization.IExtensibleDataObject {
        
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        private VideoOS.Management.Client.Proxy.CustomPropertyInfo[] CustomPropertiesField;
        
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
        
        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public VideoOS.Management.Client.Proxy.CustomPropertyInfo[] CustomProperties {
            get {
                return this.CustomPropertiesField;
            }
            set {
                this.CustomPropertiesField = value;
            }
        }
        
        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string UserDefinedId {
            get {
                return this.UserDefinedIdField;
            }
            set {
                this.UserDefinedIdField = value;
            }
        }
        
        /// <remarks/>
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

    /// <remarks/>
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="ViewItemInfo", Namespace="http://schemas.datacontract.org/2008/06/VideoOS.Management.Objects")]
    public partial class ViewItemInfo : object, System.Runtime.Serialization.IExtensibleDataObject {
        
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        private string DefinitionXmlField;
        
        private string IdField;
        
        private int PositionField;
        
        private ViewItemOptions ViewItemOptionsField;
        
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }
        
        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string DefinitionXml {
            get {
                return this.DefinitionXmlField;
            }
            set {
                this.DefinitionXmlField = value;
            }
        }
        
        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Id {
            get {
                return this.IdField;
            }
            set {
                this.IdField = value;
            }
        }
        
        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int Position {
            get {
                return this.PositionField;
            }
            set {
                this.PositionField = value;
            }
        }
        
        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public ViewItemOptions ViewItemOptions {
            get {
                return this.ViewItemOptionsField;
            }
            set {
                this.ViewItemOptionsField = value;
            }
        }
    }

    /// <remarks/>
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="ViewItemOptions", Namespace="http://schemas.datacontract.org/2008/06/VideoOS.Management.Objects")]
    public partial class ViewItemOptions : object, System.Runtime.Serialization.IExtensibleDataObject {
        
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        private VideoOS.Management.Client.Proxy.CustomPropertyInfo[] CustomPropertiesField;
        
        private string UserDefinedIdField;
        
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }
        
        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public VideoOS.Management.Client.Proxy.CustomPropertyInfo[] CustomProperties {
            get {
                return this.CustomPropertiesField;
            }
            set {
                this.CustomPropertiesField = value;
            }
        }
        
        /// <remarks/>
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
    
    /// <remarks/>
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public partial class ViewerClientServiceClient : System.ServiceModel.ClientBase<VideoOS.Management.VmoClient.Proxy.IViewerClientService>, VideoOS.Management.VmoClient.Proxy.IViewerClientService {
        
        /// <remarks/>
        public ViewerClientServiceClient() {
        }
        
        /// <remarks/>
        public ViewerClientServiceClient(string endpointConfigurationName) : 
                base(endpointConfigurationName) {
        }
        
        /// <remarks/>
        public ViewerClientServiceClient(string endpointConfigurationName, string remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        /// <remarks/>
        public ViewerClientServiceClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        /// <remarks/>
        public ViewerClientServiceClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress) {
        }
        
        /// <remarks/>
        public VideoWallInfo[] QueryVideoWalls() {
            return base.Channel.QueryVideoWalls();
        }
        
        /// <remarks/>
        public VideoWallInfo QueryVideoWallById(string videoWallId) {
            return base.Channel.QueryVideoWallById(videoWallId);
        }
        
        /// <remarks/>
        public VideoWallInfo QueryVideoWallByName(string videoWallName) {
            return base.Channel.QueryVideoWallByName(videoWallName);
        }
        
        /// <remarks/>
        public VideoWallInfo CreateVideoWall(string name, string description, VideoWallOptions videoWallOptions) {
            return base.Channel.CreateVideoWall(name, description, videoWallOptions);
        }
        
        /// <remarks/>
        public VideoWallInfo UpdateVideoWall(string videoWallId, string name, string description, VideoWallOptions videoWallOptions) {
            return base.Channel.UpdateVideoWall(videoWallId, name, description, videoWallOptions);
        }
        
        /// <remarks/>
        public void DeleteVideoWall(string videoWallId) {
            base.Channel.DeleteVideoWall(videoWallId);
        }

        /// <remarks/>
        public VideoWallPresetInfo[] QueryVideoWallPresets(string videoWallId) {
            return base.Channel.QueryVideoWallPresets(videoWallId);
        }
        
        /// <remarks/>
        public VideoWallPresetInfo QueryVideoWallPresetById(string videoWallPresetId) {
            return base.Channel.QueryVideoWallPresetById(videoWallPresetId);
        }
        
        /// <remarks/>
        public VideoWallPresetInfo QueryVideoWallPresetByName(string videoWallName, string videoWallPresetName) {
            return base.Channel.QueryVideoWallPresetByName(videoWallName, videoWallPresetName);
        }
        
        /// <remarks/>
        public VideoWallPresetInfo CreateVideoWallPreset(string videoWallId, string name, string description, VideoWallPresetOptions videoWallPresetOptions) {
            return base.Channel.CreateVideoWallPreset(videoWallId, name, description, videoWallPresetOptions);
        }
        
        /// <remarks/>
        public VideoWallPresetInfo UpdateVideoWallPreset(string videoWallPresetId, string name, string description, VideoWallPresetOptions videoWallPresetOptions) {
            return base.Channel.UpdateVideoWallPreset(videoWallPresetId, name, description, videoWallPresetOptions);
        }
        
        /// <remarks/>
        public void DeleteVideoWallPreset(string videoWallPresetId) {
            base.Channel.DeleteVideoWallPreset(videoWallPresetId);
        }
        
        /// <remarks/>
        public void ActivateVideoWallPreset(string videoWallPresetId) {
            base.Channel.ActivateVideoWallPreset(videoWallPresetId);
        }

        /// <remarks/>
        public MonitorInfo[] QueryMonitors(string videoWallId) {
            return base.Channel.QueryMonitors(videoWallId);
        }
        
        /// <remarks/>
        public MonitorInfo QueryMonitorById(string monitorId) {
            return base.Channel.QueryMonitorById(monitorId);
        }
        
        /// <remarks/>
        public MonitorInfo QueryMonitorByName(string videoWallName, string monitorName) {
            return base.Channel.QueryMonitorByName(videoWallName, monitorName);
        }
        
        /// <remarks/>
        public MonitorInfo CreateMonitor(string videoWallId, string name, string description, MonitorOptions monitorOptions) {
            return base.Channel.CreateMonitor(videoWallId, name, description, monitorOptions);
        }
        
        /// <remarks/>
        public MonitorInfo UpdateMonitor(string monitorId, string name, string description, string viewId, MonitorOptions monitorOptions) {
            return base.Channel.UpdateMonitor(monitorId, name, description, viewId, monitorOptions);
        }
        
        /// <remarks/>
        public void DeleteMonitor(string monitorId) {
            base.Channel.DeleteMonitor(monitorId);
        }
        
        /// <remarks/>
        public MonitorInfo ApplyLayout(string monitorId, string layoutId) {
            return base.Channel.ApplyLayout(monitorId, layoutId);
        }
        
        /// <remarks/>
        public MonitorInfo ApplyCamerasToMonitorView(string monitorId, string[] cameras, string[] cameraGroups, int fromPosition) {
            return base.Channel.ApplyCamerasToMonitorView(monitorId, cameras, cameraGroups, fromPosition);
        }
        
        /// <remarks/>
        public MonitorInfo ApplyCamerasAndLayoutToMonitorView(string monitorId, string[] cameras, string[] cameraGroups, int fromPosition, string layoutId) {
            return base.Channel.ApplyCamerasAndLayoutToMonitorView(monitorId, cameras, cameraGroups, fromPosition, layoutId);
        }
        
        /// <remarks/>
        public MonitorInfo ApplyViewItemXmlsToMonitorView(string monitorId, string[] viewItemXmls, int fromPosition) {
            return base.Channel.ApplyViewItemXmlsToMonitorView(monitorId, viewItemXmls, fromPosition);
        }

        /// <remarks/>
        public MonitorPresetInfo[] QueryMonitorPresets(string monitorId) {
            return base.Channel.QueryMonitorPresets(monitorId);
        }
        
        /// <remarks/>
        public MonitorPresetInfo QueryMonitorPresetByName(string monitorId, string videoWallPresetName) {
            return base.Channel.QueryMonitorPresetByName(monitorId, videoWallPresetName);
        }
        
        /// <remarks/>
        public MonitorPresetInfo UpdateMonitorPreset(string monitorPresetId, string definitionXml) {
            return base.Channel.UpdateMonitorPreset(monitorPresetId, definitionXml);
        }

        /// <remarks/>
        public ViewLayoutInfo[] QueryViewLayouts(string parentId) {
            return base.Channel.QueryViewLayouts(parentId);
        }
        
        /// <remarks/>
        public ViewLayoutInfo QueryViewLayout(string parentId, string viewLayoutName) {
            return base.Channel.QueryViewLayout(parentId, viewLayoutName);
        }

        /// <remarks/>
        public ViewInfo[] QueryViews(string viewGroupId) {
            return base.Channel.QueryViews(viewGroupId);
        }
        
        /// <remarks/>
        public ViewInfo QueryViewById(string viewId) {
            return base.Channel.QueryViewById(viewId);
        }
        
        /// <remarks/>
        public ViewInfo QueryViewByName(string parentId, string viewName) {
            return base.Channel.QueryViewByName(parentId, viewName);
        }
        
        /// <remarks/>
        public ViewInfo CreateView(string viewGroupId, string name, string description, string definitionXml, ViewOptions viewOptions) {
            return base.Channel.CreateView(viewGroupId, name, description, definitionXml, viewOptions);
        }
        
        /// <remarks/>
        public ViewInfo UpdateView(string viewId, string name, string description, string definitionXml, ViewOptions viewOptions) {
            return base.Channel.UpdateView(viewId, name, description, definitionXml, viewOptions);
        }
        
        /// <remarks/>
        public void DeleteView(string viewId) {
            base.Channel.DeleteView(viewId);
        }
        
        /// <remarks/>
        public ViewInfo ClearView(string viewId) {
            return base.Channel.ClearView(viewId);
        }
        
        /// <remarks/>
        public ViewInfo ApplyViewToView(string sourceViewId, string destinationViewId) {
            return base.Channel.ApplyViewToView(sourceViewId, destinationViewId);
        }

        /// <remarks/>
        public ViewItemInfo[] QueryViewItems(string viewId) {
            return base.Channel.QueryViewItems(viewId);
        }
        
        /// <remarks/>
        public ViewItemInfo QueryViewItemById(string viewItemId) {
            return base.Channel.QueryViewItemById(viewItemId);
        }
        
        /// <remarks/>
        public ViewItemInfo UpdateViewItem(string viewItemId, string definitionXml, ViewItemOptions viewItemOptions) {
            return base.Channel.UpdateViewItem(viewItemId, definitionXml, viewItemOptions);
        }
        
        /// <remarks/>
        public ViewItemInfo ClearViewItem(string viewItemId) {
            return base.Channel.ClearViewItem(viewItemId);
        }
        
        /// <remarks/>
        public void ChangeViewItemId(string existingId, string newId) {
            base.Channel.ChangeViewItemId(existingId, newId);
        }
    }
}

#pragma warning restore 1591
